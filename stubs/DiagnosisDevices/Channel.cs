// Stand-in for a communication DTM (FDT 1.2) and the field devices on its bus: its channel answers
// the HART command 0 data exchange and the Profibus DPV1 reads and writes of the devices at the
// addresses they are connected by. Each device is also its own FDT 1.2 DTM for its parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using Jigfdt.Fdt100;

namespace DiagnosisDevices
{
    /// <summary>A communication DTM with one or more channels.</summary>
    public class CommunicationDtm : IDtmChannel
    {
        public CommunicationDtm(string name, params Channel[] channels)
        {
            Name = name;
            Channels = new ChannelCollection(channels);
            foreach (Channel channel in channels) channel.Owner = this;
        }

        public string Name { get; private set; }

        public ChannelCollection Channels { get; private set; }

        public IFdtChannelCollection GetChannels() => Channels;
    }

    public class ChannelCollection : IFdtChannelCollection
    {
        private readonly List<Channel> m_Channels;

        public ChannelCollection(IEnumerable<Channel> channels) { m_Channels = channels.ToList(); }

        public int Count => m_Channels.Count;

        public IEnumerator GetEnumerator() => m_Channels.GetEnumerator();
    }

    /// <summary>A channel of one protocol (HART or Profibus DPV1) with the devices on its bus.</summary>
    public class Channel : IFdtChannel, IFdtCommunication
    {
        public const string HartProtocolId = "036D1498-387B-11D4-86E1-00E0987270B9";
        public const string ProfibusProtocolId = "036D1499-387B-11D4-86E1-00E0987270B9";

        private readonly Dictionary<string, Connection> m_Connections = new Dictionary<string, Connection>();

        public Channel(string name, string protocolId, params FieldDevice[] devices)
        {
            Name = name;
            ProtocolId = protocolId;
            Devices = devices.ToList();
        }

        public string Name { get; private set; }

        public string ProtocolId { get; private set; }

        public CommunicationDtm Owner { get; internal set; }

        public List<FieldDevice> Devices { get; private set; }

        /// <summary>False: requests are taken but not answered (a bus that does not reply).</summary>
        public bool Responding { get; set; } = true;

        /// <summary>Every request the channel got, in order (the request element's name).</summary>
        public List<string> Requests { get; } = new List<string>();

        public int OpenConnections { get { lock (m_Connections) return m_Connections.Count; } }

        public string GetChannelPath() => (Owner == null ? "" : Owner.Name + "/") + Name;

        public bool ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string xmlData)
        {
            XmlElement request = Parse(xmlData, "ConnectRequest");
            if (callBack == null || request == null || !string.Equals(protocolId, ProtocolId, StringComparison.OrdinalIgnoreCase)) return false;
            XmlElement addressElement = ProtocolId == HartProtocolId ? request.FirstChild as XmlElement : request;
            string address = addressElement?.GetAttribute(ProtocolId == HartProtocolId ? "shortAddress" : "busAddress");
            FieldDevice device = Devices.FirstOrDefault(d => d.Address.ToString(CultureInfo.InvariantCulture) == address);
            if (device == null) return false;
            string reference = Guid.NewGuid().ToString("D").ToUpperInvariant();
            lock (m_Connections) m_Connections[reference] = new Connection { Device = device, Sink = callBack };
            return Answer(() => callBack.OnConnectResponse(invokeId, Document("<ConnectResponse communicationReference=\"" + reference + "\"/>")));
        }

        public bool TransactionRequest(string invokeId, string xmlData)
        {
            XmlElement request = Parse(xmlData, null);
            Connection connection = Find(request);
            string response = connection == null ? null : connection.Device.Transact(request);
            if (response == null) return false;
            return Answer(() => connection.Sink.OnTransactionResponse(invokeId, Document(response)));
        }

        public bool DisconnectRequest(string invokeId, string xmlData)
        {
            XmlElement request = Parse(xmlData, "DisconnectRequest");
            Connection connection = Find(request);
            if (connection == null) return false;
            string reference = request.GetAttribute("communicationReference");
            lock (m_Connections) m_Connections.Remove(reference);
            return Answer(() => connection.Sink.OnDisconnectResponse(invokeId, Document("<DisconnectResponse communicationReference=\"" + reference + "\"/>")));
        }

        /// <summary>Ends the connection named in the request (every connection when it names none).</summary>
        public void Abort(string xmlData)
        {
            XmlElement request = Parse(xmlData, "Abort");
            string reference = request?.GetAttribute("communicationReference");
            lock (m_Connections)
            {
                if (string.IsNullOrEmpty(reference)) m_Connections.Clear();
                else m_Connections.Remove(reference);
            }
        }

        private Connection Find(XmlElement request)
        {
            if (request == null) return null;
            Connection connection;
            lock (m_Connections) m_Connections.TryGetValue(request.GetAttribute("communicationReference"), out connection);
            return connection;
        }

        private XmlElement Parse(string xmlData, string name)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xmlData);
            var request = doc.DocumentElement.FirstChild as XmlElement;
            if (request != null) lock (Requests) Requests.Add(request.LocalName);
            return request != null && (name == null || request.LocalName == name) ? request : null;
        }

        private string Document(string body)
        {
            string schema = ProtocolId == HartProtocolId ? "FDTHARTCommunicationSchema.xml" : "FDTProfibusDPV1CommunicationSchema.xml";
            return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:" + schema + "\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" + body + "</FDT>";
        }

        private bool Answer(Action send)
        {
            if (Responding) ThreadPool.QueueUserWorkItem(_ => send());
            return true;
        }

        private sealed class Connection
        {
            public FieldDevice Device;
            public IFdtCommunicationEvents Sink;
        }
    }

    /// <summary>A field device on a bus; it is also the FDT 1.2 DTM that gives its parameters.</summary>
    public abstract class FieldDevice : IDtmParameter
    {
        protected FieldDevice(string tag, int address)
        {
            Tag = tag;
            Address = address;
        }

        public string Tag { get; set; }

        public int Address { get; set; }

        /// <summary>Answers one transaction request element (null when the device has no answer).</summary>
        public abstract string Transact(XmlElement request);

        protected abstract string AddressElement { get; }

        public string GetParameters(string parameterPath)
        {
            string[] element = AddressElement.Split(' ');
            return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                "<DtmDevice fdt:tag=\"" + SecurityElement.Escape(Tag) + "\"><BusInformation><" + element[0] + " " + element[1] + "=\"" +
                Address.ToString(CultureInfo.InvariantCulture) + "\"/></BusInformation></DtmDevice></FDT>";
        }

        protected static string Hex(IEnumerable<byte> bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));
    }

    /// <summary>A HART device: command 0 (read unique identifier) answers with its identity and DeviceStatus.</summary>
    public class HartDevice : FieldDevice
    {
        public HartDevice(string tag, int shortAddress) : base(tag, shortAddress) { }

        /// <summary>The field device status byte sent with every answer.</summary>
        public byte DeviceStatus { get; set; }

        public byte ManufacturerId { get; set; } = 0x26;

        public byte DeviceType { get; set; } = 0x10;

        public int DeviceId { get; set; } = 0x00123456;

        protected override string AddressElement => "SlaveAddress slaveAddress";

        public override string Transact(XmlElement request)
        {
            if (request.LocalName != "DataExchangeRequest" || request.GetAttribute("commandNumber") != "0") return null;
            byte[] identity = { 254, ManufacturerId, DeviceType, 5, 5, 1, 1, 1, 0, (byte)(DeviceId >> 16), (byte)(DeviceId >> 8), (byte)DeviceId };
            return "<DataExchangeResponse commandNumber=\"0\" communicationReference=\"" + request.GetAttribute("communicationReference") + "\">" +
                "<Status deviceStatus=\"" + DeviceStatus.ToString(CultureInfo.InvariantCulture) + "\" communicationStatus=\"0\"/>" +
                "<fdt:CommunicationData byteArray=\"" + Hex(identity) + "\"/></DataExchangeResponse>";
        }
    }

    /// <summary>
    /// A Profibus PA device (DPV1): records by slot and index. Index 255 of slot 0 is the I&amp;M call
    /// (write the call header, read back header and I&amp;M0 with the PA profile id); slot 1 holds the
    /// directory, whose composite entry points at the physical block (slot 0, index 16); the
    /// block's parameter 13 is the diagnosis (Diagnosis).
    /// </summary>
    public class ProfibusPaDevice : FieldDevice
    {
        private static readonly byte[] IdentAndMaintenanceCall = { 0x08, 0x00, 0xFD, 0xE8 };
        private readonly Dictionary<int, byte[]> m_Records = new Dictionary<int, byte[]>();
        private byte[] m_CallHeader = new byte[0];

        public ProfibusPaDevice(string tag, int busAddress) : base(tag, busAddress)
        {
            // Directory header: one directory object, three composite list entries (PB, TB, FB).
            SetRecord(1, 0, new byte[] { 0, 1, 0, 1, 0, 1, 0, 6, 1, 1, 0, 3 });
            // Directory object: composite list entries, then per block slot, index and parameter count.
            SetRecord(1, 1, new byte[] { 1, 4, 0, 1, 1, 5, 0, 1, 1, 6, 0, 1, 0, 16, 0, 40, 1, 16, 0, 30, 2, 16, 0, 30 });
            // Physical block's block object: profile 0x4002 at bytes 8-9, main profile revision 3 at byte 12.
            SetRecord(0, 16, new byte[] { 0, 1, 1, 1, 0, 0, 0, 0, 0x40, 0x02, 3, 2, 3, 0, 0, 40, 0, 0, 0, 0 });
            Diagnosis = 0;
        }

        /// <summary>The physical block's DIAGNOSIS parameter (four bytes, first byte highest).</summary>
        public uint Diagnosis
        {
            get { return (uint)Convert.ToInt32(Hex(Record(0, 29)), 16); }
            set { SetRecord(0, 29, new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }); }
        }

        protected override string AddressElement => "MasterSlaveBus busAddress";

        public byte[] Record(int slot, int index)
        {
            byte[] data;
            lock (m_Records) return m_Records.TryGetValue(slot * 256 + index, out data) ? data : null;
        }

        public void SetRecord(int slot, int index, byte[] data)
        {
            lock (m_Records) m_Records[slot * 256 + index] = data;
        }

        public override string Transact(XmlElement request)
        {
            int slot = int.Parse(request.GetAttribute("slot"), CultureInfo.InvariantCulture);
            int index = int.Parse(request.GetAttribute("index"), CultureInfo.InvariantCulture);
            string head = " slot=\"" + slot + "\" index=\"" + index + "\" communicationReference=\"" + request.GetAttribute("communicationReference") + "\"";
            if (request.LocalName == "WriteRequest")
            {
                var data = request.FirstChild as XmlElement;
                string hex = data == null ? "" : data.GetAttribute("byteArray");
                byte[] bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                if (slot == 0 && index == 255) m_CallHeader = bytes;
                else SetRecord(slot, index, bytes);
                return "<WriteResponse" + head + " errorCode=\"0000\"/>";
            }
            if (request.LocalName != "ReadRequest") return null;
            byte[] record = slot == 0 && index == 255 ? IdentAndMaintenance() : Record(slot, index);
            return record == null
                ? "<ReadResponse" + head + " errorCode=\"80B0\"/>"
                : "<ReadResponse" + head + "><fdt:CommunicationData byteArray=\"" + Hex(record) + "\"/></ReadResponse>";
        }

        /// <summary>The call header last written, followed by I&amp;M0 when it asked for I&amp;M0.</summary>
        private byte[] IdentAndMaintenance()
        {
            if (!m_CallHeader.SequenceEqual(IdentAndMaintenanceCall)) return m_CallHeader;
            var im0 = new byte[64];
            im0[10] = 0x00; im0[11] = 0x1A;
            Encoding.ASCII.GetBytes(Tag.PadRight(16).Substring(0, 16)).CopyTo(im0, 32);
            im0[56] = 0x97;
            return m_CallHeader.Concat(im0).ToArray();
        }
    }
}
