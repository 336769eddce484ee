// Stand-in for the native IODD DTM (an FDT 1.2 COM DTM built on a DTM toolkit) and the frame that
// loads it: it starts the interpreter (008) on an IODD file, opens a session on the IO-Link device
// stand-in, offers the items and user interface services the DTM's controls ask for, and opens the
// standard user interface (007) for a DTM function in a window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.DDInterpreter.StandardUserInterfaces.FDTAdapter;
using Interop.dtmMANAGERSatellite_01;
using IoddDtmDevice;
using Jigfdt.Fdt100;

namespace IoddDtm
{
    /// <summary>
    /// The DTM of one IO-Link device: an interpreter with its catalogue, one session on the device
    /// described by the IODD file, and the user interface controls opened on it.
    /// </summary>
    public class IoddDtmStandIn : IDtm, IDTMBaseServices, IDisposable
    {
        internal const uint English = 1033;
        private readonly Dictionary<string, Form> _windows = new Dictionary<string, Form>();
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        private readonly WindowMessageService _messages = new WindowMessageService();
        private string _lockHolder;
        private int _invokeCount;

        /// <summary>Starts the interpreter on the IODD file's folder and opens a session on a device it describes.</summary>
        public IoddDtmStandIn(string ioddFilePath)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string ioddFolder = Path.GetDirectoryName(Path.GetFullPath(ioddFilePath));
            string ddFileName = Path.GetFileName(ioddFilePath);
            // The frame shows the DTM's messages and questions to its user.
            Environment = new HostEnvironment(Path.Combine(baseDir, "Config"), _messages);
            // The frame lets the DTM open its own dialogs (file dialogs of load, import and export).
            Environment.Messages.CanOpenPrivateDialog = true;
            Interpreter = new Interpreter();
            Interpreter.Init(ioddFolder, Path.Combine(baseDir, "Schema"), English, Environment, InterpreterScenario.Fdt);

            IDeviceEntry entry = Interpreter.DeviceCatalogueService.CreateCatalogueWithDefaults().Devices
                .FirstOrDefault(d => string.Equals(d.DDFileName, ddFileName, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
            {
                Interpreter.Terminate();
                throw new ArgumentException("The catalogue of " + ioddFolder + " holds no device description " + ddFileName, "ioddFilePath");
            }
            DDFileName = entry.DDFileName;
            Device = new IoLinkDevice(entry.VendorId, entry.DeviceId);
            Persistence = new PersistenceService();
            var environment = new SessionEnvironment(Device, Persistence);
            Guid id = Interpreter.SessionService.CreateSession(environment, new SessionCreateContext(entry.DDFileName, UserRole.Maintenance, English));
            Session = Interpreter.SessionService.GetSessionById(id);
            Session.InitializeCommunication();

            // A fresh device holds the default values of its description: write them once.
            var callback = new CommunicationTaskCallback();
            Session.CommunicationTaskService.DownloadRequest("factory defaults", callback);
            callback.Wait(TimeSpan.FromSeconds(20));
        }

        public Interpreter Interpreter { get; private set; }

        public HostEnvironment Environment { get; private set; }

        public IoLinkDevice Device { get; private set; }

        /// <summary>Where the session's data set is saved and loaded from.</summary>
        public PersistenceService Persistence { get; private set; }

        public ISession Session { get; private set; }

        public string DDFileName { get; private set; }

        /// <summary>The FDT 1.2 function-call XML of a DTM function id.</summary>
        public static string FunctionCall(string functionId)
        {
            return "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:func=\"x-schema:DTMFunctionsSchema.xml\">" +
                   "<FDTFunctionCall func:functionId=\"" + System.Security.SecurityElement.Escape(functionId) + "\"/></FDT>";
        }

        /// <summary>
        /// Opens the DTM's user interface for the function call in a window, as a frame does; null
        /// when the control refuses the call.
        /// </summary>
        public Form OpenUserInterface(string functionCall)
        {
            string invokeId = "invoke" + (++_invokeCount);
            var control = new DTMMainOperationControl { Dock = DockStyle.Fill };
            var window = new Form { Text = "IODD DTM - " + DDFileName, Size = new System.Drawing.Size(1000, 700) };
            window.Controls.Add(control);
            _windows[invokeId] = window;
            _messages.Owner = window;
            if (!control.Init(invokeId, functionCall, this))
            {
                _windows.Remove(invokeId);
                window.Dispose();
                return null;
            }
            window.FormClosed += (s, e) =>
            {
                control.PrepareToRelease();
                _windows.Remove(invokeId);
            };
            return window;
        }

        #region IDTMBaseServices

        /// <summary>The session's user interface plug-in service, or an item set before.</summary>
        public object GetItem(string name)
        {
            if (name == "UserInterfacePlugInService")
            {
                return Session.UserInterfacePlugInService;
            }
            object value;
            return _items.TryGetValue(name, out value) ? value : null;
        }

        public void SetItem(string name, object value)
        {
            _items[name] = value;
        }

        /// <summary>Grants the data-set lock when it is asked for and no other control holds it.</summary>
        public bool RegisterActiveXControl(string progId, string invokeId, object control, bool lockDataSet)
        {
            if (!lockDataSet || (_lockHolder != null && _lockHolder != invokeId))
            {
                return false;
            }
            _lockHolder = invokeId;
            return true;
        }

        public void UnregisterActiveXControl(string invokeId, bool dataSetLocked)
        {
            if (dataSetLocked && _lockHolder == invokeId)
            {
                _lockHolder = null;
            }
        }

        /// <summary>Closes the window of the control.</summary>
        public void CloseRequest(string invokeId)
        {
            Form window;
            if (_windows.TryGetValue(invokeId, out window))
            {
                window.BeginInvoke(new MethodInvoker(window.Close));
            }
        }

        #endregion

        /// <summary>Ends the communication and the session, then the interpreter.</summary>
        public void Dispose()
        {
            foreach (Form window in _windows.Values.ToList())
            {
                window.Close();
            }
            if (Session != null)
            {
                // A running communication task refuses the end; the DTM waits for it as its frame would.
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        Session.PrepareToTerminateCommunicationRequest();
                        break;
                    }
                    catch (SessionException) when (attempt < 100)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                }
                Device.WaitUntilPreparedToTerminate(TimeSpan.FromSeconds(20));
                Session.TerminateCommunication();
                Interpreter.SessionService.TerminateSession(Session.Id);
                Session = null;
                Interpreter.Terminate();
            }
        }
    }
}
