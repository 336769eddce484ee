// Stand-in for the FDT 2.x .NET common components: the frame-side DTM and channel proxies
// (Fdt.Frame) and the FDT 2 communication interfaces (Fdt.Communication) that the FDT 3 to FDT 2
// interop (033) implements and the interop manager (032) hands out.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace Fdt.Frame
{
    /// <summary>A DTM as the frame uses it.</summary>
    public partial interface IDtmProxy
    {
        Guid DtmSystemTag { get; }

        string DtmSystemGuiLabel { get; }

        TypeInfo DtmType { get; }

        IInstanceData InstanceData { get; }

        IDeviceData DeviceData { get; }

        INetworkData NetworkData { get; }

        IProcessData ProcessData { get; }

        IHardwareInformation HardwareInformation { get; }

        IComparison Comparison { get; }

        IReporting Reporting { get; }

        IPorts Ports { get; }

        IDtmMessaging DtmMessaging { get; }

        IDtmProxyRoleAccess GetDtmProxyRoleAccess(Guid roleId);
    }

    /// <summary>The data of a DTM seen in one role.</summary>
    public partial interface IDtmProxyRoleAccess
    {
        IDeviceData DeviceData { get; }

        IInstanceData InstanceData { get; }

        INetworkData NetworkData { get; }

        IProcessData ProcessData { get; }

        IComparison Comparison { get; }

        IReporting Reporting { get; }
    }

    /// <summary>A communication channel as the frame hands it to a child DTM.</summary>
    public partial interface ICommunicationChannelProxy
    {
        ICommunication Communication { get; }

        ISubscription Subscription { get; }

        IScanning Scanning { get; }

        FdtList<BusCategory> SupportedProtocols { get; }
    }
}

namespace Fdt.Dtm
{
    public partial interface IDtmRoleAccess
    {
        IDeviceData DeviceData { get; }

        IInstanceData InstanceData { get; }

        INetworkData NetworkData { get; }

        IProcessData ProcessData { get; }

        IComparison Comparison { get; }

        IReporting Reporting { get; }
    }
}

namespace Fdt.Communication
{
    /// <summary>Connects to a device and runs transactions, FDT 2 asynchronous pattern.</summary>
    public partial interface ICommunication
    {
        IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState);

        void CancelConnect(IAsyncResult asyncResult);

        ConnectResponse EndConnect(IAsyncResult asyncResult);

        IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid channel, ProgressCallback<FdtList<TransactionResponse>> progressCallback, AsyncCallback asyncCallback, object asyncState);

        void CancelCommunicationRequest(IAsyncResult asyncResult);

        FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult);

        IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState);

        DisconnectResponse EndDisconnect(IAsyncResult asyncResult);
    }

    public partial interface ISubscription
    {
    }

    public partial interface IScanning
    {
    }

    /// <summary>The FDT 3 communication channel of a DTM.</summary>
    public partial interface ICommunicationChannel
    {
        ICommunication Communication { get; }

        ISubscription Subscription { get; }

        IScanning Scanning { get; }

        IEnumerable<BusCategory> SupportedProtocols { get; }
    }

    [DataContract]
    public partial class ConnectRequest : FdtDatatype<ConnectRequest>
    {
        [DataMember]
        public Guid CommunicationReference { get; set; }

        [DataMember]
        public string Address { get; set; }
    }

    [DataContract]
    public partial class ConnectResponse : FdtDatatype<ConnectResponse>
    {
        [DataMember]
        public Guid CommunicationReference { get; set; }

        [DataMember]
        public bool Connected { get; set; }
    }

    [DataContract]
    public partial class DisconnectRequest : FdtDatatype<DisconnectRequest>
    {
        [DataMember]
        public Guid CommunicationReference { get; set; }
    }

    [DataContract]
    public partial class DisconnectResponse : FdtDatatype<DisconnectResponse>
    {
        [DataMember]
        public Guid CommunicationReference { get; set; }
    }

    public partial class TransactionRequest : FdtDatatype<TransactionRequest>
    {
        [DataMember]
        public Guid CommunicationReference { get; set; }

        [DataMember]
        public byte[] Data { get; set; }
    }

    public partial class TransactionResponse : FdtDatatype<TransactionResponse>
    {
        [DataMember]
        public Guid CommunicationReference { get; set; }

        [DataMember]
        public byte[] Data { get; set; }
    }
}
