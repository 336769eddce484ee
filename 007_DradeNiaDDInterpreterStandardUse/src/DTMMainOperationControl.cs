/*
 * A COM-visible WinForms control that a host hands an FDT function-call XML and a DTM: Init checks
 * the call, registers with the DTM's base services (possibly getting a data-set lock) and embeds a
 * MainOperationControl that fills it. The call's functionId picks the user-interface function and
 * scope; only "55" maps to role details on channel scope with a lock request, and every other id
 * uses the generic device defaults. PrepareToRelease removes the inner control on the UI thread
 * and unregisters, while CloseRequest forwards a close. Both depend on _dtm and _invokeId, which
 * only Init sets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;

using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using Interop.dtmMANAGERSatellite_01;


namespace DradeNia.DDInterpreter.StandardUserInterfaces.FDTAdapter
{
    /// <summary>
    /// Holds the COM identity used by the class attributes and by the registration call in Init.
    /// </summary>
    internal class Constants
    {
        public const string MainOperationControlClsid = "4B5D1E61-9CDB-47ea-8B58-AC698A453E4B";
        public const string MainOperationControlProgId = "DradeNia.DDInterpreter.StandardUserInterfaces.FDTAdapter.DTMMainOperationControl";
        private Constants()
        {
        }
    }


    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this control only through the interfaces it
    /// implements.
    /// </summary>
    [ComVisible(true),
    Guid(Constants.MainOperationControlClsid),
    ProgId(Constants.MainOperationControlProgId),
    ClassInterface(ClassInterfaceType.None)]
    public class DTMMainOperationControl : UserControl, IDtmActiveXControl, IMainOperationHostWindow
    {
        /// <summary>
        /// Result of RegisterActiveXControl, true when the host granted the data-set lock; handed
        /// back to UnregisterActiveXControl.
        /// </summary>
        private bool _dataSetLocked;
        private IDtm _dtm;
        private string _functionCall;
        private MainOperationControl _innerCtrl;
        private string _invokeId;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public DTMMainOperationControl()
        {
            InitializeComponent();
        }


        #region IDtmActiveXControl

        /// <summary>
        /// Returns false without storing anything for a null dtm, an empty call or a call lacking
        /// the call-schema namespace; a later exception also yields false and is logged only if the
        /// plug-in service was already obtained.
        /// </summary>
        public bool Init(string invokeId, string functionCall, IDtm dtm)
        {
            if (dtm == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(functionCall))
            {
                return false;
            }

            // Ordinal substring test used as a cheap filter before parsing; ConvertFunctionId
            // queries elements in this namespace.
            if (functionCall.IndexOf("x-schema:DTMFunctionCallSchema.xml", StringComparison.Ordinal) == -1)
            {
                return false;
            }


            bool success = false;

            _invokeId = invokeId;
            _functionCall = functionCall;
            _dtm = dtm;
            if (_dtm != null)
            {
                IUserInterfacePlugInService plugInService = null;

                try
                {
                    IDTMBaseServices dtmBaseServices = _dtm as IDTMBaseServices;
                    if (dtmBaseServices != null)
                    {
                        plugInService = dtmBaseServices.GetItem("UserInterfacePlugInService") as IUserInterfacePlugInService;

                        UserInterfaceFunction currentFunction;
                        UserInterfaceScope scope;
                        bool lockDataSetRequired;
                        // Runs before registration because lockDataSetRequired decides whether a
                        // lock is requested.
                        ConvertFunctionId(_functionCall, out currentFunction, out scope, out lockDataSetRequired);

                        _dataSetLocked = dtmBaseServices.RegisterActiveXControl(Constants.MainOperationControlProgId, _invokeId, this, lockDataSetRequired);
                        // Example: for role details a lock is requested; if the host returns
                        // false, forceSafeMode is true. For other functions no lock is requested,
                        // so forceSafeMode stays false.
                        bool forceSafeMode = (lockDataSetRequired && !_dataSetLocked);

                        InitializeAndAddInnerControl(plugInService, currentFunction, scope, forceSafeMode);

                        // Sent after registration and after the inner control has been added.
                        dtmBaseServices.SetItem("TriggerFunctionChanged", null);

                        success = true;
                    }
                }
                catch (Exception ex)
                {
                    // If GetItem failed or returned no service, the exception is dropped without
                    // logging.
                    if (plugInService != null)
                    {
                        plugInService.UserInterfaceEnvironment.InterpreterInfrastructure.LoggingService.LogException(ex, GetType().FullName);
                    }
                }
            }

            return success;
        }

        public bool PrepareToRelease()
        {
            bool success = false;
            if (_dtm != null)
            {
                IUserInterfacePlugInService plugInService = null;
                try
                {
                    IDTMBaseServices dtmBaseServices = _dtm as IDTMBaseServices;
                    if (dtmBaseServices != null)
                    {
                        plugInService = dtmBaseServices.GetItem("UserInterfacePlugInService") as IUserInterfacePlugInService;

                        // Tells the host whether this registration held a data-set lock.
                        bool datasetLockedFlag = _dataSetLocked;

                        // A COM caller may be on another thread; control changes must run on the
                        // UI thread, and Invoke blocks until teardown finishes.
                        if (InvokeRequired)
                        {
                            Invoke(new MethodInvoker(TerminateAndRemoveInnerControl));
                        }
                        else
                        {
                            TerminateAndRemoveInnerControl();
                        }

                        dtmBaseServices.UnregisterActiveXControl(_invokeId, datasetLockedFlag);
                    }

                    // Cleared even when the cast fails, so later calls to PrepareToRelease return
                    // false and CloseRequest does nothing.
                    _dtm = null;

                    success = true;
                }
                catch (Exception ex)
                {
                    if (plugInService != null)
                    {
                        plugInService.UserInterfaceEnvironment.InterpreterInfrastructure.LoggingService.LogException(ex, GetType().FullName);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Does nothing before Init or after PrepareToRelease, since _dtm is then null.
        /// </summary>
        public void CloseRequest()
        {
            IDTMBaseServices dtmBaseServices = _dtm as IDTMBaseServices;
            if (dtmBaseServices != null)
            {
                dtmBaseServices.CloseRequest(_invokeId);
            }
        }

        #endregion


        /// <summary>
        /// Starts from the generic device defaults; malformed XML or a missing FDTFunctionCall node
        /// or functionId attribute throws, which Init catches and turns into false.
        /// </summary>
        private void ConvertFunctionId(string functionCall, out UserInterfaceFunction function, out UserInterfaceScope scope, out bool lockDataSetRequired)
        {
            function = UserInterfaceFunction.OpenInGenericUserInterfaceMode;
            scope = UserInterfaceScope.Device;
            lockDataSetRequired = false;

            XmlDocument doc = new XmlDocument();
            // No resolver, so external resources referenced by the XML are not fetched during
            // loading.
            doc.XmlResolver = null;
            XmlNamespaceManager nameSpaceMgr = new XmlNamespaceManager(doc.NameTable);
            nameSpaceMgr.AddNamespace("ns", "x-schema:DTMFunctionCallSchema.xml");
            nameSpaceMgr.AddNamespace("func", "x-schema:DTMFunctionsSchema.xml");
            doc.LoadXml(functionCall);

            XmlNode node = doc.SelectSingleNode("/ns:FDT/ns:FDTFunctionCall", nameSpaceMgr);
            // functionId is an attribute in the functions-schema namespace on the FDTFunctionCall
            // element.
            string functionId = node.SelectSingleNode("@func:functionId", nameSpaceMgr).Value;

            if (functionId == "55")  // Identification->RoleDetails
            {
                function = UserInterfaceFunction.OpenRoleDetails;
                scope = UserInterfaceScope.Channel;
                lockDataSetRequired = true;
            }
        }

        private void InitializeAndAddInnerControl(IUserInterfacePlugInService plugInService, UserInterfaceFunction function, UserInterfaceScope scope, bool forceSafeMode)
        {
            // Create and initialize inner custom control
            _innerCtrl = new MainOperationControl();
            _innerCtrl.Dock = DockStyle.Fill;
            // Copies the outer size so the inner control starts at the right dimensions before
            // docking lays it out.
            _innerCtrl.Size = Size;
            _innerCtrl.Init(plugInService, this, _invokeId, function, scope, forceSafeMode);

            // Add it to the controls
            Controls.Add(_innerCtrl);
        }

        private void TerminateAndRemoveInnerControl()
        {
            // Detaches the inner control before terminating it; safe to call when no inner control
            // exists.
            Controls.Clear();
            if (_innerCtrl != null)
            {
                _innerCtrl.Terminate();
                _innerCtrl.Dispose();
                _innerCtrl = null;
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only set by designer code, so it is usually null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DTMMainOperationControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "DTMMainOperationControl";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
