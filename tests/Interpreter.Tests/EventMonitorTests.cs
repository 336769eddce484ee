/*
 * Tests the event monitor of a session against a simulated IO-Link device. Each online test opens
 * a session through DtmHost and starts the monitor with StartMonitor before raising any event. It
 * then raises device events and polls until the monitor shows them. Before closing the session,
 * each of these tests stops the monitor and waits until Enabled is false. The theory works
 * differently: it builds an edited IODD in a temporary folder and checks, without communication,
 * how a detailed device status value is shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using EventsState = DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.EventsState;
using IoddDtmDevice;
using Xunit;

namespace Interpreter.Tests
{
    public class EventMonitorTests
    {
        /// <summary>
        /// Polls the condition every 100 ms for at most 200 rounds, about 20 seconds, then returns
        /// one last evaluation, so a condition that turns true during the final sleep still counts;
        /// false means it timed out.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        private static IEventMonitorService StartMonitor(ISession session)
        {
            // Communication is initialized first so that the read request below and the monitor
            // have a session connection to work on.
            session.InitializeCommunication();
            IEventMonitorService monitor = session.EventMonitorService;
            // The monitor starts on an established connection: the DTM reads first, which
            // waits for the connection the session builds in the background.
            var callback = new CommunicationTaskCallback();
            session.CommunicationTaskService.ReadVariablesRequest("read", session.Device.DeviceFunction.CombinedScope.IdentificationMenuVariables, callback);
            // Only completion within 20 seconds is asserted here, not the success of the read.
            Assert.True(callback.Wait(TimeSpan.FromSeconds(20)));
            monitor.Start();
            // Start completes asynchronously, so Enabled is polled before any test raises an
            // event.
            Assert.True(WaitFor(() => monitor.Enabled));
            return monitor;
        }

        [Fact]
        public void MonitorShowsDeviceEventsAndSavesClearsTheHistory()
        {
            using (var host = new DtmHost())
            {
                IoLinkDevice device = OnlineTests.CreateSensor();
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", device);
                // A random name in the temp folder keeps runs apart; the finally block deletes the
                // file even when an assertion fails.
                string file = Path.Combine(Path.GetTempPath(), "EHR-Events-" + Path.GetRandomFileName() + ".xml");
                try
                {
                    IEventMonitorService monitor = StartMonitor(session);

                    device.RaiseEvent(6144, EventType.Warning, EventMode.Appears);
                    // On timeout the failure message lists the environment log, leaving out
                    // entries that begin with "1".
                    Assert.True(WaitFor(() => monitor.ActiveEvents.Count == 1), string.Join("\n", host.Environment.Log.Entries.Where(e => !e.StartsWith("1"))));
                    // The device raises only the code; the name "Sensor drift" comes from the
                    // device description, as the offline theory below also shows for 6144.
                    Assert.Equal("Sensor drift", monitor.ActiveEvents.Single().Name);

                    monitor.SaveEventHistory(file);
                    // Only the event name is looked for in the saved file, not its layout.
                    Assert.Contains("Sensor drift", File.ReadAllText(file));

                    monitor.ClearEventHistory();
                    // Clearing empties the history; the active events are not checked after it.
                    Assert.Empty(monitor.EventHistory);

                    monitor.Stop();
                    // Stopping is asynchronous as well, so the test waits for Enabled to drop
                    // before communication is terminated.
                    Assert.True(WaitFor(() => !monitor.Enabled));
                    host.CloseSession(session, device);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void EventsReportedWhileAnotherIsHandledAreAllShown()
        {
            using (var host = new DtmHost())
            {
                IoLinkDevice device = OnlineTests.CreateSensor();
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", device);
                IEventMonitorService monitor = StartMonitor(session);

                // While the monitor handles the first event, two more answers of the subscription
                // arrive and wait for the same delivery.
                device.RaiseEvent(6144, EventType.Warning, EventMode.Appears);
                // SpinUntil with a 20000 ms limit makes sure the first event was taken before the
                // next two are raised back to back.
                Assert.True(SpinWait.SpinUntil(() => monitor.ActiveEvents.Count == 1, 20000));
                device.RaiseEvent(16384, EventType.Error, EventMode.Appears);
                device.RaiseEvent(6144, EventType.Warning, EventMode.Appears);
                // Code 6144 appears twice and 16384 once, so two active events are expected: the
                // repeated appearance must not add a second entry, and the error must not be lost
                // while the first event is handled.
                Assert.True(WaitFor(() => monitor.ActiveEvents.Count == 2), monitor.ActiveEvents.Count.ToString());

                monitor.Stop();
                Assert.True(WaitFor(() => !monitor.Enabled));
                host.CloseSession(session, device);
            }
        }

        [Theory]
        [InlineData("D41800", "Notification, Appears, Remote, Application")]
        [InlineData("B41800", "Error, Disappears, Remote, Application")]
        [InlineData("901800", "Notification, Disappears, Remote, Unknown")]
        public void DetailedDeviceStatusShowsTheFieldsOfItsEventQualifier(string qualifierAndCode, string fields)
        {
            // The sensor with V_DetailedDeviceStatus (index 37) in its diagnosis menu; the copy has
            // no valid stamp, which the session is told to ignore.
            string folder = Path.Combine(Path.GetTempPath(), "EHR-Status-" + Path.GetRandomFileName());
            // Two string replacements edit the copy: one adds the variable before the closing tag
            // of the variable collection, the other references it first in the diagnosis menu.
            // Both depend on the exact text and indentation of the source IODD; a pattern that is
            // not found leaves the copy unchanged.
            Directory.CreateDirectory(folder);
            string iodd = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "IODD", "EHR-TestSensor-20261201-IODD1.1.xml"))
                .Replace("      </VariableCollection>", "        <Variable id=\"V_DetailedDeviceStatus\" index=\"37\" accessRights=\"ro\" defaultValue=\"" + qualifierAndCode + "\">\n"
                         + "          <Datatype xsi:type=\"OctetStringT\" fixedLength=\"3\"/>\n          <Name textId=\"TI_Temperature\"/>\n        </Variable>\n      </VariableCollection>")
                .Replace("<Menu id=\"M_Diagnosis\">", "<Menu id=\"M_Diagnosis\">\n            <VariableRef variableId=\"V_DetailedDeviceStatus\"/>");
            File.WriteAllText(Path.Combine(folder, "EHR-TestSensor-20261201-IODD1.1.xml"), iodd);
            try
            {
                // The host reads its IODDs from the temporary folder instead of Data\IODD.
                using (var host = new DtmHost(folder))
                {
                    var context = new SessionCreateContext("EHR-TestSensor-20261201-IODD1.1.xml", UserRole.Maintenance, DtmHost.English);
                    context.AdditionalSettings.Add("Session.IgnoreDDStamp", true);
                    // No communication is started, so the presenter shows the variable's default
                    // value, which is the octets given by the theory row.
                    Guid id = host.Interpreter.SessionService.CreateSession(new SessionEnvironment(new IoLinkDevice(888, 4660), new PersistenceService()), context);
                    ISession session = host.Interpreter.SessionService.GetSessionById(id);
                    // First takes the inserted variable, because its reference was placed at the
                    // top of the diagnosis menu.
                    IPrimitiveItemPresenter status = session.Device.DeviceFunction.CombinedScope.UserInterfaceInfo.GetMenuSet(UserRole.Maintenance)
                        .DiagnosisMenu.MenuItems.OfType<IPrimitiveItemPresenter>().First();
                    // All three rows end in the same code octets, so the event part of the text
                    // stays equal and only the qualifier fields after the dash differ.
                    Assert.Equal("Sensor drift (6144): The measured value drifts - " + fields, status.Value);
                    host.Interpreter.SessionService.TerminateSession(id);
                }
            }
            finally
            {
                // The host is disposed before this recursive delete removes the edited copy.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheMostSevereActiveEventGivesTheEventsState()
        {
            using (var host = new DtmHost())
            {
                IoLinkDevice device = OnlineTests.CreateSensor();
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", device);
                IEventMonitorService monitor = StartMonitor(session);

                device.RaiseEvent(6144, EventType.Notification, EventMode.Appears);
                Assert.True(WaitFor(() => monitor.ActiveEvents.Count == 1));
                Assert.Equal(EventsState.ActiveMessages, monitor.EventsState);
                device.RaiseEvent(16384, EventType.Error, EventMode.Appears);
                Assert.True(WaitFor(() => monitor.ActiveEvents.Count == 2));
                // A notification alone gives ActiveMessages; adding an error raises the state to
                // ActiveErrors.
                Assert.Equal(EventsState.ActiveErrors, monitor.EventsState);

                monitor.Stop();
                Assert.True(WaitFor(() => !monitor.Enabled));
                host.CloseSession(session, device);
            }
        }
    }
}
