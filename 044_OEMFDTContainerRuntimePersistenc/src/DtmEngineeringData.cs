using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using Fdt.Dtm;
using Fdt.Dtm.Network;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.Version300.TypeInfoProviders;
using FDTVersion = OEMFDTContainer.Runtime.FDTVersion;
using OEMFDTContainer.Runtime.Persistence.Version300.TypeBinders;

namespace OEMFDTContainer.Runtime.Persistence.Version300
{
    /// <summary>
    ///   Engineering data for DTMs.
    /// </summary>
    public sealed class DtmEngineeringData : EngineeringDataBase
    {
        #region Private data

        private string m_strDtmId;
        private string m_strXmlParameterTag;
        private BusAddress[] m_DeviceBusAddress;
        private DtmCategory m_Type;
        private FDTVersion m_fdtVersion;
        private TypeInfoProvider m_ProtocolTypeInfo;
        private List<AddressInfo> m_AddressInfoList;

        #endregion

        #region Construction

        /// <summary>
        /// 	Initializes a new instance of the <see cref="DtmEngineeringData"/> class.
        /// </summary>
        public DtmEngineeringData()
        {
            this.AddressInfoList = new List<AddressInfo>();
        }

        #endregion

        #region Public properties

        /// <summary>
        ///   Gets or sets the unique Id.
        /// </summary>
        public string DtmId
        {
            get { return m_strDtmId; }

            set
            {
                // No strong ordering issues, no monitor needed

                if (m_strDtmId == value) return;

                m_strDtmId = value;

                this.OnDataChanged( "DtmId" );
            }
        }

        /// <summary>
        /// Gets or sets the persistence id - unique Id within the DtmId.
        /// </summary>
        public string XmlParameterTag
        {
            get { return  m_strXmlParameterTag; }
            set
            {
                if (m_strXmlParameterTag == value) return;

                m_strXmlParameterTag = value;

                this.OnDataChanged("PersistenceParameter");
            }
        }

        /// <summary>
        ///   Gets or sets the addresses of the DTM.
        /// </summary>
        public BusAddress[] DeviceBusAddress
        {
            get { return m_DeviceBusAddress; }
            set
            {
                m_DeviceBusAddress = value;

                this.OnDataChanged( "DeviceBusAddress" );
            }
        }

        /// <summary>
        /// Gets or sets the list of AddressInfo.
        /// </summary>
        public List<AddressInfo> AddressInfoList
        {
            get
            {
                return m_AddressInfoList;
            }
            set
            {
                m_AddressInfoList = value;
            }
        }

        /// <summary>
        ///   Gets or sets the type of the DTM.
        /// </summary>
        public DtmCategory Type
        {
            get { return m_Type; }

            set
            {
                if ( m_Type == value )
                    return;

                m_Type = value;

                this.OnDataChanged( "Type" );
            }
        }

        /// <summary>
        ///   Gets or sets the FDT version of the container that hosts this DTM.
        /// </summary>
        public FDTVersion FdtVersion
        {
            get { return m_fdtVersion; }

            set
            {
                if ( m_fdtVersion == value )
                    return;

                m_fdtVersion = value;

                this.OnDataChanged( "FdtVersion" );
            }
        }

        /// <summary>
        ///   Gets or sets the type information of the channel.
        /// </summary>
        public TypeInfoProvider DeviceTypeInfo
        {
            get { return m_ProtocolTypeInfo; }

            set
            {
                if (ReferenceEquals(m_ProtocolTypeInfo, value))
                    return;

                m_ProtocolTypeInfo = value;

                if ( m_ProtocolTypeInfo != null )
                {
                    this.Type = m_ProtocolTypeInfo.DtmType;
                    this.FdtVersion = m_ProtocolTypeInfo.SupportedFdtVersion;
                }

                this.OnDataChanged("DeviceTypeInfo");
            }
        }

        #endregion

        #region Serialization and Deserialization

        // <summary>
        //   Serializes this object.
        // </summary>
        // <param name="formatter">The serializer.</param>
        // <param name="stream">The destination stream.</param>
        protected override void Serialize(IFormatter formatter, Stream stream)
        {
            throw new InvalidOperationException("Outdated code version to write a new version.");
        }

        // <summary>
        //   Deserializes this object.
        // </summary>
        // <param name="formatter">The serializer.</param>
        // <param name="stream">The destination stream.</param>
        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            int version = (int)formatter.Deserialize(stream);

            if (version > 5)
            {
                string strMessage = string.Format(CultureInfo.InvariantCulture, ResourceStrings.GetVersionMismatchMessage(), 2, version);
                throw new EngineeringDataReadException(null, strMessage);
            }

            this.DtmId = (string)formatter.Deserialize(stream);
            this.XmlParameterTag = (string)formatter.Deserialize(stream);
            this.Type = (DtmCategory)formatter.Deserialize(stream);

            // Need to add surrogates for BusAddress to read older file formats. Otherwise the type cannot be bound.
            SurrogateSelector surrogateSelector = new SurrogateSelector();
            surrogateSelector.AddSurrogate(typeof(BusAddress), formatter.Context, new SerializationSurrogate());

            ISurrogateSelector oldSurrogateSelector = formatter.SurrogateSelector;
            formatter.SurrogateSelector = surrogateSelector;

            this.DeviceBusAddress = (BusAddress[])formatter.Deserialize(stream);

            formatter.Binder = new PersistenceBinder();

            int addressInfoListCount = (int)formatter.Deserialize(stream);
            this.AddressInfoList = new List<AddressInfo>(addressInfoListCount);
            for (int i = 0; i < addressInfoListCount; i++)
            {
                var addressInfo = DeserializeAddressInfo(formatter, stream);
                this.AddressInfoList.Add(addressInfo);
            }

            formatter.SurrogateSelector = oldSurrogateSelector;

            // Required for loading older dtm's.
            surrogateSelector.AddSurrogate(typeof(FDTVersion), formatter.Context, new SerializationSurrogate());

            oldSurrogateSelector = formatter.SurrogateSelector;
            formatter.SurrogateSelector = surrogateSelector;

            this.FdtVersion = this.BoxUpgradedFdtVersion((FDTVersion)formatter.Deserialize(stream));
            formatter.Binder = new PersistenceBinder();

            formatter.SurrogateSelector = oldSurrogateSelector;

            this.DeviceTypeInfo = TypeInfoProvider.Create(this.FdtVersion, formatter, stream);
        }

        private static AddressInfo DeserializeAddressInfo(IFormatter formatter, Stream stream)
        {
            // The known types come from the file: only those the formatter's binder whitelist accepts are used.
            var binder = (TypeBinderBase)formatter.Binder;
            var enumerable = ((IEnumerable<Type>)formatter.Deserialize(stream))?.Where(binder.IsAllowed);
            var serializedObject = (byte[])formatter.Deserialize(stream);

            var ms = new MemoryStream(serializedObject);

            using (ms)
            {
                return (AddressInfo)new DataContractSerializer(typeof(AddressInfo), enumerable).ReadObject(ms);
            }

        }

        // <summary>
        //   In OEMFDTContainer 2.x during load DtmEngineeringData the FdtVersion 1.2 was upgraded to 1.2.1.
        //   Some old DTMs compiled against the old container persisted FdtVersion as null.
        // </summary>
        private FDTVersion BoxUpgradedFdtVersion( FDTVersion inputVersion )
        {
            if ((inputVersion == null) || (inputVersion.Major == 0))
                return FDTVersion.FdtVersion12;
            
            return inputVersion;
        }

        #endregion

    }
}
