using Fdt.Dtm;
using Fdt.Dtm.Channels;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using System;
using System.Collections.Generic;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    /// <summary>
    /// Contains references to a set of information following the FDT ParameterClass (excluding Services) schema.
    /// </summary>
    public class DtmParameterData
    {
        /// <summary>
        /// Set only by CreateFromXml from the transformer's output; the constructor path leaves it
        /// false.
        /// </summary>
        private bool _deviceMissingFromPdk = false;
        private DeviceTypeInfo _deviceTypeInfo;
        private ModificationInDtm _modificationInDtm;
        private ModificationInDevice? _modificationInDevice;
        private ProcessDataInfo _processDataInfo;
        private CommunicationChannelInfo _channelInfo;
        private NetworkDataInfo _networkDataInfo;
        private AddressInfo _addressInfo;
        private List<Guid> _activeProtocols;

        /// <summary>
        /// Initializes a data set instance.
        /// </summary>
        /// <param name="activeProtocols">The IDs of the protocols this DTM supports.</param>
        public DtmParameterData(IEnumerable<Guid> activeProtocols)
        {
            // Copies the sequence, so later changes to the caller's collection do not reach this
            // set. A null argument throws from the List constructor.
            _activeProtocols = new List<Guid>(activeProtocols);
        }
        /// <summary>
        /// Used only by CreateFromXml, which fills the fields through out and ref arguments. Until
        /// then every field is null, including the protocol list.
        /// </summary>
        private DtmParameterData() { }

        /// <summary>
        /// Device description, alarm messages, status messages and other text strings that the device manufacturer wants to specify. May not be null.
        /// </summary>
        public DeviceTypeInfo DeviceTypeInfo
        {
            get { return _deviceTypeInfo; }
            set { _deviceTypeInfo = value; }
        }

        /// <summary>
        /// Describes substituted or added data between non-versionized DTM releases. May be null.
        /// </summary>
        public ModificationInDtm ModificationInDtm
        {
            get { return _modificationInDtm; }
            set { _modificationInDtm = value; }
        }

        /// <summary>
        /// Describes substituted or added data between versionized Device releases. May be null.
        /// </summary>
        public ModificationInDevice? ModificationInDevice
        {
            get { return _modificationInDevice; }
            set { _modificationInDevice = value; }
        }

        /// <summary>
        /// Parameter - and state-dependent process data, related to communication channel, e.g. PROFIBUS or PLC. May be null.
        /// </summary>
        public ProcessDataInfo ProcessDataInfo
        {
            get { return _processDataInfo; }
            set { _processDataInfo = value; }
        }

        /// <summary>
        /// Includes information about communication channels of the DTM. May be null.
        /// </summary>
        public CommunicationChannelInfo ChannelInfo
        {
            get { return _channelInfo; }
            set { _channelInfo = value; }
        }

        /// <summary>
        /// Network data of the device, e.g. TCP/IP. May be null.
        /// </summary>
        public NetworkDataInfo NetworkDataInfo
        {
            get { return _networkDataInfo; }
            set { _networkDataInfo = value; }
        }

        /// <summary>
        /// Address scheme, e.g. Profibus. May be null.
        /// </summary>
        public AddressInfo AddressInfo
        {
            get { return _addressInfo; }
            set { _addressInfo = value; }
        }

        /// <summary>
        /// The IDs of the protocols this DTM supports.
        /// </summary>
        public List<Guid> ActiveProtocols
        {
            // Returns the live list, not a copy. Adding or removing IDs here changes what
            // CreateXml writes.
            get { return _activeProtocols; }
        }

        /// <summary>
        /// Create a set of DTM worker objects based on supplied DTM XML data.
        /// </summary>
        /// <param name="transformer">A schema transformer object able to interpret DTM XMLs.</param>
        /// <param name="parametersXml">The ParameterClass XML that should be parsed.</param>
        /// <returns>a set of referen</returns>
        public static DtmParameterData CreateFromXml(DtmParameterSchemaTransformer transformer, string parametersXml)
        {
            // Start from the empty instance so the transformer can write straight into the private
            // fields.
            DtmParameterData result = new DtmParameterData();
            // Process data and channel info are not read from the XML and stay null on this path.
            // Network and address info are passed by ref, so the transformer receives their
            // current values, which are null on a fresh instance.
            transformer.CreateDatatypesFromParameterXml(parametersXml, out result._deviceTypeInfo, out result._deviceMissingFromPdk, out result._modificationInDtm, out result._modificationInDevice,
                ref result._networkDataInfo, ref result._addressInfo, out result._activeProtocols);
            return result;
        }

        /// <summary>
        /// Create XML based on the data stored in this set.
        /// </summary>
        /// <param name="transformer">A schema transformer object able to interpret DTM XMLs.</param>
        /// <param name="systemGuiLabel">Content for the SystemGuiLabel element, if present. Can be null.</param>
        /// <returns>A ParameterClass XML</returns>
        public string CreateXml(DtmParameterSchemaTransformer transformer, string systemGuiLabel)
        {
            // Null members are passed through unchanged; how absent sections are written is left
            // to the transformer.
            return transformer.CreateParameterXml(_deviceTypeInfo, _modificationInDtm, _modificationInDevice, _processDataInfo, _channelInfo,
                _networkDataInfo, _addressInfo, systemGuiLabel, _activeProtocols);
        }
    }
}
