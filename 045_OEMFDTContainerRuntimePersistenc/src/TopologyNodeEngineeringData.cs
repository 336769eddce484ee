/*
 * Holds a topology node's engineering data: its ID, parent and child node IDs, channel IDs and
 * labels, channel ID and caption, supported protocols and FDT major version. Serialize and
 * Deserialize turn it into bytes and back with no extra steps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Fdt;
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.Runtime.Persistence.Utilities;

namespace OEMFDTContainer.Runtime.Persistence.Version400
{
    [DataContract]
    public sealed class TopologyNodeEngineeringData
    {
        [DataMember(Name = "tnt")]
        TopologyNodeType _type;

        public event DataChangedEventHandler DataChanged;

        /// <summary>
        /// Starts all four lists empty rather than null.
        /// </summary>
        public TopologyNodeEngineeringData()
        {
            ChildNodes = new List<string>();
            ParentNodes = new List<string>();
            ChannelIDs = new List<string>();
            ChannelLabels = new List<string>();
        }

        /// <summary>
        /// Chains to the default constructor so the lists exist.
        /// </summary>
        public TopologyNodeEngineeringData(string nodeId)
            : this()
        {
            NodeId = nodeId;
        }

        /// <summary>
        /// Only this property raises DataChanged; setting any other property is silent.
        /// </summary>
        public TopologyNodeType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                OnDataChanged("Type");
            }
        }

        [DataMember(Name = "ni")]
        public string NodeId { get; set; }

        [DataMember(Name = "cns")]
        public List<string> ChildNodes { get; set; }

        [DataMember(Name = "pns")]
        public List<string> ParentNodes { get; set; }

        [DataMember(Name = "cis")]
        public List<string> ChannelIDs { get; set; }

        [DataMember(Name = "cls")]
        public List<string> ChannelLabels { get; set; }

        [DataMember(Name = "ci")]
        public string ChannelId { get; set; }

        [DataMember(Name = "cc")]
        public string ChannelCaption { get; set; }

        [DataMember(Name = "sp")]
        public BusProtocol[] SupportedProtocols { get; set; }

        [DataMember(Name = "fv")]
        public int SupportedFdtMajorVersion { get; set; }

        public byte[] Serialize()
        {
            return new StandardSerializer().Serialize(this);
        }

        public static TopologyNodeEngineeringData Deserialize(byte[] data)
        {
            return new StandardSerializer().Deserialize<TopologyNodeEngineeringData>(data);
        }

        /// <summary>
        /// Passes the property name; nothing happens when there are no subscribers.
        /// </summary>
        private void OnDataChanged(string parameter)
        {
            DataChanged?.Invoke(this, parameter);
        }
    }
}
