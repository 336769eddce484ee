/*
 * Runs sessions against a simulated IO-Link device and reads, downloads and writes through the
 * session's communication task service. CreateSensor builds the filled device and is used by
 * EventMonitorTests as well. Each test opens the session via DtmHost and initializes
 * communication. It waits on a CommunicationTaskCallback for every request and closes with
 * CloseSession. The second test uses an empty device to show that a read in which every read fails
 * still signals its callback and lets the session close.
 */
using System;
using System.Linq;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using IoddDtmDevice;
using Xunit;

namespace Interpreter.Tests
{
    public class OnlineTests
    {
        /// <summary>
        /// Limit for each callback wait, the same 20 seconds DtmHost allows for terminate
        /// preparation.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        internal static IoLinkDevice CreateSensor()
        {
            var device = new IoLinkDevice(888, 4660);
            // Strings fill their fixed length; true is FF.
            device.SetParameter(16, 0, "4548522054657374".PadRight(128, '0'));
            device.SetParameter(18, 0, "5465737420536572".PadRight(128, '0'));
            device.SetParameter(19, 0, "54532D313030".PadRight(128, '0'));
            device.SetParameter(64, 0, "01F4");
            device.SetParameter(65, 0, "00");
            device.SetParameter(66, 0, "FFF6");
            device.SetParameter(67, 0, "3FC00000");
            device.SetParameter(68, 0, "4C696E652031".PadRight(32, '0'));
            device.SetParameter(69, 0, "FF");
            // Index 70 is set whole at subindex 0 and again per member at subindexes 1 and 2, with
            // the same octets split as "05" and "0064".
            device.SetParameter(70, 0, "050064");
            device.SetParameter(70, 1, "05");
            device.SetParameter(70, 2, "0064");
            device.SetParameter(72, 0, "0019");
            // Measured value 2 (bits 1..15), switch on (bit 0); output 7.
            device.ProcessDataIn = "0005";
            device.ProcessDataOut = "07";
            return device;
        }

        [Fact]
        public void ReadAndWriteVariablesAndProcessDataOnTheDevice()
        {
            using (var host = new DtmHost())
            {
                IoLinkDevice device = CreateSensor();
                // Overrides the setpoint at index 64 so the device holds a value that differs from
                // the default the presenter keeps.
                device.SetParameter(64, 0, "012C");
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", device);
                session.InitializeCommunication();
                    IDeviceFunctionScope scope = session.Device.DeviceFunction.CombinedScope;
                    var callback = new CommunicationTaskCallback();

                    // Reads only the parameter menu variables; the same callback object is reused
                    // for the download below.
                    session.CommunicationTaskService.ReadVariablesRequest("read", scope.ParameterMenuVariables, callback);
                    Assert.True(callback.Wait(Timeout));
                    Assert.True(callback.Success);

                    IPrimitiveItemPresenter[] parameters = scope.UserInterfaceInfo.GetMenuSet(UserRole.Maintenance).ParameterMenu.MenuItems.OfType<IPrimitiveItemPresenter>().ToArray();
                    // Items are taken in menu order: the setpoint is first, and the item at
                    // position 2 is the one read back as -10.
                    IPrimitiveItemPresenter setpoint = parameters[0];
                    // The DTM's read fills the device replication values; the edited values stay.
                    Assert.Equal("300", setpoint.DeviceReplicationValue);
                    Assert.Equal("-10", parameters[2].DeviceReplicationValue);
                    Assert.Equal("500 (Default)", setpoint.Value);

                    setpoint.SetValue("700");
                    // The download also writes the process data out that was set on its presenter.
                    IPrimitiveItemPresenter output = scope.ProcessDataMenu.ProcessDataOutputMenu.MenuItems.OfType<IPrimitiveItemPresenter>().Single();
                    output.SetValue("9");
                    // The download writes the edited values: 700 reaches index 64 as 02BC, and
                    // output 9 reaches ProcessDataOut as 09.
                    session.CommunicationTaskService.DownloadRequest("download", callback);
                    Assert.True(callback.Wait(Timeout));
                    Assert.Equal(CommunicationTaskResult.Succeeded, callback.Result);
                    Assert.Equal("02BC", device.GetParameter(64, 0));
                    Assert.Equal("09", device.ProcessDataOut);

                    // Out of the range 0..1000: refused, the value stays.
                    setpoint.SetValue("5000");
                    // SetValue does not throw on the out-of-range value; the presenter keeps 700.
                    Assert.Equal("700", setpoint.Value);
                host.CloseSession(session, device);
            }
        }

        [Fact]
        public void ReadInWhichEveryReadFailsEndsAndTheSessionCanClose()
        {
            using (var host = new DtmHost())
            {
                // The device holds none of the identification indexes: every read of the task fails.
                var device = new IoLinkDevice(888, 4660);
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", device);
                session.InitializeCommunication();
                var callback = new CommunicationTaskCallback();
                // The identification menu is read; the message asserted below names index 16,
                // subindex 0.
                session.CommunicationTaskService.ReadVariablesRequest("read", session.Device.DeviceFunction.CombinedScope.IdentificationMenuVariables, callback);
                Assert.True(callback.Wait(Timeout), string.Join("\n", host.Environment.Log.Entries));
                // The task still completes, with Success false, and reports the failure as an
                // Exclamation message.
                Assert.False(callback.Success);
                Assert.Contains(host.Environment.Messages.Messages, m => m.StartsWith("Exclamation: Controller read error: ") && m.Contains("Reading index 16, subindex 0 failed: Index not available"));
                // Closing after the failed task shows that the session can still be closed through
                // the normal path.
                host.CloseSession(session, device);
            }
        }
    }
}
