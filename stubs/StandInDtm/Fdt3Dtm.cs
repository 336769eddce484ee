// Stand-in for .NET FDT 3 and COM FDT 1.2 DTMs (outside plug-ins a container loads) for the
// interop jobs: an FDT 3 device DTM with network data and a communication channel whose device
// keeps what is written to it, and an FDT 1.2 DTM object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace StandInDtm.Fdt3
{
    /// <summary>The FDT 3 DTM: its aspects carry the names of the FDT 2 ones, which adapters map by name.</summary>
    public sealed class DeviceDtm3 : IDtm3
    {
        public DeviceDtm3(string address) => NetworkData = new DeviceNetworkData(address);

        public INetworkData NetworkData { get; }

        public IInstanceData InstanceData => null;

        public IDeviceData DeviceData => null;

        public IProcessData ProcessData => null;

        public IHardwareInformation HardwareInformation => null;

        public IComparison Comparison => null;

        public IReporting Reporting => null;

        public IPorts Ports => null;

        public IDtmMessaging DtmMessaging => null;

        public IDtmRoleAccess GetDtmRoleAccess(Guid roleId) => null;
    }

    /// <summary>The network data of the DTM: its bus address.</summary>
    public sealed class DeviceNetworkData : INetworkData
    {
        public DeviceNetworkData(string address) => Address = address;

        public string Address { get; set; }
    }

    /// <summary>The DTM's channel to its device.</summary>
    public sealed class Channel : ICommunicationChannel
    {
        private readonly DeviceCommunication _communication = new DeviceCommunication();

        public ICommunication Communication => _communication;

        public ISubscription Subscription => null;

        public IScanning Scanning => null;

        public IEnumerable<BusCategory> SupportedProtocols { get; set; } = new BusCategory[0];
    }

    /// <summary>
    /// A device behind the channel: a request of one byte reads that address, a longer request
    /// writes the bytes after the address; the response carries the address's bytes.
    /// </summary>
    public sealed class DeviceCommunication : ICommunication
    {
        private readonly Dictionary<byte, byte[]> _memory = new Dictionary<byte, byte[]>();
        private bool _connected;

        public IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState) =>
            Run(() =>
            {
                _connected = true;
                return new ConnectResponse { CommunicationReference = request.CommunicationReference, Connected = true };
            }, asyncCallback, asyncState);

        /// <summary>
        /// Empty in this stub: Run has already finished every request before Begin returns, so
        /// there is never a pending connect to cancel, whereas the FDT contract lets a caller abort
        /// a connect that is still running.
        /// </summary>
        public void CancelConnect(IAsyncResult asyncResult)
        {
        }

        public ConnectResponse EndConnect(IAsyncResult asyncResult) => (ConnectResponse)((Result)asyncResult).Value;

        public IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid channel, ProgressCallback<FdtList<TransactionResponse>> progressCallback, AsyncCallback asyncCallback, object asyncState) =>
            Run(() =>
            {
                if (!_connected)
                {
                    throw new InvalidOperationException("The device is not connected.");
                }

                return new FdtList<TransactionResponse>(requests.Select(Transfer));
            }, asyncCallback, asyncState);

        /// <summary>
        /// Empty for the same reason: a communication request here has completed, or failed, before
        /// BeginCommunicationRequest returns, so cancelling it does nothing, unlike a channel with
        /// a pending bus transfer that the caller can abort.
        /// </summary>
        public void CancelCommunicationRequest(IAsyncResult asyncResult)
        {
        }

        public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult) => (FdtList<TransactionResponse>)((Result)asyncResult).Value;

        public IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState) =>
            Run(() =>
            {
                _connected = false;
                return new DisconnectResponse { CommunicationReference = request.CommunicationReference };
            }, asyncCallback, asyncState);

        public DisconnectResponse EndDisconnect(IAsyncResult asyncResult) => (DisconnectResponse)((Result)asyncResult).Value;

        private TransactionResponse Transfer(TransactionRequest request)
        {
            var address = request.Data[0];
            if (request.Data.Length > 1)
            {
                _memory[address] = request.Data.Skip(1).ToArray();
            }

            _memory.TryGetValue(address, out var value);
            return new TransactionResponse { CommunicationReference = request.CommunicationReference, Data = value ?? new byte[0] };
        }

        private static IAsyncResult Run(Func<object> work, AsyncCallback asyncCallback, object asyncState)
        {
            var result = new Result(asyncState);
            try
            {
                result.Value = work();
            }
            catch (Exception e)
            {
                result.Error = e;
            }

            asyncCallback?.Invoke(result);
            return result;
        }

        private sealed class Result : IAsyncResult
        {
            private object _value;

            public Result(object asyncState) => AsyncState = asyncState;

            public object Value
            {
                get => Error == null ? _value : throw Error;
                set => _value = value;
            }

            public Exception Error { get; set; }

            public object AsyncState { get; }

            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);

            public bool CompletedSynchronously => true;

            public bool IsCompleted => true;
        }
    }
}

namespace StandInDtm.Fdt1
{
    /// <summary>The COM object of an FDT 1.2 DTM.</summary>
    public sealed class Fdt1Dtm : Jigfdt.Fdt100.IDtm
    {
        public Fdt1Dtm(string progId) => ProgId = progId;

        public string ProgId { get; }
    }
}
