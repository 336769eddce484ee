// Stand-in for the container engine (RuntimeFrame): a plain frame with its service container,
// event log and the FDT 1.2 / FDT 2 type-information providers, so that the persistence and
// conversion parts (042-045) can run without the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Fdt.Dtm;
using OEMFDTContainer.DtmRuntime;

namespace OEMFDTContainer.Runtime
{
    /// <summary>The frame: FDT 1.2 and FDT 2 factories, aspects, service container and log.</summary>
    public sealed partial class PersistenceRuntimeFrame : IRuntimeFrame, IRuntimeFrameFdt1, IRuntimeFrameFdt2, IBaseAspects, ILoggingAspectProvider
    {
        private readonly TypeInfoProviderFactory _factory = new TypeInfoProviderFactory();

        public PersistenceRuntimeFrame(TextWriter log)
        {
            EventLoggingAspect = new EventLog(log);
            var container = new ServiceContainer();
            container.RegisterInstance<IBaseAspects>(this, true);
            container.RegisterInstance<IDtmRuntimeFactoryFrameScope>(_factory, true);
            IocContainer = container;
        }

        public IRuntimeFactoryFdt1 RuntimeFactoryFdt1 => _factory;

        public IRuntimeFactoryFdt2 RuntimeFactoryFdt2 => _factory;

        public IIocContainer IocContainer { get; }

        public ISettingsAspect Settings { get; } = new RuntimeSettings();

        public IEventLoggingAspect EventLoggingAspect { get; }

        private sealed class ServiceContainer : IIocContainer
        {
            private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

            public void RegisterInstance<T>(T instance, bool overwrite)
            {
                if (overwrite || !_services.ContainsKey(typeof(T)))
                {
                    _services[typeof(T)] = instance;
                }
            }

            /// <summary>The registered service, or null when none is registered.</summary>
            public T Resolve<T>() => _services.TryGetValue(typeof(T), out var service) ? (T)service : default(T);
        }

        private sealed class EventLog : IEventLoggingAspect
        {
            private readonly TextWriter _log;

            public EventLog(TextWriter log) => _log = log;

            public void LogEvent(LogEventTypeEnum eventType, string source, string message)
            {
                lock (_log)
                {
                    _log.WriteLine("[{0}] {1}: {2}", eventType, source, message);
                }
            }

            public void LogEvent(LogEvent logEvent) => LogEvent(logEvent.Type, logEvent.Source, logEvent.Message);
        }

        /// <summary>Creates providers and rebuilds them from their stored bytes.</summary>
        private sealed class TypeInfoProviderFactory : IRuntimeFactoryFdt1, IRuntimeFactoryFdt2, IDtmRuntimeFactoryFrameScope
        {
            public ITypeInfoProviderFdt1 CreateTypeInfoProvider(DtmCategory dtmType, string dtmProgId, string xmlDeviceTypeInfo, FDTVersion supportedFdtVersion)
                => new TypeInfoProviderFdt1(dtmType, dtmProgId, xmlDeviceTypeInfo, supportedFdtVersion);

            public ITypeInfoProviderFdt2 CreateTypeInfoProvider(TypeInfo typeInfo, ITypeInfoProviderFdt2 oldTypeInfoProvider)
                => new TypeInfoProviderFdt2(typeInfo, oldTypeInfoProvider?.DTMType ?? DtmCategory.Device);

            public ITypeInfoProvider DeserializeTypeInfoProvider(byte[] data, int fdtMajorVersion)
            {
                using (var reader = new BinaryReader(new MemoryStream(data)))
                {
                    var dtmType = (DtmCategory)reader.ReadInt32();
                    var version = new FDTVersion(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
                    if (fdtMajorVersion == 1)
                    {
                        return new TypeInfoProviderFdt1(dtmType, reader.ReadString(), reader.ReadString(), version);
                    }

                    var typeInfo = (TypeInfo)new DataContractSerializer(typeof(TypeInfo)).ReadObject(reader.BaseStream);
                    return new TypeInfoProviderFdt2(typeInfo, dtmType);
                }
            }
        }
    }

    /// <summary>Common part of the providers: category, version, stored form and order.</summary>
    public abstract partial class TypeInfoProviderBase : ITypeInfoProvider
    {
        protected TypeInfoProviderBase(DtmCategory dtmType, FDTVersion version)
        {
            DTMType = dtmType;
            SupportedFDTVersion = version;
        }

        public DtmCategory DTMType { get; }

        public FDTVersion SupportedFDTVersion { get; }

        /// <summary>Compares the stored forms: equal bytes mean the same type information.</summary>
        public int CompareTo(ITypeInfoProvider other)
        {
            if (other == null)
            {
                return 1;
            }

            return string.CompareOrdinal(Convert.ToBase64String(Serialize()), Convert.ToBase64String(other.Serialize()));
        }

        public byte[] Serialize()
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((int)DTMType);
                writer.Write(SupportedFDTVersion.Major);
                writer.Write(SupportedFDTVersion.Minor);
                writer.Write(SupportedFDTVersion.Release);
                writer.Write(SupportedFDTVersion.Build);
                WriteData(writer);
            }

            return stream.ToArray();
        }

        protected abstract void WriteData(BinaryWriter writer);
    }

    public sealed partial class TypeInfoProviderFdt1 : TypeInfoProviderBase, ITypeInfoProviderFdt1
    {
        public TypeInfoProviderFdt1(DtmCategory dtmType, string dtmProgId, string xmlDeviceTypeInfo, FDTVersion version)
            : base(dtmType, version ?? FDTVersion.FdtVersion12)
        {
            DtmProgId = dtmProgId ?? string.Empty;
            XmlDeviceTypeInfo = xmlDeviceTypeInfo ?? string.Empty;
        }

        public string DtmProgId { get; }

        public string XmlDeviceTypeInfo { get; }

        protected override void WriteData(BinaryWriter writer)
        {
            writer.Write(DtmProgId);
            writer.Write(XmlDeviceTypeInfo);
        }
    }

    public sealed partial class TypeInfoProviderFdt2 : TypeInfoProviderBase, ITypeInfoProviderFdt2
    {
        public TypeInfoProviderFdt2(TypeInfo typeInfo, DtmCategory dtmType)
            : base(dtmType, FDTVersion.FdtVersion2)
        {
            Fdt2TypeInfo = typeInfo;
            DtmRef = typeInfo;
        }

        public TypeInfo Fdt2TypeInfo { get; }

        public object DtmRef { get; }

        protected override void WriteData(BinaryWriter writer)
        {
            writer.Flush();
            new DataContractSerializer(typeof(TypeInfo)).WriteObject(writer.BaseStream, Fdt2TypeInfo);
        }
    }
}
