using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using Fdt;
using OEMFDTContainer.Runtime.Exceptions;

namespace OEMFDTContainer.Runtime.Persistence.Version300
{
    /// <summary>
    ///   Engineering data for topology nodes: DtmNodes and CommChannelNodes
    /// </summary>
    public sealed class TopologyNodeEngineeringData : EngineeringDataBase
    {
        #region Private data

        private TopologyNodeType m_Type;
        private string m_nodeId;
        private IList<string> m_ParentNodes;
        private IList<string> m_ChildNodes;

        // OEMFDTContainer specifc
        private string m_Caption;
        private BusCategory[] m_SupportedProtocols;
        private IList<string> m_ChannelIDs;

        #endregion

        #region Construction

        /// <summary>
        ///   Initializes a new instance of the <see cref="TopologyNodeEngineeringData"/> class.
        /// </summary>
        public TopologyNodeEngineeringData()
        {
            // Some default values
            this.ChannelCaption = string.Empty;
            this.SupportedProtocols = new BusCategory[] { };
            this.ChannelIDs = new List<string>();

            this.m_ChildNodes = new List<string>();
            this.m_ParentNodes = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopologyNodeEngineeringData"/> class.
        /// </summary>
        /// <param name="nodeId">The Id of the <see cref="TopologyNode"/>.</param>
        public TopologyNodeEngineeringData(string nodeId)
            : this()
        {
            this.m_nodeId = nodeId;
        }

        #endregion

        #region Public properties

        /// <summary>
        ///   Gets the Id of the node.
        /// </summary>
        public string NodeId
        {
            get { return this.m_nodeId; }
        }


        /// <summary>
        ///   Gets the parent <see cref="TopologyNode"/>.
        /// </summary>
        public IList<string> ParentNodes
        {
            get { return this.m_ParentNodes; }
            private set { this.m_ParentNodes= value; }
        }

        /// <summary>
        ///   Gets the childs of this node.
        /// </summary>
        public IList<string> ChildNodes
        {
            get { return this.m_ChildNodes; }
            private set { this.m_ChildNodes= value; }

        }

        /// <summary>
        ///   Gets or sets the channel caption.
        /// </summary>
        public string ChannelCaption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }


        /// <summary>
        ///   Gets or sets the supported protocols.
        /// </summary>
        public BusCategory[] SupportedProtocols
        {
            get { return m_SupportedProtocols; }
            set { m_SupportedProtocols = value; }
        }

        /// <summary>
        ///   Gets or sets the child nodes for a DtmNode.
        /// </summary>
        public IList<string> ChannelIDs
        {
            get { return m_ChannelIDs; }
            set { m_ChannelIDs = value; }
        }

        /// <summary>
        ///   Gets or sets the type of the topology node.
        /// </summary>
        public TopologyNodeType Type
        {
            get { return m_Type; }

            set
            {
                m_Type = value;

                this.OnDataChanged("Type");
            }
        }

        #endregion

        #region Serialization and Deserialization

        // <summary>
        //   Serializes this object.
        // </summary>
        // <param name="formatter">The <see cref="IFormatter"/>.</param>
        // <param name="stream">The <see cref="Stream"/>.</param>
        protected override void Serialize(IFormatter formatter, Stream stream)
        {
            throw new InvalidOperationException("Outdated code version to write a new version.");
        }

        // <summary>
        //   Deserializes this object.
        // </summary>
        // <param name="formatter">The <see cref="IFormatter"/>.</param>
        // <param name="stream">The <see cref="Stream"/>.</param>
        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            this.m_Type = (TopologyNodeType)formatter.Deserialize(stream);

            int version = (int)formatter.Deserialize(stream);
            switch (this.Type)
            {
                case TopologyNodeType.CommChannelNode:
                    {
                        if (version > 2)
                        {
                            string strMessage = string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetCommChannelVersionMessage(), 2, version);
                            throw new EngineeringDataReadException(null, strMessage);
                        }

                        this.ChannelCaption = (string)formatter.Deserialize(stream);
                        using (MemoryStream ms = new MemoryStream((byte[])formatter.Deserialize(stream)))
                        {
                            var dataContractSerializer = new DataContractSerializer(this.SupportedProtocols.GetType());
                            this.SupportedProtocols = (BusCategory[])dataContractSerializer.ReadObject(ms);
                        }

                        break;
                    }

                case TopologyNodeType.DTMNode:
                    {
                        if (version != 1)
                        {
                            string strMessage = string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetDtmNodeVersionMessage(), 1, version);
                            throw new EngineeringDataReadException(null, strMessage);
                        }

                        var obj = formatter.Deserialize(stream);
                        if (obj is IList<string>)
                            this.ChannelIDs = (IList<string>)obj;
                        else if (obj is StringCollection)
                        {
                            // maintain v2.x behaviorur
                            this.ChannelIDs = new List<string>();
                            foreach (var str in (StringCollection)obj)
                                this.ChannelIDs.Add(str);
                        }
 
                        break;
                    }

                default:
                    throw new EngineeringDataReadException(null, ResourceStrings.GetUnknownNodeTypeMessage());
            }

            this.m_nodeId = (string)formatter.Deserialize(stream);

            StringCollection c = (StringCollection)formatter.Deserialize(stream);
            this.m_ChildNodes = new List<string>();
            foreach (string nodeId in c)
            {
                this.ChildNodes.Add(nodeId);
            }

            StringCollection p = (StringCollection)formatter.Deserialize(stream);
            this.m_ParentNodes = new List<string>();
            foreach (string nodeId in p)
            {
                this.ParentNodes.Add(nodeId);
            }
        }

        #endregion
    }
}
