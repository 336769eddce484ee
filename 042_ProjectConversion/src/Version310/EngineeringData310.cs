// The 3.1.0 engineering-data format, read when old projects are converted: BinaryFormatter
// records in the shape of 3.0.0 (Version300), each with the record version 3.1.0 wrote.
namespace OEMFDTContainer.Runtime.Persistence.Version310
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using Fdt;
    using Fdt.Dtm;
    using OEMFDTContainer.Runtime.Exceptions;
    using OEMFDTContainer.Runtime.Persistence.Version300.TypeBinders;
    using OEMFDTContainer.Runtime.Persistence.Version310.TypeInfoProviders;
    using SerializationSurrogate = OEMFDTContainer.Runtime.Persistence.Version300.SerializationSurrogate;

    /// <summary>
    /// Stored as its int value; the Deserialize of TopologyNodeEngineeringData casts the int back.
    /// </summary>
    public enum TopologyNodeType
    {
        Channel = 1,
        Device = 2,
    }

    /// <summary>Reads one 3.1.0 record with the 3.0 type whitelist; BusAddress and FDTVersion are stored by value.</summary>
    public abstract class EngineeringDataBase
    {
        /// <summary>
        /// Sets up the formatter (PersistenceBinder and the Version300 surrogate for BusAddress and
        /// FDTVersion), then lets the subclass read its fields in order from the whole byte array.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            var selector = new SurrogateSelector();
            var formatter = new BinaryFormatter { SurrogateSelector = selector, Binder = new PersistenceBinder() };
            selector.AddSurrogate(typeof(BusAddress), formatter.Context, new SerializationSurrogate());
            selector.AddSurrogate(typeof(FDTVersion), formatter.Context, new SerializationSurrogate());
            using (var stream = new MemoryStream(data))
            {
                Deserialize(formatter, stream);
            }
        }

        protected abstract void Deserialize(IFormatter formatter, Stream stream);

        /// <summary>
        /// The first object must be an int equal to expected. If a DtmEngineeringData record stores
        /// 5, this throws "Version 6 expected, version 5 found.", and a non-int first object fails
        /// the cast.
        /// </summary>
        protected static void CheckVersion(IFormatter formatter, Stream stream, int expected)
        {
            var version = (int)formatter.Deserialize(stream);
            if (version != expected)
            {
                throw new EngineeringDataReadException(null, string.Format("Version {0} expected, version {1} found.", expected, version));
            }
        }
    }

    public sealed class DtmEngineeringData : EngineeringDataBase
    {
        public string DtmId { get; private set; }

        public string XmlParameterTag { get; private set; }

        public BusAddress[] DeviceBusAddress { get; private set; }

        public TypeInfoProvider DeviceTypeInfo { get; private set; }

        /// <summary>
        /// The reads must follow the written order exactly: version 6, id, parameter tag, bus
        /// addresses, then the type info.
        /// </summary>
        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            CheckVersion(formatter, stream, 6);
            DtmId = (string)formatter.Deserialize(stream);
            XmlParameterTag = (string)formatter.Deserialize(stream);
            DeviceBusAddress = (BusAddress[])formatter.Deserialize(stream);
            // The type info continues in the same stream, so it must be read last.
            DeviceTypeInfo = TypeInfoProvider.Create(formatter, stream);
        }
    }

    public sealed class TopologyNodeEngineeringData : EngineeringDataBase
    {
        public TopologyNodeType Type { get; private set; }

        public string NodeId { get; private set; }

        public string ChannelCaption { get; private set; }

        public BusCategory[] SupportedProtocols { get; private set; }

        public IList<string> ChannelIDs { get; private set; }

        public IList<string> ChildNodes { get; private set; }

        public IList<string> ParentNodes { get; private set; }

        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            CheckVersion(formatter, stream, 3);
            // The stored int is cast without a check, so a number other than 1 or 2 becomes an
            // unnamed enum value.
            Type = (TopologyNodeType)(int)formatter.Deserialize(stream);
            NodeId = (string)formatter.Deserialize(stream);
            ChannelCaption = (string)formatter.Deserialize(stream);
            // The protocols are stored as a byte array holding DataContractSerializer XML, so they
            // are read in a second step.
            using (var protocols = new MemoryStream((byte[])formatter.Deserialize(stream)))
            {
                SupportedProtocols = (BusCategory[])new DataContractSerializer(typeof(BusCategory[])).ReadObject(protocols);
            }

            // Stored as string arrays and exposed through IList.
            ChannelIDs = (string[])formatter.Deserialize(stream);
            ChildNodes = (string[])formatter.Deserialize(stream);
            ParentNodes = (string[])formatter.Deserialize(stream);
        }
    }

    public sealed class ProjectEngineeringData : EngineeringDataBase
    {
        /// <summary>Device icons (<see cref="System.Drawing.Icon"/>) by name.</summary>
        public SortedList DeviceIcons { get; private set; }

        public IList<string> RootNodes { get; private set; }

        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            CheckVersion(formatter, stream, 3);
            // Read in order after version 3: the icon list, then the root node ids.
            DeviceIcons = (SortedList)formatter.Deserialize(stream);
            RootNodes = (string[])formatter.Deserialize(stream);
        }
    }
}

namespace OEMFDTContainer.Runtime.Persistence.Version310.TypeInfoProviders
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using Fdt.Dtm;

    /// <summary>Stored type information: the FDT version, then the FDT 1.2 or FDT 2 data.</summary>
    public abstract class TypeInfoProvider
    {
        public DtmCategory DTMType { get; protected set; }

        public FDTVersion SupportedFDTVersion { get; protected set; }

        internal static TypeInfoProvider Create(IFormatter formatter, Stream stream)
        {
            // The version comes first and chooses the subclass: a version whose IsFdt2X is true
            // reads FDT 2 data, and any other version reads FDT 1.2 data.
            var version = (FDTVersion)formatter.Deserialize(stream);
            TypeInfoProvider provider = version.IsFdt2X ? new Fdt2TypeInfoProvider() : (TypeInfoProvider)new Fdt12xTypeInfoProvider();
            provider.SupportedFDTVersion = version;
            // The category follows the version and precedes the subclass's own fields.
            provider.DTMType = (DtmCategory)formatter.Deserialize(stream);
            provider.Deserialize(formatter, stream);
            return provider;
        }

        protected abstract void Deserialize(IFormatter formatter, Stream stream);
    }

    public sealed class Fdt12xTypeInfoProvider : TypeInfoProvider
    {
        public string DtmProgId { get; private set; }

        public string XmlDeviceTypeInfo { get; private set; }

        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            DtmProgId = (string)formatter.Deserialize(stream);
            XmlDeviceTypeInfo = (string)formatter.Deserialize(stream);
        }
    }

    public sealed class Fdt2TypeInfoProvider : TypeInfoProvider
    {
        public TypeInfo Fdt2TypeInfo { get; private set; }

        /// <summary>The type info's type name, then its data contract; only type info types are read.</summary>
        protected override void Deserialize(IFormatter formatter, Stream stream)
        {
            var typeName = (string)formatter.Deserialize(stream);
            // Type.GetType needs an assembly-qualified name for types outside this assembly and
            // mscorlib, otherwise it returns null and the check below throws.
            var type = Type.GetType(typeName);
            if (type == null || !typeof(TypeInfo).IsAssignableFrom(type))
            {
                throw new SerializationException("The stored type '" + typeName + "' is not a type info type.");
            }

            using (var data = new MemoryStream((byte[])formatter.Deserialize(stream)))
            {
                // The data contract is read with a serializer for the concrete stored type, so
                // derived type info classes keep their fields.
                Fdt2TypeInfo = (TypeInfo)new DataContractSerializer(type).ReadObject(data);
            }
        }
    }
}
