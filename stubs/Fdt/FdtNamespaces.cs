// Stand-in for the FDT 2.x / 3.0 .NET common components: deployment, DTM, messaging, network,
// data access, function and frame types named by the container runtime contracts (037-048).
// Types that the contracts only pass around are declared empty; members are those the parts call.
using System;
using System.Runtime.Serialization;

namespace Fdt
{
    [DataContract]
    public partial class IdReference : FdtDatatype<IdReference>
    {
    }

    public delegate void TransactionStartedEventHandler();

    public delegate void TransactionCommittedEventHandler(FdtList<Fdt.Frame.Storage.DataSubsetInfo> subsetsChanged);

    public delegate void TransactionClosedEventHandler();
}

namespace Fdt.Version3.Interfaces.Fdt3
{
    /// <summary>Marks the FDT 3.0 interface version of the common components.</summary>
    public static partial class InterfaceVersion
    {
        public static readonly Version Version = new Version(3, 0);
    }
}

namespace Fdt.Deployment
{
    public enum TargetPlatform
    {
        Any,
        Windows,
    }

    public enum HardwarePlatform
    {
        Any,
        X86,
        X64,
    }

    [DataContract]
    public partial class TargetCLR : FdtDatatype<TargetCLR>
    {
        public TargetCLR(Version version)
        {
            Version = version;
        }

        [DataMember]
        public Version Version { get; set; }
    }

    [DataContract]
    public partial class TargetNetStandard : FdtDatatype<TargetNetStandard>
    {
        public TargetNetStandard(Version version)
        {
            Version = version;
        }

        [DataMember]
        public Version Version { get; set; }
    }

    /// <summary>Names an assembly of a DTM or protocol: name, version, token and folder.</summary>
    [DataContract]
    public partial class AssemblyInfo : FdtDatatype<AssemblyInfo>
    {
        public AssemblyInfo(string name, Version version, string publicKeyToken, FdtList<TargetCLR> targetClrs,
            TargetPlatform targetPlatform, HardwarePlatform hardwarePlatform)
        {
            Name = name;
            Version = version;
            PublicKeyToken = publicKeyToken;
            TargetCLRs = targetClrs;
            TargetPlatform = targetPlatform;
            HardwarePlatform = hardwarePlatform;
        }

        public AssemblyInfo(string name, Version version, string publicKeyToken, FdtList<TargetNetStandard> targetNetStandards)
        {
            Name = name;
            Version = version;
            PublicKeyToken = publicKeyToken;
            TargetNetStandards = targetNetStandards;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public string PublicKeyToken { get; set; }

        [DataMember]
        public Uri Path { get; set; }

        [DataMember]
        public FdtList<TargetCLR> TargetCLRs { get; set; }

        [DataMember]
        public FdtList<TargetNetStandard> TargetNetStandards { get; set; }

        [DataMember]
        public TargetPlatform TargetPlatform { get; set; }

        [DataMember]
        public HardwarePlatform HardwarePlatform { get; set; }
    }

    /// <summary>Manifest of an installed communication protocol (file *.protocol.manifest).</summary>
    [DataContract]
    public partial class ProtocolManifest : FdtDatatype<ProtocolManifest>
    {
        [DataMember]
        public AssemblyInfo AssemblyInfo { get; set; }
    }

    [DataContract]
    public partial class DtmManifest : FdtDatatype<DtmManifest>
    {
    }

    [DataContract]
    public partial class DtmPackageManifest : FdtDatatype<DtmPackageManifest>
    {
    }

    [DataContract]
    public partial class DtmDeviceIdentManifest : FdtDatatype<DtmDeviceIdentManifest>
    {
    }

    [DataContract]
    public partial class DtmWebUiManifest : FdtDatatype<DtmWebUiManifest>
    {
    }

    [DataContract]
    public partial class UiManifestRef : FdtDatatype<UiManifestRef>
    {
    }
}

namespace Fdt.Dtm
{
    public partial class TypeInfo : FdtDatatype<TypeInfo>
    {
    }

    [DataContract]
    public partial class DtmInfo : FdtDatatype<DtmInfo>
    {
    }

    public partial class DynamicClassReference : FdtDatatype<DynamicClassReference>
    {
    }

    [DataContract]
    public partial class DeviceIdentInfo : FdtDatatype<DeviceIdentInfo>
    {
    }

    [DataContract]
    public partial class DeviceScanInfo : FdtDatatype<DeviceScanInfo>
    {
    }

    [DataContract]
    public partial class DeviceIdentMatchResult : FdtDatatype<DeviceIdentMatchResult>
    {
    }

    public partial class DeviceStatus : FdtDatatype<DeviceStatus>
    {
    }

    [DataContract]
    public partial class DataSubsetProvider : FdtDatatype<DataSubsetProvider>
    {
    }

    [DataContract]
    public partial class InvokeId : FdtDatatype<InvokeId>
    {
    }

    public partial interface IDtm3
    {
    }

    public partial interface IDtmInfoBuilder2
    {
    }

    public partial class MessageType : FdtDatatype<MessageType>
    {
    }

    public partial class DtmMessageTypes : FdtDatatype<DtmMessageTypes>
    {
    }

    /// <summary>Base of the DTM-specific request messages.</summary>
    [DataContract]
    public partial class DtmRequestMessage : FdtDatatype<DtmRequestMessage>
    {
    }

    /// <summary>Base of the DTM-specific response messages.</summary>
    [DataContract]
    public partial class DtmResponseMessage : FdtDatatype<DtmResponseMessage>
    {
    }

    /// <summary>Base of the DTM-specific event messages.</summary>
    [DataContract]
    public partial class DtmEventMessage : FdtDatatype<DtmEventMessage>
    {
    }

    public delegate void DtmUiEventOccuredEventHandler(FdtList<DtmEventMessage> events);

    /// <summary>Typed messaging between a DTM user interface and its DTM business logic.</summary>
    public partial interface IDtmUiMessaging
    {
        DtmMessageTypes UiMessageTypes { get; }

        event TransactionStartedEventHandler TransactionStarted;

        event TransactionCommittedEventHandler TransactionCommitted;

        event TransactionClosedEventHandler TransactionClosed;

        event DtmUiEventOccuredEventHandler DtmSpecificEventOccured;

        IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requests, ProgressCallback<FdtList<DtmResponseMessage>> progress,
            AsyncCallback callback, object asyncState);

        void CancelSendMessages(IAsyncResult asyncResult);

        FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult);
    }
}

namespace Fdt.Dtm.Network
{
    public enum SetDeviceAddressMethod
    {
        Configure,
        ConfigureAndWrite,
    }

    public partial class AddressInfo : FdtDatatype<AddressInfo>
    {
    }

    [DataContract]
    public partial class DeviceAddress : FdtDatatype<DeviceAddress>
    {
    }

    [DataContract]
    public partial class DeviceAddressInfo : FdtDatatype<DeviceAddressInfo>
    {
    }

    [DataContract]
    public partial class NetworkDataItem : FdtDatatype<NetworkDataItem>
    {
    }
}

namespace Fdt.Dtm.IO
{
    [DataContract]
    public partial class ProcessDataInfo : FdtDatatype<ProcessDataInfo>
    {
    }
}

namespace Fdt.Dtm.DataAccess
{
    [DataContract]
    public partial class DataInfo : FdtDatatype<DataInfo>
    {
    }

    [DataContract]
    public partial class ReadRequest : FdtDatatype<ReadRequest>
    {
    }

    [DataContract]
    public partial class WriteRequest : FdtDatatype<WriteRequest>
    {
    }

    [DataContract]
    public partial class ResponseInfo : FdtDatatype<ResponseInfo>
    {
    }
}

namespace Fdt.Dtm.Functions
{
    [DataContract]
    public partial class FunctionArgument : FdtDatatype<FunctionArgument>
    {
    }

    [DataContract]
    public partial class FunctionResult : FdtDatatype<FunctionResult>
    {
    }

    [DataContract]
    public partial class FunctionInfo : FdtDatatype<FunctionInfo>
    {
    }

    [DataContract]
    public partial class StaticFunctionInfo : FdtDatatype<StaticFunctionInfo>
    {
    }

    public partial class UiFunction : FdtDatatype<UiFunction>
    {
    }

    [DataContract]
    public partial class CommandFunction : FdtDatatype<CommandFunction>
    {
    }

    [DataContract]
    public partial class DocumentFunction : FdtDatatype<DocumentFunction>
    {
    }
}

namespace Fdt.Dtm.Reporting
{
    [DataContract]
    public partial class ReportInfo : FdtDatatype<ReportInfo>
    {
    }
}

namespace Fdt.Communication
{
    public partial interface ICommunicationChannel
    {
    }

    [DataContract]
    public partial class ScanRequest : FdtDatatype<ScanRequest>
    {
    }
}

namespace Fdt.Frame
{
    public partial interface IFrame
    {
    }

    /// <summary>The frame-side proxy of a DTM.</summary>
    public partial interface IDtmProxy
    {
    }

    /// <summary>The frame-side proxy of a communication channel.</summary>
    public partial interface ICommunicationChannelProxy
    {
    }
}

namespace Fdt.Frame.Storage
{
    public enum DataSubsetDictionary
    {
        InstanceData = 1,
        BulkData,
    }

    public enum DataSubsetModificationAction
    {
        Changed = 1,
        Added,
        Deleted,
    }

    /// <summary>One data subset that a committed transaction changed.</summary>
    [DataContract]
    public partial class DataSubsetInfo : FdtDatatype<DataSubsetInfo>
    {
        [DataMember]
        public DataSubsetDictionary Dictionary { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public DataSubsetModificationAction ModificationAction { get; set; }
    }
}
