/*
 * Holds one persisted topology node, either a communication channel or a DTM instance, and
 * converts it to and from a BinaryFormatter byte array. The stream starts with the node type as an
 * int and a per-type layout version. A type-specific payload follows: a caption and
 * BusProtocolInfo array for channels, or channel IDs for DTM nodes. The node ID and the child and
 * parent node lists come last. Deserialize reads under a WhitelistTypeBinder, accepts channel
 * layouts up to 2 (turning layout-1 protocol strings into BusProtocolInfo objects) and requires
 * DTM nodes to be layout 1. Any failure in either direction is rethrown as
 * EngineeringDataReadException.
 */
namespace OEMFDTContainer.Runtime.Persistence.Version2x
{
    using Fdt;
    using OEMFDTContainer.Runtime.Exceptions;
    using OEMFDTContainer.Runtime.Persistence.Version2x.Internal;
    using OEMFDTContainer.Runtime.Persistence.Version2x.TypeBinders;
    using System;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// Identifies the kind of topology node.
    /// </summary>
    public enum TopologyNodeType


    {
        /// <summary>
        /// A communication channel.
        /// </summary>
        CommChannelNode = 1,





        /// <summary>
        /// An instance of a DTM.
        /// </summary>
        DTMNode = 2
    }

    public sealed class TopologyNodeEngineeringData
    {
        private string m_channelCaption;

        private BusProtocolInfo[] m_supportedProtocols;

        private StringCollection m_channelIds;

        private StringCollection m_childNodes;

        private StringCollection m_parentNodes;

        private string m_nodeId;

        private TopologyNodeType m_nodeType;

        /// <summary>
        /// Creates the three collections so they are never null when written. NodeType is left at
        /// 0, which is not a TopologyNodeType member, so Serialize fails until it is set.
        /// </summary>
        public TopologyNodeEngineeringData()
        {
            this.ChannelIDs = new StringCollection();

            this.ChildNodes = new StringCollection();

            this.ParentNodes = new StringCollection();
        }

        public string ChannelCaption
        {
            get
            {
                return this.m_channelCaption;
            }
            set
            {
                this.m_channelCaption = value;
            }
        }

        public BusProtocolInfo[] SupportedProtocols
        {
            get
            {
                return this.m_supportedProtocols;
            }
            set
            {
                this.m_supportedProtocols = value;
            }
        }

        public StringCollection ChannelIDs
        {
            get
            {
                return this.m_channelIds;
            }
            set
            {
                this.m_channelIds = value;
            }
        }

        public StringCollection ChildNodes
        {
            get
            {
                return this.m_childNodes;
            }
            set
            {
                this.m_childNodes = value;
            }
        }

        public StringCollection ParentNodes
        {
            get
            {
                return this.m_parentNodes;
            }
            set
            {
                this.m_parentNodes = value;
            }
        }

        public string NodeId
        {
            get
            {
                return this.m_nodeId;
            }
            set
            {
                this.m_nodeId = value;
            }
        }

        public TopologyNodeType NodeType
        {
            get
            {
                return this.m_nodeType;
            }
            set
            {
                this.m_nodeType = value;
            }
        }

        /// <summary>
        /// Failures from WriteData, including the unknown-node-type exception, are wrapped into
        /// EngineeringDataReadException.
        /// </summary>
        public byte[] Serialize()
        {
            BinaryFormatter formatter = new BinaryFormatter();

            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;

            try
            {
                using (MemoryStream dataStream = new MemoryStream())
                {
                    this.WriteData(formatter, dataStream);
                    return dataStream.ToArray();
                }
            }
            catch (Exception ex)
            {
                throw new EngineeringDataReadException(null, ResourceStrings.LocalizedText04(), ex);
            }
        }

        /// <summary>
        /// Node-type and version errors raised in ReadData are DBAdapterRecordReadException or
        /// EngineeringDataReadException, but the catch below rewraps them all as
        /// EngineeringDataReadException.
        /// </summary>
        public void Deserialize(byte[] fdt1Data)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;



            formatter.Binder = new WhitelistTypeBinder();



            try
            {
                using (MemoryStream dataStream = new MemoryStream(fdt1Data))
                {
                    this.ReadData(formatter, dataStream);
                }
            }
            catch (Exception ex)
            {
                throw new EngineeringDataReadException(null, ResourceStrings.LocalizedText04(), ex);
            }
        }

        /// <summary>
        /// The order written here (type, version, payload, NodeId, ChildNodes, ParentNodes) is the
        /// exact order ReadData consumes.
        /// </summary>
        private void WriteData(IFormatter formatter, Stream stream)
        {
            // Written as a plain int; ReadData unboxes it straight to TopologyNodeType, which
            // works because the enum's underlying type is int.
            formatter.Serialize(stream, (int)this.NodeType);



            switch (this.NodeType)
            {
                case TopologyNodeType.CommChannelNode:
                {
                    // Channels are always written as layout 2, so the old string-array form is
                    // only ever read.
                    formatter.Serialize(stream, 2);

                    formatter.Serialize(stream, this.ChannelCaption);

                    // The binder is set only around the protocol array and then cleared.
                    formatter.Binder = new AssemblyTypeBinder();

                    formatter.Serialize(stream, this.SupportedProtocols);

                    formatter.Binder = null;

                    break;
                }

                case TopologyNodeType.DTMNode:
                {
                    formatter.Serialize(stream, 1);

                    formatter.Serialize(stream, this.ChannelIDs);

                    break;
                }

                // Reached for any NodeType other than 1 or 2, for example the 0 left by the
                // constructor.
                default:
                    throw new EngineeringDataReadException(null, ResourceStrings.LocalizedText07());
            }



            formatter.Serialize(stream, this.NodeId);

            formatter.Serialize(stream, this.ChildNodes);

            formatter.Serialize(stream, this.ParentNodes);
        }

        /// <summary>
        /// Reads the values in the order WriteData writes them; the per-type version picks the
        /// payload format before the common tail is read.
        /// </summary>
        private void ReadData(BinaryFormatter formatter, MemoryStream stream)
        {
            this.NodeType = (TopologyNodeType)formatter.Deserialize(stream);

            int version = (int)formatter.Deserialize(stream);

            switch (this.NodeType)
            {
                case TopologyNodeType.CommChannelNode:
                {
                    // Example: a channel stored as layout 3 is rejected here, before its caption
                    // is read.
                    if (version > 2)
                    {
                        string text = string.Format(CultureInfo.InvariantCulture, ResourceStrings.LocalizedText05(), 2, version);

                        throw new DBAdapterRecordReadException(null, text);
                    }

                    this.ChannelCaption = (string)formatter.Deserialize(stream);

                    if (version < 2)
                    {
                        // The "as" cast yields null for a stored null or a non-string-array value;
                        // both cases lead to an empty protocol list.
                        string[] array = formatter.Deserialize(stream) as string[];

                        if (array != null)
                        {
                            int protocolCount = array.Length;

                            this.SupportedProtocols = new BusProtocolInfo[protocolCount];

                            for (int i = 0; i < protocolCount; i++)
                            {
                                // Each string is parsed as a communication bus category, giving a
                                // BusProtocolInfo with no physical layers.
                                CategoryDefinition category = BusCategoryParser.ParseCategoryText(array[i], BusCategory.CategoryType.Communication);

                                this.SupportedProtocols[i] = new BusProtocolInfo(category.GetCategory());
                            }
                        }
                        else
                        {
                            this.SupportedProtocols = new BusProtocolInfo[0];
                        }
                    }
                    else
                    {
                        // Layout 2 reads BusProtocolInfo objects through a surrogate and
                        // AssemblyTypeBinder. Both are replaced only for this read and restored
                        // afterwards, so the tail is read under the whitelist binder again.
                        SurrogateSelector newSelector = new SurrogateSelector();

                        newSelector.AddSurrogate(typeof(BusProtocolInfo), formatter.Context, new SerializationSurrogate());

                        ISurrogateSelector originalSelector = formatter.SurrogateSelector;



                        formatter.SurrogateSelector = newSelector;

                        SerializationBinder originalBinder = formatter.Binder;

                        formatter.Binder = new AssemblyTypeBinder();

                        this.SupportedProtocols = (BusProtocolInfo[])formatter.Deserialize(stream);

                        formatter.Binder = originalBinder;



                        formatter.SurrogateSelector = originalSelector;
                    }

                    break;
                }



                case TopologyNodeType.DTMNode:
                {
                    // DTM nodes accept only layout 1, so both older and newer numbers fail.
                    if (version != 1)
                    {
                        string text2 = string.Format(CultureInfo.InvariantCulture, ResourceStrings.LocalizedText09(), 1, version);

                        throw new DBAdapterRecordReadException(null, text2);
                    }

                    this.ChannelIDs = (StringCollection)formatter.Deserialize(stream);

                    break;
                }

                default:
                    throw new EngineeringDataReadException(null, ResourceStrings.LocalizedText07());
            }

            // The common tail is shared by both node types and is read last.
            this.NodeId = (string)formatter.Deserialize(stream);

            this.ChildNodes = (StringCollection)formatter.Deserialize(stream);

            this.ParentNodes = (StringCollection)formatter.Deserialize(stream);
        }
    }




}
