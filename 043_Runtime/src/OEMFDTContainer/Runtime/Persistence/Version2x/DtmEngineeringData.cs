/*
 * Holds a DTM's engineering record and converts it to and from a BinaryFormatter byte array. The
 * record covers its identifiers, parameter tag, XML info, category, bus addresses and supported
 * FDT version. Serialize always writes one fixed sequence of values stamped as layout version 4.
 * Deserialize reads that sequence back, accepts any layout number up to 4 and fills in defaults
 * for parts that older layouts lack. Reading runs under a WhitelistTypeBinder that ReadData swaps
 * for field-specific binders and then restores, while writing attaches serialization surrogates
 * for BusAddress and FDTVersion. The same file defines BusProtocolInfo, a serializable protocol
 * description whose equality is decided by its UUID and physical layers.
 */
namespace OEMFDTContainer.Runtime.Persistence.Version2x
{
    using Fdt.Dtm;
    using OEMFDTContainer.Runtime;
    using OEMFDTContainer.Runtime.Exceptions;
    using OEMFDTContainer.Runtime.Persistence.Version2x.TypeBinders;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// Plain property bag; the byte layout lives only in WriteData and ReadData, so a new field
    /// must be added to both at the same position.
    /// </summary>
    public sealed class DtmEngineeringData
    {
        private string m_progId;
        private string m_dtmId;
        private string m_xmlParameterTag;
        private BusAddress[] m_deviceBusAddress;
        /// <summary>
        /// Held as DtmCategory in memory, but written to the stream as the DTMType enum through
        /// ToDtmType.
        /// </summary>
        private DtmCategory m_dtmType;
        private string m_fdtDtmXmlInfo;

        /// <summary>
        /// Absent from layouts below 4; ReadData then sets it to FdtVersion12.
        /// </summary>
        private FDTVersion m_supportedFdtVersion;

        public DtmEngineeringData()
        {

        }

        public string ProgId
        {
            get
            {
                return this.m_progId;
            }
            set
            {
                this.m_progId = value;
            }
        }


        public string DtmId
        {
            get
            {
                return this.m_dtmId;
            }
            set
            {
                this.m_dtmId = value;
            }
        }


        public string XmlParameterTag
        {
            get
            {
                return this.m_xmlParameterTag;
            }
            set
            {
                this.m_xmlParameterTag = value;
            }
        }


        public BusAddress[] DeviceBusAddress
        {
            get
            {
                return this.m_deviceBusAddress;
            }
            set
            {
                this.m_deviceBusAddress = value;
            }
        }


        public DtmCategory DtmType
        {
            get
            {
                return this.m_dtmType;
            }
            set
            {
                this.m_dtmType = value;
            }
        }


        public string FdtDtmXmlInfo
        {
            get
            {
                return this.m_fdtDtmXmlInfo;
            }
            set
            {
                this.m_fdtDtmXmlInfo = value;
            }
        }

        public FDTVersion SupportedFdtVersion
        {
            get
            {
                return this.m_supportedFdtVersion;
            }
            set
            {
                this.m_supportedFdtVersion = value;
            }
        }

        /// <summary>
        /// Writes the record into a MemoryStream and returns its bytes; the formatter is created
        /// per call, so nothing is shared between calls.
        /// </summary>
        public byte[] Serialize()
        {
            BinaryFormatter formatter = new BinaryFormatter();

            // Simple assembly style leaves assembly version details out of the stored type names.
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
                // Any failure, including NotSupportedException from an unknown category, reaches
                // the caller only as EngineeringDataReadException.
                throw new EngineeringDataReadException(null, ResourceStrings.LocalizedText04(), ex);
            }
        }

        /// <summary>
        /// Restores all properties from bytes produced by Serialize or an older layout; properties
        /// that ReadData does not reach keep their previous values.
        /// </summary>
        public void Deserialize(byte[] dataV2)
        {
            BinaryFormatter formatter = new BinaryFormatter();

            formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;



            // Default binder for every read; ReadData swaps in narrower binders for single values
            // and always puts this one back.
            formatter.Binder = new WhitelistTypeBinder();



            try
            {
                using (MemoryStream dataStream = new MemoryStream(dataV2))
                {
                    this.ReadData(formatter, dataStream);
                }
            }
            catch (Exception ex)
            {
                // The catch also wraps the EngineeringDataReadException that ReadData throws for a
                // too-new version, so callers see the outer exception with the original as its
                // inner exception.
                throw new EngineeringDataReadException(null, ResourceStrings.LocalizedText04(), ex);
            }


        }


        /// <summary>
        /// Maps a stored DTMType to the in-memory DtmCategory; this is the inverse of ToDtmType, so
        /// both switches must change together.
        /// </summary>
        private static DtmCategory ToDtmCategory(DTMType value)
        {
            switch (value)
            {
                case DTMType.communication:
                    return DtmCategory.Communication;
                case DTMType.gateway:
                    return DtmCategory.Gateway;
                case DTMType.device:
                    return DtmCategory.Device;
                case DTMType.block:
                    return DtmCategory.Block;
                case DTMType.module:
                    return DtmCategory.Module;
                default:
                    // Reached for a numeric value outside the five members, e.g. a stored 7.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Used only when writing; a category without a DTMType counterpart makes Serialize fail.
        /// </summary>
        private static DTMType ToDtmType(DtmCategory value)
        {
            switch (value)
            {
                case DtmCategory.Communication:
                    return DTMType.communication;
                case DtmCategory.Gateway:
                    return DTMType.gateway;
                case DtmCategory.Device:
                    return DTMType.device;
                case DtmCategory.Block:
                    return DTMType.block;
                case DtmCategory.Module:
                    return DTMType.module;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Writes nine values in this order: layout version, ProgId, an empty placeholder string,
        /// DtmId, XmlParameterTag, FdtDtmXmlInfo, DTMType, the BusAddress array and the FDTVersion.
        /// ReadData depends on exactly this order.
        /// </summary>
        private void WriteData(IFormatter formatter, Stream stream)
        {

            // Layout version number; ReadData branches on it to know which later values exist.
            formatter.Serialize(stream, 4);

            formatter.Serialize(stream, this.ProgId);

            // Fills the second string slot so that the layout stays positionally compatible;
            // ReadData reads this slot and drops it.
            formatter.Serialize(stream, string.Empty);

            formatter.Serialize(stream, this.DtmId);

            formatter.Serialize(stream, this.XmlParameterTag);

            formatter.Serialize(stream, this.FdtDtmXmlInfo);

            DTMType dtmType = ToDtmType(this.DtmType);

            formatter.Serialize(stream, dtmType);



            // Surrogates are attached only for the two calls below, so the formatter's own
            // selector stays in effect for the other values.
            SurrogateSelector surrogateSelector = new SurrogateSelector();

            ISerializationSurrogate surrogate = new SerializationSurrogate();

            surrogateSelector.AddSurrogate(typeof(BusAddress), formatter.Context, surrogate);

            // Kept so it can be put back after each surrogate-backed write.
            ISurrogateSelector originalSelector = formatter.SurrogateSelector;



            formatter.SurrogateSelector = surrogateSelector;

            formatter.Serialize(stream, this.DeviceBusAddress);

            formatter.SurrogateSelector = originalSelector;



            // The same selector now holds surrogates for both BusAddress and FDTVersion, and both
            // are active while the version is written.
            surrogateSelector.AddSurrogate(typeof(FDTVersion), formatter.Context, surrogate);

            formatter.SurrogateSelector = surrogateSelector;

            formatter.Serialize(stream, this.SupportedFdtVersion);

            formatter.SurrogateSelector = originalSelector;
        }

        /// <summary>
        /// Mirrors WriteData step by step; each Deserialize call must consume exactly one value or
        /// every later cast fails. Layouts below 3 store a single bus category string, and layouts
        /// below 4 stop before the FDT version.
        /// </summary>
        private void ReadData(IFormatter formatter, Stream stream)
        {
            int version = (int)formatter.Deserialize(stream);

            // A layout newer than this code knows is rejected before any field is read; layouts 0
            // to 4 are all accepted.
            if (version > 4)
            {
                string text = string.Format(CultureInfo.InvariantCulture, ResourceStrings.LocalizedText06(), 2, version);

                throw new EngineeringDataReadException(null, text);
            }
            this.ProgId = (string)formatter.Deserialize(stream);

            // Consumes the placeholder slot so that DtmId and the fields after it line up.
            string progId = (string)formatter.Deserialize(stream);

            this.DtmId = (string)formatter.Deserialize(stream);

            this.XmlParameterTag = (string)formatter.Deserialize(stream);

            this.FdtDtmXmlInfo = (string)formatter.Deserialize(stream);



            SerializationBinder originalBinder = formatter.Binder;



            // DtmTypeBinder replaces the whitelist binder only while the DTMType value is read.
            formatter.Binder = new DtmTypeBinder();



            DTMType v9DtmType = (DTMType)formatter.Deserialize(stream);

            this.DtmType = ToDtmCategory(v9DtmType);



            // Restoring here matters because the version-2 path below reads its string under the
            // whitelist binder.
            formatter.Binder = originalBinder;
            // Example: a layout-2 stream stores "X" at this point, giving DeviceBusAddress =
            // [BusAddress("", "X")]. The later version check then sets SupportedFdtVersion to
            // FdtVersion12.
            if (version < 3)
            {
                string busCategory = (string)formatter.Deserialize(stream);



                this.DeviceBusAddress = new BusAddress[1];

                this.DeviceBusAddress[0] = new BusAddress(string.Empty, busCategory);
            }

            else
            {
                // Re-captured because the binder was restored above; the AddressTypeBinder is
                // active only for the array read.
                originalBinder = formatter.Binder;



                formatter.Binder = new AddressTypeBinder();



                this.DeviceBusAddress = (BusAddress[])formatter.Deserialize(stream);



                formatter.Binder = originalBinder;
            }

            // Layouts 1 to 3 end here, and the version falls back to FDT 1.2.
            if (version < 4)
            {
                this.SupportedFdtVersion = FDTVersion.FdtVersion12;
                return;
            }
            originalBinder = formatter.Binder;



            // FdtVersionTypeBinder is active only for this single value and is restored after it.
            formatter.Binder = new FdtVersionTypeBinder();



            FDTVersion fdtVersion = (FDTVersion)formatter.Deserialize(stream);

            // A stored null or zero-major version becomes FdtVersion12, so SupportedFdtVersion is
            // never null after a layout-4 read.
            this.SupportedFdtVersion = this.NormalizeFdtVersion(fdtVersion);



            formatter.Binder = originalBinder;


        }


        /// <summary>
        /// Example: a version with Major 0 (or null) returns FdtVersion12; any other value is
        /// returned unchanged.
        /// </summary>
        private FDTVersion NormalizeFdtVersion(FDTVersion dtmSupportedFdtVersion)
        {
            if (dtmSupportedFdtVersion == null || dtmSupportedFdtVersion.Major == 0)
                return FDTVersion.FdtVersion12;

            return dtmSupportedFdtVersion;
        }
    }
}

namespace OEMFDTContainer.Runtime.Persistence.Version2x.Internal
{
    using Fdt;
    using OEMFDTContainer.Runtime;
    using OEMFDTContainer.Runtime.Tools;
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// Bus protocol identified by a UUID string, with an optional display name and a list of
    /// physical layers. It is serializable through ISerializable under the keys FdtUuid, Name and
    /// PhysicalLayerInfos.
    /// </summary>
    [Serializable]
    public class BusProtocolInfo : IEquatable<BusProtocolInfo>, ISerializable
    {
        /// <summary>
        /// Physical layer identified by a UUID string and a name. In equality, an empty UUID acts
        /// as a wildcard.
        /// </summary>
        [Serializable]
        public class PhysicalLayerInfo : IEquatable<PhysicalLayerInfo>, ISerializable
        {
            private string m_name;
            private string m_fdtUuid;
            /// <summary>
            /// Rejects a null UUID with ArgumentNullException and an empty one with
            /// ArgumentException. Name may be empty but not null.
            /// </summary>
            protected internal PhysicalLayerInfo(string fdtUuid, string name)
            {
                if (string.IsNullOrEmpty(fdtUuid))
                {
                    if (fdtUuid == null)
                    {
                        throw new ArgumentNullException("fdtUuid", ResourceStrings.LocalizedText02());
                    }
                    throw new ArgumentException(ResourceStrings.LocalizedText01(), "fdtUuid");
                }
                else
                {
                    if (name == null)
                    {
                        throw new ArgumentNullException("name", ResourceStrings.LocalizedText03());
                    }
                    this.SetFdtUuid(fdtUuid);
                    this.SetName(name);
                }
            }

            protected PhysicalLayerInfo(SerializationInfo info, StreamingContext context)
            {
                this.SetName((string)info.GetValue("FdtUuid", typeof(string)));
                this.SetFdtUuid((string)info.GetValue("Name", typeof(string)));
            }

            public string Name
            {
                get
                {
                    return this.m_name;
                }
            }

            private void SetName(string value)
            {
                this.m_name = value;
            }

            public string FdtUuid
            {
                get
                {
                    return this.m_fdtUuid;
                }
            }

            private void SetFdtUuid(string value)
            {
                this.m_fdtUuid = value;
            }

            /// <summary>
            /// Two nulls are equal and one null is unequal. Otherwise an empty UUID on either side
            /// matches anything, and non-empty UUIDs are compared ordinally ignoring case. Example:
            /// "ABC" equals "abc", and "" equals "ABC".
            /// </summary>
            public static bool operator ==(PhysicalLayerInfo left, PhysicalLayerInfo right)
            {
                bool leftIsNull = (object)left == null;
                bool rightIsNull = (object)right == null;
                if (leftIsNull != rightIsNull)
                {
                    return false;
                }

                if (leftIsNull)
                {
                    return true;
                }


                string leftFdtUuid = left.FdtUuid;

                // Left wildcard: equal regardless of the right UUID.
                if (string.IsNullOrEmpty(leftFdtUuid))
                {
                    return true;
                }

                string rightFdtUuid = right.FdtUuid;

                return string.IsNullOrEmpty(rightFdtUuid) || string.Compare(leftFdtUuid, rightFdtUuid, StringComparison.OrdinalIgnoreCase) == 0;
            }

            public static bool operator !=(PhysicalLayerInfo left, PhysicalLayerInfo right)
            {
                return !(left == right);
            }


            public bool Equals(PhysicalLayerInfo other)
            {
                return this == other;
            }

            public override bool Equals(object obj)
            {
                return this.Equals(obj as PhysicalLayerInfo);
            }

            /// <summary>
            /// All instances with an empty UUID share the hash 1.
            /// </summary>
            public override int GetHashCode()
            {
                string fdtUuid = this.FdtUuid;

                if (string.IsNullOrEmpty(fdtUuid))
                {
                    return 1;
                }

                return fdtUuid.GetHashCode();
            }

            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("FdtUuid", this.Name);

                info.AddValue("Name", this.FdtUuid);
            }
        }

        private string m_name;
        private string m_fdtUuid;
        private PhysicalLayerInfo[] m_physicalLayerInfos;
        /// <summary>
        /// Rejects a null UUID with ArgumentNullException and an empty one with ArgumentException.
        /// The name is stored as given and may be null.
        /// </summary>
        public BusProtocolInfo(string fdtUuid, string name, PhysicalLayerInfo[] physicalLayers)
        {
            if (string.IsNullOrEmpty(fdtUuid))
            {
                if (fdtUuid == null)
                {
                    throw new ArgumentNullException("fdtUuid", ResourceStrings.LocalizedText02());
                }
                throw new ArgumentException(ResourceStrings.LocalizedText01(), "fdtUuid");
            }
            else
            {
                this.SetFdtUuid(fdtUuid);

                this.m_name = name;

                // Null becomes an empty array, so operator == can read Length without a null
                // check.
                this.SetPhysicalLayerInfos(physicalLayers ?? new PhysicalLayerInfo[0]);
            }
        }

        /// <summary>
        /// Builds the protocol from a BusCategory. The GUID is turned into the UUID string, the
        /// protocol name is copied and no physical layers are set.
        /// </summary>
        public BusProtocolInfo(BusCategory busCategory)
        {
            if (busCategory == null)
            {
                throw new ArgumentNullException("busCategory");
            }

            this.SetFdtUuid(GuidConverter.GuidToString(busCategory.ProtocolId));

            this.m_name = busCategory.ProtocolName;

            this.SetPhysicalLayerInfos(new PhysicalLayerInfo[0]);
        }

        protected BusProtocolInfo(SerializationInfo info, StreamingContext context)
        {
            this.SetFdtUuid((string)info.GetValue("FdtUuid", typeof(string)));

            this.m_name = (string)info.GetValue("Name", typeof(string));

            this.SetPhysicalLayerInfos((PhysicalLayerInfo[])info.GetValue("PhysicalLayerInfos", typeof(PhysicalLayerInfo[])));

        }

        public virtual string FdtUuid
        {
            get
            {
                return this.m_fdtUuid;
            }
        }

        private void SetFdtUuid(string value)
        {
            this.m_fdtUuid = value;
        }

        /// <summary>
        /// Prefers the stored name. If that is null or empty, asks HumanReadableNameResolver for a
        /// well-known name for the UUID. When the resolver just echoes the UUID back, the stored
        /// null or empty name is returned instead.
        /// </summary>
        public string HumanReadableName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.m_name))
                {
                    return this.m_name;
                }

                string wellKnownNameForBusCategory = HumanReadableNameResolver.GetWellKnownNameForBusCategory(this.FdtUuid);

                if (this.FdtUuid == wellKnownNameForBusCategory)
                {
                    return this.m_name;
                }

                return wellKnownNameForBusCategory;

            }
        }

        public PhysicalLayerInfo[] PhysicalLayerInfos
        {
            get
            {
                return this.m_physicalLayerInfos;
            }
        }

        private void SetPhysicalLayerInfos(PhysicalLayerInfo[] value)
        {
            this.m_physicalLayerInfos = value;
        }

        /// <summary>
        /// Requires the UUIDs to match ordinally ignoring case. Beyond that, an empty
        /// physical-layer list on either side matches anything, and otherwise at least one layer
        /// pair must be equal.
        /// </summary>
        public static bool operator ==(BusProtocolInfo left, BusProtocolInfo right)
        {
            bool leftIsNull = (object)left == null;
            bool rightIsNull = (object)right == null;
            if (leftIsNull != rightIsNull)
            {
                return false;
            }

            if (leftIsNull)
            {
                return true;
            }

            if (string.Compare(left.FdtUuid, right.FdtUuid, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return false;
            }


            PhysicalLayerInfo[] leftPhysicalLayerInfos = left.PhysicalLayerInfos;

            // A protocol with no physical layers matches any layer list of the same UUID.
            if (leftPhysicalLayerInfos.Length == 0)
            {
                return true;
            }

            PhysicalLayerInfo[] rightPhysicalLayerInfos = right.PhysicalLayerInfos;

            if (rightPhysicalLayerInfos.Length == 0)
            {
                return true;
            }

            // The longer array drives the outer loop; with equal lengths, the right array is used.
            // Example: left [A,B] and right [B] give one match, so the result is true.
            PhysicalLayerInfo[] array = leftPhysicalLayerInfos.Length > rightPhysicalLayerInfos.Length ? leftPhysicalLayerInfos : rightPhysicalLayerInfos;

            PhysicalLayerInfo[] otherArray = (array == rightPhysicalLayerInfos) ? leftPhysicalLayerInfos : rightPhysicalLayerInfos;

            int matchCount = 0;
            foreach (PhysicalLayerInfo it in array)
            {

                foreach (PhysicalLayerInfo it2 in otherArray)
                {

                    if (it == it2)
                    {
                        matchCount++;
                    }
                }
            }

            // Only whether some pair matched counts, not how many pairs did.
            return matchCount != 0;
        }


        public static bool operator !=(BusProtocolInfo left, BusProtocolInfo right)
        {
            return !(left == right);
        }

        public virtual bool Equals(BusProtocolInfo other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as BusProtocolInfo);
        }

        public override int GetHashCode()
        {
            return this.FdtUuid.GetHashCode();
        }

        /// <summary>
        /// Writes the three keys that the protected serialization constructor reads back.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FdtUuid", this.FdtUuid);

            info.AddValue("Name", this.m_name);

            info.AddValue("PhysicalLayerInfos", this.PhysicalLayerInfos);
        }

        /// <summary>
        /// Converts back to a BusCategory using the resolved display name and the caller's
        /// communication type. The UUID string is parsed back into a GUID.
        /// </summary>
        public BusCategory Transform(BusCategory.CategoryType communicationType)
        {
            Guid protocolId = GuidConverter.StringToGuid(this.FdtUuid);



            return new BusCategory(protocolId, this.HumanReadableName, communicationType);
        }
    }
}
