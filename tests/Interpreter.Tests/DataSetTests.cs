/*
 * Drives interpreter sessions against a simulated IO-Link sensor. One test uploads parameters,
 * saves a data set through a recording persistence service, downloads only an edited value and
 * loads the saved data set back. The other exports the data set to a file and imports it again
 * through file dialogs. Commands go through a user interface manager connected for the window-less
 * CommandOnlyUserInterface. WaitFor and ChooseFileInNextDialog work with this thread's Windows
 * Forms message loop, because the user interface runs on it.
 */
using System;
using System.Linq;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using DradeNia.DDInterpreter.StandardUserInterfaces;
using IoddDtmDevice;
using Xunit;

namespace Interpreter.Tests
{
    public class DataSetTests
    {
        /// <summary>A user interface without a window: the commands are given by the test.</summary>
        private sealed class CommandOnlyUserInterface : IUserInterface
        {
            /// <summary>
            /// All parts except Id are null and Rebuild and Update do nothing, so the test sees
            /// state only through the manager's presenters.
            /// </summary>
            public IExternalControl ExternalControl { get { return null; } }
            public string Id { get { return "CommandOnly"; } }
            public ILayoutCustomization LayoutCustomization { get { return null; } }
            public INotification Notification { get { return null; } }
            public void Rebuild() { }
            public void Update(string dummy) { }
        }

        /// <summary>Waits while pumping this thread's messages, as the user interface runs on them.</summary>
        private static bool WaitFor(System.Func<bool> condition)
        {
            // Up to 200 rounds of 100 ms, about 20 seconds. The condition is checked once more
            // after the loop, so a result reached during the last sleep still counts.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                // DoEvents runs queued messages so the awaited work can progress while this thread
                // waits.
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            return condition();
        }

        [Fact]
        public void UploadSaveDownloadDifferencesAndLoadTheDataSet()
        {
            using (var host = new DtmHost())
            {
                IoLinkDevice device = OnlineTests.CreateSensor();
                var persistence = new PersistenceService();
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", device, persistence);
                session.InitializeCommunication();
                var callback = new CommunicationTaskCallback();

                session.CommunicationTaskService.UploadRequest("upload", callback);
                // Waits up to 20 seconds; false means no result arrived in time.
                Assert.True(callback.Wait(TimeSpan.FromSeconds(20)));
                Assert.Equal(CommunicationTaskResult.Succeeded, callback.Result);
                // No message box text may have been recorded during the upload.
                Assert.Empty(host.Environment.Messages.Messages);

                IUserInterfaceManager manager = session.UserInterfacePlugInService.ConnectUserInterface(new CommandOnlyUserInterface(), UserInterfaceFunction.MainOperation, UserInterfaceScope.Combined);
                IPrimitiveItemPresenter setpoint = manager.PresentationProvider.ParameterMenu.MenuItems.OfType<IPrimitiveItemPresenter>().First();
                // The first parameter presenter shows the uploaded 500 with its default marker.
                Assert.Equal("500 (Default)", setpoint.Value);
                // The process data came along: measured value 2, shown with gradient 0.1.
                IPrimitiveItemPresenter measured = manager.PresentationProvider.ProcessDataMenu.ProcessDataInputMenu.MenuItems.OfType<IPrimitiveItemPresenter>().First();
                Assert.Equal("0.2", measured.Value);

                manager.CommandSink.SaveInterpreterDataSet();
                // Saving writes exactly one entry into the persistence store.
                Assert.Single(persistence.Store);

                // Only the edited setpoint goes to the device; the mode changed on the device stays.
                setpoint.SetValue("800");
                // Changes index 65 on the simulated device itself, outside the session, so the
                // later check shows the download left it alone.
                device.SetParameter(65, 0, "02");
                manager.CommandSink.DownloadDifferencesRequest();
                // The download runs asynchronously: wait until index 64 reads "0320", hexadecimal
                // for 800, and communication has ended.
                Assert.True(WaitFor(() => device.GetParameter(64, 0) == "0320" && !manager.StatusProvider.CommunicationInProgress));
                Assert.Equal("02", device.GetParameter(65, 0));

                // The value edited after saving comes back with the saved data set.
                manager.CommandSink.LoadInterpreterDataSet();
                // Loading brings the saved 500 back over the 800 edited after saving.
                Assert.Equal("500 (Default)", setpoint.Value);

                // Disconnects the user interface first, then closes the session with its device.
                session.UserInterfacePlugInService.DisconnectUserInterface(manager.ManagedUserInterface);
                host.CloseSession(session, device);
            }
        }

        /// <summary>
        /// Answers the next file dialog as a user does: types the path into its file name box and
        /// presses its accept button.
        /// </summary>
        private static void ChooseFileInNextDialog(string path)
        {
            // A Windows Forms timer ticks on this thread's message loop, which keeps running
            // inside a modal dialog, so every 200 ms it can look for the open dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                System.Windows.Forms.Form dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    // Disposed on the first tick that finds a modal form, so it answers only one
                    // dialog.
                    timer.Dispose();
                    // Writes into whichever control has focus, expected to be the file name box,
                    // then presses the accept button.
                    dialog.ActiveControl.Text = path;
                    dialog.AcceptButton.PerformClick();
                }
            };
            timer.Start();
        }

        [Fact]
        public void ExportThenImportTheDataSetThroughTheFileDialogs()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EHR-DataSet-" + System.IO.Path.GetRandomFileName() + ".xml");
            using (var host = new DtmHost())
            {
                // Export and import below open file dialogs, so private dialogs are allowed here.
                host.Environment.Messages.CanOpenPrivateDialog = true;
                ISession session = host.OpenSession("EHR-TestSensor-20261201-IODD1.1.xml", OnlineTests.CreateSensor());
                IUserInterfaceManager manager = session.UserInterfacePlugInService.ConnectUserInterface(new CommandOnlyUserInterface(), UserInterfaceFunction.MainOperation, UserInterfaceScope.Combined);
                IPrimitiveItemPresenter setpoint = manager.PresentationProvider.ParameterMenu.MenuItems.OfType<IPrimitiveItemPresenter>().First();
                try
                {
                    setpoint.SetValue("800");
                    // Armed before the command, because the command blocks in the modal dialog
                    // until the timer answers it.
                    ChooseFileInNextDialog(file);
                    manager.CommandSink.ExportInterpreterDataSet();
                    // The exported file must carry the device's vendor id 888.
                    Assert.Contains("vendorId=\"888\"", System.IO.File.ReadAllText(file));

                    setpoint.SetValue("600");
                    ChooseFileInNextDialog(file);
                    manager.CommandSink.ImportInterpreterDataSet();
                    // Importing restores the exported 800 over the later 600.
                    Assert.Equal("800", setpoint.Value);
                    Assert.Empty(host.Environment.Messages.Messages);
                }
                finally
                {
                    session.UserInterfacePlugInService.DisconnectUserInterface(manager.ManagedUserInterface);
                    // Ends the session by id through the interpreter's session service, since this
                    // test never initialised communication.
                    host.Interpreter.SessionService.TerminateSession(session.Id);
                    System.IO.File.Delete(file);
                }
            }
        }
    }
}
