// Stand-in for a .NET FDT 2 DTM (an outside plug-in a container loads): a device DTM whose
// online operation reads the device status, and its info builder, static function and control
// UI function. The "device" is the file device.status in the DTM's folder (a StatusFlag name);
// without it the device is not available.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Dtm.Ui;

namespace StandInDtm.Fdt2
{
    public sealed class DeviceDtm : IDtm, IDisposable
    {
        private readonly OnlineOperation _onlineOperation = new OnlineOperation(Path.GetDirectoryName(typeof(DeviceDtm).Assembly.Location));

        public IInstanceData InstanceData => null;

        public IDeviceData DeviceData => null;

        public INetworkData NetworkData => null;

        public IProcessData ProcessData => null;

        public IHardwareInformation HardwareInformation => null;

        public IComparison Comparison => null;

        public IReporting Reporting => null;

        public IPorts Ports => null;

        public IDtmMessaging DtmMessaging => null;

        public IOnlineOperation OnlineOperations => _onlineOperation;

        public bool IsDisposed { get; private set; }

        public IDtmRoleAccess GetDtmRoleAccess(Guid roleId) => null;

        public void Dispose() => IsDisposed = true;
    }

    internal sealed class OnlineOperation : IOnlineOperation
    {
        private readonly string _dtmFolder;

        public OnlineOperation(string dtmFolder) => _dtmFolder = dtmFolder;

        public IAsyncResult BeginReadDeviceStatus(ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState)
        {
            var result = new ReadResult(asyncState);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                progressCallback?.Invoke(new ProgressInfo(0), asyncState);
                var statusFile = Path.Combine(_dtmFolder, "device.status");
                result.Status = File.Exists(statusFile)
                    ? new DeviceStatus { StatusFlag = (StatusFlag)Enum.Parse(typeof(StatusFlag), File.ReadAllText(statusFile).Trim()), Description = "read from " + statusFile }
                    : new DeviceStatus { StatusFlag = StatusFlag.FdtNaDevice, Description = "no device" };
                progressCallback?.Invoke(new ProgressInfo(100), asyncState);
                result.Complete();
                asyncCallback?.Invoke(result);
            });
            return result;
        }

        public DeviceStatus EndReadDeviceStatus(IAsyncResult asyncResult)
        {
            var result = (ReadResult)asyncResult;
            result.AsyncWaitHandle.WaitOne();
            return result.Status;
        }

        private sealed class ReadResult : IAsyncResult
        {
            private readonly ManualResetEvent _done = new ManualResetEvent(false);

            public ReadResult(object asyncState) => AsyncState = asyncState;

            public DeviceStatus Status { get; set; }

            public object AsyncState { get; }

            public WaitHandle AsyncWaitHandle => _done;

            public bool CompletedSynchronously => false;

            public bool IsCompleted { get; private set; }

            public void Complete()
            {
                IsCompleted = true;
                _done.Set();
            }
        }
    }

    public sealed class DtmInfoBuilder : IDtmInfoBuilder
    {
    }

    public sealed class StaticFunction : IStaticFunction
    {
    }

    /// <summary>The DTM's parameter view, shown as a control inside the frame.</summary>
    public sealed class ParameterControlFunction : IDtmUiControlFunction
    {
        public object CreateControl() => new UserControl { Name = "StandInDtmParameters", Controls = { new Label { Text = "Stand-in DTM parameters", Dock = DockStyle.Fill } } };
    }
}
