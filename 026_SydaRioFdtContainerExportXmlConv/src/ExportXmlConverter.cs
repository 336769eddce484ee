/*
 * Turns an FDT1 export XML string into a TopologyImportExport. The document is parsed and a prefix
 * table is set up, the Network element supplies the source id and label, and each DTM element
 * found under the nested channel/group path becomes an Fdt1DtmNode. Each DTM node's communication
 * channels are read, and their own DTM children are built by the same method, so createDtmNode and
 * createChannelNodes recurse down the tree. All parsing state lives in two fields replaced on
 * every call, and any exception along the way makes the public method return false.
 */
using Fdt;
using Fdt.Frame.ImportExport;
using System;
using System.Xml;

namespace SydaRio.FdtContainer.ExportXmlConverters
{
    public class ExportXmlConverter : IExportXmlConverter
    {
        /// <summary>
        /// Parsed input and its prefix table; both are set by loadXml and read by every later step,
        /// so loadXml has to run first.
        /// </summary>
        private XmlDocument _fdt1ExportXml;
        private XmlNamespaceManager _xmlNamespaceManager;

        #region constructor

        public ExportXmlConverter()
        {
        }

        #endregion constructor

        #region public properities

        /// <summary>
        /// Rebuilt at the start of each conversion; after a failed call it can hold a partly filled
        /// result.
        /// </summary>
        public TopologyImportExport ImportData
        {
            get;
            private set;
        }

        #endregion public properities

        #region public methods

        /// <summary>
        /// Returns true only when parsing and every conversion step finish without throwing;
        /// malformed XML, a missing Network element, a missing required attribute or a tag that is
        /// not a GUID all end in false.
        /// </summary>
        public bool ConvertFdt1ExportXmlToFdt3ImportData(string fdt1ExportContent)
        {
            this.ImportData = new TopologyImportExport();

            bool isSucceed;
            try
            {
                // 1. load xml
                this.loadXml(fdt1ExportContent);

                // 2. convert
                this.convertNetworkNode();

                this.convertChildrenDtmNode();

                isSucceed = true;
            }
            catch (Exception)
            {
                isSucceed = false;
            }

            return isSucceed;
        }

        #endregion public methods

        #region private methods

        private void loadXml(string fdt1ExportContent)
        {
            this._fdt1ExportXml = new XmlDocument();
            this._fdt1ExportXml.LoadXml(fdt1ExportContent);
            // The manager shares the document's name table, so the prefixes added below resolve in
            // the XPath queries made against this document.
            this._xmlNamespaceManager = new XmlNamespaceManager(this._fdt1ExportXml.NameTable);

            // old Export Xml
            this._xmlNamespaceManager.AddNamespace("fc", "http://www.fdtgroup.org/XMLSchema/FC/v1_0");
            this._xmlNamespaceManager.AddNamespace("fcd", "http://www.fdtgroup.org/XMLSchema/FCD/v5_0");

            // new Export Xml
            this._xmlNamespaceManager.AddNamespace("fc-1", "http://www.fdtgroup.org/2011/FDT/XMLSchema/FC/V1_1");
            this._xmlNamespaceManager.AddNamespace("fcd-1", "http://www.fdtgroup.org/2011/FDT/XMLSchema/FCD/V5_1");

            // description documents and parameter lists of the device nodes
            this._xmlNamespaceManager.AddNamespace("df", "http://www.fdtgroup.org/XMLSchema/DF/v1_0");
            this._xmlNamespaceManager.AddNamespace("fgd", "http://www.fdtgroup.org/XMLSchema/FGD/v1_0");
        }

        private void convertNetworkNode()
        {
            this.ImportData.SourceInfo = new SourceInfo();

            // The path has no prefixes, so it matches only elements in no namespace; if it finds
            // nothing, the attribute read below throws and the conversion fails.
            XmlNode xmlNetworkNode = this._fdt1ExportXml.SelectSingleNode("/FdtData/TIN/Network", this._xmlNamespaceManager);

            this.ImportData.SourceInfo.Id = xmlNetworkNode.Attributes["tag"].Value;
            this.ImportData.SourceInfo.Label = xmlNetworkNode.Attributes["label"].Value;
        }

        private void convertChildrenDtmNode()
        {
            // DTMs are looked for directly under the group first; only when none are found is the
            // variant with an FcDtm wrapper tried.
            XmlNodeList xmlDtmNodeList = this._fdt1ExportXml.SelectNodes("/FdtData/TIN/Network/TopologicalContents/FdCommunicationChannel/Contents/FdCommunicationChannel/Contents/FdtGroup/Contents/FdDtm", this._xmlNamespaceManager);

            if (xmlDtmNodeList == null || xmlDtmNodeList.Count == 0)
            {
                xmlDtmNodeList = this._fdt1ExportXml.SelectNodes("/FdtData/TIN/Network/TopologicalContents/FdCommunicationChannel/Contents/FdCommunicationChannel/Contents/FdtGroup/Contents/FcDtm/Contents/FdDtm", this._xmlNamespaceManager);
            }

            if (xmlDtmNodeList == null || xmlDtmNodeList.Count == 0)
            {
                // Leaves DtmNodes untouched when neither path matches.
                return;
            }

            FdtList<DtmNode> dtmList = new FdtList<DtmNode>();

            foreach (XmlNode dtmNode in xmlDtmNodeList)
            {
                Fdt1DtmNode fdt1DtmNode = this.createDtmNode(dtmNode);
                if (fdt1DtmNode != null)
                {
                    dtmList.Add(fdt1DtmNode);
                }
            }

            // Null rather than an empty list when every element was rejected.
            this.ImportData.DtmNodes = (dtmList.Count > 0) ? dtmList : null;
        }

        /// <summary>
        /// Returns null for a node without attributes or without a description document; otherwise
        /// it builds the node and, through createChannelNodes, its whole subtree. A missing label
        /// or tag attribute, or a tag that is not a GUID, throws instead of returning null.
        /// </summary>
        private Fdt1DtmNode createDtmNode(XmlNode xmlDtmNode)
        {
            Fdt1DtmNode fdt1DtmNode;

            if (xmlDtmNode.Attributes == null)
            {
                // this is a bad node
                fdt1DtmNode = null;
            }
            else
            {
                string dtmNodeGuiLabel = xmlDtmNode.Attributes["label"].Value;
                string dtmInfoXml = this.getXmlContent(xmlDtmNode);

                // An empty string from getXmlContent means neither description element exists, and
                // the DTM is dropped along with its children.
                if (!string.IsNullOrEmpty(dtmInfoXml))
                {
                    // 'DtmInformation'
                    fdt1DtmNode = new Fdt1DtmNode()
                    {
                        Dataset = this.getDataset(xmlDtmNode),
                        DtmInfoXml = dtmInfoXml,
                        DtmSystemGuiLabel = dtmNodeGuiLabel,
                        DtmSystemTag = new Guid(xmlDtmNode.Attributes["tag"].Value),
                        ChannelNodes = this.createChannelNodes(xmlDtmNode),
                    };
                }
                else
                {
                    fdt1DtmNode = null;
                }
            }

            return fdt1DtmNode;
        }

        private FdtList<CommunicationChannelNode> createChannelNodes(XmlNode xmlDtmNode)
        {
            FdtList<CommunicationChannelNode> channelNodes = new FdtList<CommunicationChannelNode>();

            // Returns null, not an empty list, when the channel container or its channels are
            // absent.
            XmlNode chiledChannelElement = xmlDtmNode.SelectSingleNode("fcd:Contents/fcd:Contents/fcd:FdtChannel/fcd:Contents/fcd:Contents", this._xmlNamespaceManager);

            if (chiledChannelElement == null)
            {
                // element does not exist
                return null;
            }

            XmlNodeList xmlChannelNodeList = chiledChannelElement.SelectNodes("fcd:Contents/fc:FdCommunicationChannel", this._xmlNamespaceManager);

            if (xmlChannelNodeList == null || xmlChannelNodeList.Count == 0)
            {
                return null;
            }

            foreach (XmlNode xmlChannelNode in xmlChannelNodeList)
            {
                // The tag is optional and falls back to an empty Id, while label and descriptor
                // must be present or the read throws.
                string xmlChannelNodeId = string.Empty;
                XmlAttribute xmlChannelNodeIdAttr = xmlChannelNode.Attributes["tag"];

                if (xmlChannelNodeIdAttr != null)
                {
                    xmlChannelNodeId = xmlChannelNodeIdAttr.Value;
                }

                CommunicationChannelNode channelNode = new CommunicationChannelNode()
                {
                    Id = xmlChannelNodeId,
                    Label = xmlChannelNode.Attributes["label"].Value,
                    Descriptor = xmlChannelNode.Attributes["descriptor"].Value,
                };

                // Child DTMs go back through createDtmNode, so each level of the topology is built
                // by the same pair of methods.
                XmlNodeList xmlDtmNodeList = xmlChannelNode.SelectNodes("fc:Contents/fcd:FdtGroup/fcd:Contents/fcd:Contents/fcd:Contents/fcd:FcDtm/fcd:Contents/fcd:FdDtm", this._xmlNamespaceManager);

                if (xmlDtmNodeList != null && xmlDtmNodeList.Count > 0)
                {
                    FdtList<DtmNode> listDtmNodes = new FdtList<DtmNode>();

                    foreach (XmlNode xmlChildDtmNode in xmlDtmNodeList)
                    {
                        Fdt1DtmNode childDtm = this.createDtmNode(xmlChildDtmNode);

                        if (childDtm != null)
                        {
                            listDtmNodes.Add(childDtm);
                        }
                    }

                    channelNode.ChildDtmNodes = (listDtmNodes.Count > 0) ? listDtmNodes : null;
                }

                // Channels are kept even when they hold no usable DTMs; ChildDtmNodes then stays
                // unset or null.
                channelNodes.Add(channelNode);
            }

            return (channelNodes.Count > 0) ? channelNodes : null;
        }

        /// <summary>
        /// Returns the full outer XML of the first match, with the document element taking priority
        /// over the generic one.
        /// </summary>
        private string getXmlContent(XmlNode dtmNode)
        {
            // 1. 尝试 SlimDD（df:FdtDocument）
            XmlNode n = dtmNode.SelectSingleNode("df:FdtDocument", this._xmlNamespaceManager);
            if (n != null)
            {
                return n.OuterXml;
            }

            // 2. 尝试 Generic（fgd:Generic）
            n = dtmNode.SelectSingleNode("fgd:Generic", this._xmlNamespaceManager);
            if (n != null)
            {
                return n.OuterXml;
            }

            // 3. 兜底返回空
            return string.Empty;
        }

        /// <summary>
        /// Optional: an absent parameter list yields an empty Dataset string rather than failing
        /// the node.
        /// </summary>
        private string getDataset(XmlNode dtmNode)
        {
            XmlNode n = dtmNode.SelectSingleNode("fcd:Contents/fcd:Contents/fcd:Contents/fcd:Contents/fgd:DAT-ParamElementList", this._xmlNamespaceManager);

            if (n == null)
            {
                return string.Empty;
            }

            return n.OuterXml;
        }

        #endregion private methods
    }
}
