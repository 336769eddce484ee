/*
 * Addin that puts a "Manage Package(s)" entry into the FDI device catalogue menu and opens the
 * package list window for it. It also runs an external command line tool to list, add and remove
 * FDI packages. Each tool call goes through ProcessHelper: PrepareProcess builds the process,
 * StartProcessAndWaitForExit runs it and waits for it to exit, and the tool's standard output is
 * then parsed with Newtonsoft.Json into the matching result type. A null result means the tool did
 * not start or printed nothing. After changes, TriggerCatalogUpdate runs a catalogue scan on
 * dtmRootPath.
 */
using PWBaseAddin.BaseClasses;
using PWID.Classes;
using PWID.EventArgs;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix.Language.Classes;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using iDTMProductEditor.QuanevelPlugin;
using ZenbeFen.iDtm.JsonTypes;
using Newtonsoft.Json;
using PWID;
using QuaneVel;

namespace PWFDIAddin
{
    public class clsPWFDIAddin : clsPWBaseAddin
    {
        private Language m_Language;

        internal string IdtmFdiDataPath
        {
            get
            {
                return Path.Combine(ProgramDataPath, "iDTM-Products", "ZenbeFen", "iDTM-FDI QuaneVel");
            }
        }

        internal string IdtmToolLocation
        {
            get
            {
                // A full path, so that the tool also starts where the common program files
                // folder is empty (as under mono) and the path is relative to the current folder.
                return Path.GetFullPath(Path.Combine(commonApplicationData, "FDT", "DTMs", "ZenbeFen", "iDTM-FDI QuaneVel", "idtm.exe"));
            }
        }

        private string m_FDIAddinStr = "QuaneVel FDI Addin";
        private string m_ManageMenuStr = "Manage Package(s)";


        /// <summary>
        /// Holds the common application data folder, which IdtmFdiDataPath is built under.
        /// </summary>
        private string ProgramDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
        /// <summary>
        /// Despite its name, this field holds the x86 common program files folder, and the tool
        /// path is built under it.
        /// </summary>
        private string commonApplicationData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFilesX86);

        internal string IdtmToolArgumentsAdd = "-add";
        internal string IdtmToolArgumentsRemove = "-remove";
        internal string IdtmToolArgumentsList = "-list";

        /// <summary>
        /// Relative root handed to the catalogue scan in TriggerCatalogUpdate.
        /// </summary>
        string dtmRootPath = @"ZenbeFen\iDTM-FDI QuaneVel";
        #region construktor

        public clsPWFDIAddin() : base("{D34C5CB5-68DE-4119-92A2-9D7E672E21D6}")
        {
            // Description der PW Version für die der Addin erstellt wurde.
            base.SetQuaneVelDescriptor(PWVersion.CVERSION);

            // Setzen der technischen Beschreibung des Addins.
            base.SetQuaneVelInformation("FDI Addin", m_FDIAddinStr, null, "Sample Automation Association", null);
        }

        #endregion construktor

        #region privater code

        protected override bool InitializeObject()
        {
            bool result = true;

            // Initialisieren der Sprachschnittstelle.
            m_Language = new Language(base.UIKernel.QuaneVelKernel.UserInterface.SystemInformation.Path, "PWFDIADDINLNG", "ENG", "English", 1033);

            return result;
        }

        protected override void SetMenu(List<QuaneVelMenuItem> menu, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node)
        {
            switch (typ)
            {
                case QuaneVelEnumMenuTyp.FDIDeviceCatalogue:
                    // The entry is offered only when the tool executable exists, so without the
                    // tool this menu cannot open the window.
                    if (File.Exists(IdtmToolLocation))
                    {
                        menu.Add(new QuaneVelMenuItem(true,m_ManageMenuStr,false, true, null, null, QuaneVelEnumUserinterfaceType.WPF,m_ManageMenuStr));
                    }
                    break;

                default:
                    base.SetMenu(menu, typ, node);
                    break;
            }
        }

        protected override QuaneVelUserInterfaceInformation GetUserInterfaceControlName(QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            QuaneVelUserInterfaceInformation result = null;

            switch (typ)
            {
                case QuaneVelEnumUserinterfaceType.WPF:
                    // GetUserInterfaceControlName answers only for a typinfo equal to the menu
                    // text; with WPF unsupported or any other typinfo it returns null.
                    if (WPFControlUISupported && typinfo == m_ManageMenuStr)
                        result = new QuaneVelUserInterfaceInformation("PWFDIAddin.ctrlUIWPFPackageList", QuaneVelEnumWindowDisplayTyp.Modal);
                    break;

                case QuaneVelEnumUserinterfaceType.Undefined:
                    // An empty information object is returned for the undefined type.
                    result = new QuaneVelUserInterfaceInformation();
                    break;

                default:
                    result = base.GetUserInterfaceControlName(typ, typinfo);
                    break;
            }

            return result;
        }

        protected override string OnStartApplication(QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            string result = "";

            PWDebug.TraceIn();

            if (typ == QuaneVelEnumUserinterfaceType.Undefined)
            {
                // A fresh GUID keys the modal window and is returned to the caller.
                result = IxmeLix5.clsGuid.GetGuid(false);
                base.UIKernel.BeginShowModalWindow(result, this.UIKernel, QuaneVelEnumUserinterfaceType.Undefined, "", null, null, null);
            }

            PWDebug.TraceOut(null);

            return result;
        }

        internal void TriggerErrorMessage(string errorMessage)
        {
            base.UIKernel.QuaneVelKernel.ErrorHandler.BeginAdd(IxmeLix5.clsGuid.GetGuid(false), this, errorMessage, null, null);
        }

        #endregion privater code

        #region internal code

        internal JsonResultAdd FdiPackage_Add(string Packagepath)
        {
            // The path is quoted so that spaces stay in one argument, e.g. -add "a b.fdix".
            string arguments = IdtmToolArgumentsAdd + " \"" + Packagepath + "\"";

            Process fddmlToolProcess = iDTMProductEditor.QuanevelPlugin.ProcessHelper.PrepareProcess(IdtmToolLocation, arguments);

            return ExecuteAdd(fddmlToolProcess);
            
        }

        internal JsonResultRemove FdiPackage_Remove(string PackageIdentifierList)
        {
            // The GUIDs are not quoted, so each space-separated GUID reaches the tool as its own
            // argument.
            string arguments = IdtmToolArgumentsRemove + " " + PackageIdentifierList;

            Process fddmlToolProcess = iDTMProductEditor.QuanevelPlugin.ProcessHelper.PrepareProcess(IdtmToolLocation, arguments);

            return ExecuteRemove(fddmlToolProcess);
        }

        internal JsonResultList ExecuteList()
        {
            string arguments = IdtmToolArgumentsList;

            Process fddmlToolProcess = iDTMProductEditor.QuanevelPlugin.ProcessHelper.PrepareProcess(IdtmToolLocation, arguments);

            JsonResultList jsonResult = null;
            Type jsonType = typeof(JsonResultList);
            // The helper gets the type as well, so it already parses the output into output.Json;
            // the text is parsed again below.
            ProcessOutput output = iDTMProductEditor.QuanevelPlugin.ProcessHelper.StartProcessAndWaitForExit(fddmlToolProcess, jsonType);

            // IsStartSucceeded is true only when a type was given and the tool printed something,
            // so an empty output leaves the result null.
            if (output.IsStartSucceeded)
            {
                jsonResult = JsonConvert.DeserializeObject(output.Output, jsonType) as JsonResultList;
            }
            
            return jsonResult;
        }

        internal JsonResultAdd ExecuteAdd(Process process)
        {
            Type jsonType = typeof(JsonResultAdd);
            JsonResultAdd jsonResult = null;
            ProcessOutput output = iDTMProductEditor.QuanevelPlugin.ProcessHelper.StartProcessAndWaitForExit(process, jsonType);

            // A failed start or empty output returns null, which the callers treat as "skip".
            if (!output.IsStartSucceeded)
            {
                return jsonResult;
            }

            jsonResult = JsonConvert.DeserializeObject(output.Output, jsonType) as JsonResultAdd;
            return jsonResult;

        }

        internal JsonResultRemove ExecuteRemove(Process process)
        {
            Type jsonType = typeof(JsonResultRemove);
            JsonResultRemove jsonResult = null;
            ProcessOutput output = iDTMProductEditor.QuanevelPlugin.ProcessHelper.StartProcessAndWaitForExit(process, jsonType);

            if (!output.IsStartSucceeded)
            {
                return jsonResult;
            }

            jsonResult = JsonConvert.DeserializeObject(output.Output, jsonType) as JsonResultRemove;
            return jsonResult;
        }

        internal void TriggerCatalogUpdate()
        {   
            // If the kernel action does not implement IQuaneVelAction2, the method returns without
            // a scan.
            IQuaneVelAction2 action2 = this.UIKernel.QuaneVelKernel.Action as IQuaneVelAction2;
            if (action2 == null)
                return;

            // End is called straight after Begin with no cancellation token, so the scan is
            // finished here rather than left running.
            var res = action2.BeginScanDeviceCatalogue(IxmeLix5.clsGuid.GetGuid(false), CancellationToken.None, dtmRootPath, null, null);

            action2.EndScanDeviceCatalogue(res);
        }

        internal Language LanguageWpf
        {
            get
            {
                return m_Language;
            }
        }

        #endregion internal code
    }
}
