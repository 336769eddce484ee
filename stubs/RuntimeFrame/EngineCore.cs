// Stand-in for the container engine (RuntimeFrame): the frame, aspect, type-info and
// data types that the persistence and conversion parts (040, 042-045) use.
using System;
using System.Globalization;
using Fdt.Dtm;
using OEMFDTContainer.DtmRuntime;

namespace OEMFDTContainer.Runtime
{
    /// <summary>A bus address of an FDT 1.2 DTM: the bus information xml and the address text.</summary>
    [Serializable]
    public partial class BusAddress
    {
        public BusAddress(string busInformationXml, string busAddressString)
        {
            BusInformationXml = busInformationXml;
            BusAddressString = busAddressString;
        }

        public string BusInformationXml { get; private set; }

        public string BusAddressString { get; private set; }

        public bool IsActiveBusAddress { get; set; }
    }

    /// <summary>An FDT specification version (major.minor.release.build).</summary>
    [Serializable]
    public partial class FDTVersion
    {
        public static readonly FDTVersion FdtVersion12 = new FDTVersion(1, 2, 0, 0);

        public static readonly FDTVersion FdtVersion2 = new FDTVersion(2, 0, 0, 0);

        public FDTVersion(int major, int minor, int release, int build)
        {
            Major = major;
            Minor = minor;
            Release = release;
            Build = build;
        }

        public int Major { get; private set; }

        public int Minor { get; private set; }

        public int Release { get; private set; }

        public int Build { get; private set; }

        public bool IsFdt12X => Major == 1 && Minor == 2;

        public bool IsFdt2X => Major == 2;

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", Major, Minor, Release, Build);
    }

    /// <summary>The user on whose behalf a project store record is opened or locked.</summary>
    [Serializable]
    public partial class UserInformation
    {
        public UserInformation()
        {
            UserName = Environment.UserName;
        }

        public string UserName { get; set; }
    }

    public enum DataAccessModeEnum
    {
        ReadOnly,
        ReadWrite,
    }

    public enum LogEventTypeEnum
    {
        Verbose,
        Debug,
        Info,
        ControllerMessage,
        Warning,
        Error,
        Exception,
    }

    public partial interface IRuntimeFrame
    {
    }

    public partial interface IBaseAspects
    {
        IIocContainer IocContainer { get; }
    }

    public partial interface ILoggingAspectProvider
    {
        IEventLoggingAspect EventLoggingAspect { get; }
    }

    public partial interface IEventLoggingAspect
    {
        void LogEvent(LogEventTypeEnum eventType, string source, string message);
    }

    /// <summary>Type information of a DTM, as the runtime keeps it with a DTM instance.</summary>
    public partial interface ITypeInfoProvider : IComparable<ITypeInfoProvider>
    {
        FDTVersion SupportedFDTVersion { get; }

        DtmCategory DTMType { get; }

        byte[] Serialize();
    }

    public partial interface ITypeInfoProviderFdt1 : ITypeInfoProvider
    {
        string DtmProgId { get; }

        string XmlDeviceTypeInfo { get; }
    }

    public partial interface ITypeInfoProviderFdt2 : ITypeInfoProvider
    {
        TypeInfo Fdt2TypeInfo { get; }

        object DtmRef { get; }
    }

    public partial interface IRuntimeFrameFdt1
    {
        IRuntimeFactoryFdt1 RuntimeFactoryFdt1 { get; }
    }

    public partial interface IRuntimeFrameFdt2
    {
        IRuntimeFactoryFdt2 RuntimeFactoryFdt2 { get; }
    }

    public partial interface IRuntimeFactoryFdt1
    {
        ITypeInfoProviderFdt1 CreateTypeInfoProvider(DtmCategory dtmType, string dtmProgId, string xmlDeviceTypeInfo, FDTVersion supportedFdtVersion);
    }

    public partial interface IRuntimeFactoryFdt2
    {
        ITypeInfoProviderFdt2 CreateTypeInfoProvider(TypeInfo typeInfo, ITypeInfoProviderFdt2 oldTypeInfoProvider);
    }

    /// <summary>Guids as the runtime writes them: "{xxxxxxxx-...}" in upper case.</summary>
    public static partial class GuidConverter
    {
        public static string GuidToString(Guid guid) => guid.ToString("B").ToUpperInvariant();

        public static Guid StringToGuid(string text) => new Guid(text);

        public static bool CheckGuidFormat(string text) => Guid.TryParse(text, out _);
    }

    /// <summary>Creates runtime objects from an assembly and type name.</summary>
    public static partial class RuntimeFrameReflectionFactory
    {
        public static T CreateRuntimeInstance<T>(string assemblyName, string typeName)
        {
            var type = System.Reflection.Assembly.Load(assemblyName).GetType(typeName, true);
            return (T)Activator.CreateInstance(type);
        }
    }
}

namespace OEMFDTContainer.Runtime.Exceptions
{
    [Serializable]
    public partial class EngineeringDataReadException : Exception
    {
        public EngineeringDataReadException(object source, string message)
            : base(message)
        {
        }

        public EngineeringDataReadException(object source, string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

namespace OEMFDTContainer.DtmRuntime
{
    /// <summary>The runtime's service container.</summary>
    public partial interface IIocContainer
    {
        T Resolve<T>();
    }

    /// <summary>Frame-wide runtime factory: rebuilds stored type information.</summary>
    public partial interface IDtmRuntimeFactoryFrameScope
    {
        OEMFDTContainer.Runtime.ITypeInfoProvider DeserializeTypeInfoProvider(byte[] data, int fdtMajorVersion);
    }
}

namespace OEMFDTContainer.DtmRuntime.Data
{
    public enum TopologyNodeType
    {
        Channel = 1,
        Device = 2,
    }

    public delegate void DataChangedEventHandler(object sender, string parameter);
}
