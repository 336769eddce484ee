// Stand-in for the FDT 2.x .NET common components (namespace Fdt.Dtm and its aspects): the DTM
// object interfaces that the CLR extension (009), the AppDomain extension (021), the FDT 3 to
// FDT 2 interop (033) and the diagnosis scan (031) use. Members are the ones these parts call.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace Fdt.Dtm
{
    /// <summary>The FDT 2 DTM business object.</summary>
    public partial interface IDtm
    {
        IInstanceData InstanceData { get; }

        IDeviceData DeviceData { get; }

        INetworkData NetworkData { get; }

        IProcessData ProcessData { get; }

        IHardwareInformation HardwareInformation { get; }

        IComparison Comparison { get; }

        IReporting Reporting { get; }

        IPorts Ports { get; }

        IDtmMessaging DtmMessaging { get; }

        IOnlineOperation OnlineOperations { get; }

        IDtmRoleAccess GetDtmRoleAccess(Guid roleId);
    }

    /// <summary>Builds the DTM information of a DTM setup.</summary>
    public partial interface IDtmInfoBuilder
    {
    }

    /// <summary>A function of a DTM that runs without a DTM instance.</summary>
    public partial interface IStaticFunction
    {
    }

    /// <summary>Online access to the device, FDT 2 asynchronous pattern.</summary>
    public partial interface IOnlineOperation
    {
        IAsyncResult BeginReadDeviceStatus(ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState);

        DeviceStatus EndReadDeviceStatus(IAsyncResult asyncResult);
    }

    public enum StatusFlag
    {
        FdtOk,
        FdtNaDevice,
        FdtMaintenance,
        FdtNonscheduledMaintenance,
        FdtOutOfSpec,
    }

    /// <summary>The device status a DTM read from its device.</summary>
    [DataContract]
    public partial class DeviceStatus : FdtDatatype<DeviceStatus>
    {
        [DataMember]
        public StatusFlag StatusFlag { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    public partial interface IHardwareInformation
    {
    }

    public partial interface IComparison
    {
    }

    public partial interface IReporting
    {
    }

    public partial interface IPorts
    {
    }

    public partial interface IDtmMessaging
    {
    }

    public partial interface IDtmRoleAccess
    {
    }

    /// <summary>Names a class of a DTM assembly that a loader creates.</summary>
    [DataContract]
    public partial class DynamicClassReference
    {
        [DataMember]
        public string AssemblyName { get; set; }

        [DataMember]
        public string ClassName { get; set; }
    }

    /// <summary>The message types a DTM's messaging interface knows, by assembly-qualified name.</summary>
    [DataContract]
    public partial class DtmMessageTypes
    {
        [DataMember]
        public FdtList<MessageType> RequestMessageTypes { get; set; }

        [DataMember]
        public FdtList<MessageType> EventMessageTypes { get; set; }

        [DataMember]
        public FdtList<MessageType> ResponseMessageTypes { get; set; }
    }

    [DataContract]
    public partial class MessageType
    {
        [DataMember]
        public string MsgType { get; set; }
    }
}

namespace Fdt.Dtm.DataAccess
{
    public partial interface IInstanceData
    {
    }

    public partial interface IDeviceData
    {
    }
}

namespace Fdt.Dtm.IO
{
    public partial interface IProcessData
    {
    }
}

namespace Fdt.Dtm.Network
{
    public partial interface INetworkData
    {
    }
}

namespace Fdt.Dtm.Functions
{
    /// <summary>A user interface function a DTM offers.</summary>
    [DataContract]
    public partial class UiFunction
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Label { get; set; }
    }
}

namespace Fdt.Dtm.Ui
{
    public delegate void CloseMeRequestHandler();

    /// <summary>A DTM user interface function.</summary>
    public partial interface IDtmUiFunction
    {
    }

    public partial interface IDtmUiFunctionModal : IDtmUiFunction
    {
    }

    public partial interface IDtmUiFunctionNonModal : IDtmUiFunction
    {
    }

    /// <summary>A user interface function shown as a control inside the frame's window.</summary>
    public partial interface IDtmUiControlFunction : IDtmUiFunction
    {
        /// <summary>The control (WinForms Control or WPF element) the frame hosts.</summary>
        object CreateControl();
    }

    public partial interface IStandardActions
    {
    }

    public partial interface IApplicationSpecificActions
    {
    }
}

namespace Fdt.Frame.Ui
{
    /// <summary>Asks whether a closing window may close; false cancels.</summary>
    public delegate bool CancelEventHandler();
}

namespace Fdt.Communication
{
    public delegate void AbortCallback(AbortMessage abortMessage);

    public delegate void SubscriptionCallback(TransactionResponse transactionResponse);

    /// <summary>Tells a communication user that the connection was aborted.</summary>
    [DataContract]
    public partial class AbortMessage
    {
        [DataMember]
        public string Reason { get; set; }
    }

    [DataContract]
    public partial class TransactionRequest
    {
    }

    [DataContract]
    public partial class TransactionResponse
    {
    }
}

namespace Fdt.Datatypes
{
    /// <summary>Namespace of the FDT 2 data type helpers; 009 imports it and uses no member.</summary>
    internal static partial class DatatypesNamespace
    {
    }
}
