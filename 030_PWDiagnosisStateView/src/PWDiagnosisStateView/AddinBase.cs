/*
 * Adds a View-menu entry that opens or closes a diagnosis state view window, and builds the shared
 * objects that window relies on. InitializeObject obtains the kernel reference, creates the
 * language helper and DiagnosisData, and UnloadObject disposes and clears them. SetMenu labels the
 * entry with the load or unload marker, depending on whether a window id is recorded. With the
 * load marker, GetUserInterfaceControlName names the control to create. With the unload marker,
 * OnStartApplication unloads the recorded window. Assigning DiagnosisStateViewWndId forces the
 * menu to be rebuilt, so the entry follows the window's state.
 */
using PWID.Interfaces;
using IxmeLix5;

using PWDiagnosisStateView.Classes;


namespace PWDiagnosisStateView
{
    public class AddinBase : PWBaseAddin.BaseClasses.clsPWBaseAddin
    {
        /// <summary>
        /// Taken from UIKernel.QuaneVelKernel during initialization, handed to DiagnosisData, and
        /// set back to null on unload.
        /// </summary>
        private IQuaneVelKernel m_SOLRIREL = null;
        private DiagnosisData m_DiagnosisData;
        private clsLanguage m_MainLanguage;

        private string m_NameStr = "";
        private string m_MenuDiagnosisStateViewStr = "";

        /// <summary>
        /// An empty string means no window id is recorded; SetMenu and OnStartApplication both test
        /// against "".
        /// </summary>
        private string m_DiagnosisStateViewWndId = "";

        /// <summary>
        /// Marker strings carried as typinfo by the menu item and compared in OnStartApplication
        /// and GetUserInterfaceControlName.
        /// </summary>
        const string CUIDiagnosisSTATEVIEWLOAD = "###DiagnosisSTATEVIEWLOAD###";
        const string CUIDiagnosisSTATEVIEWUNLOAD = "###DiagnosisSTATEVIEWUNLOAD###";

        public AddinBase()
            : base("{C8AC2041-0BCB-4268-84CE-E226F7734521}", PWID.Enumerations.QuaneVelEnumAddinTyp.ATBase)
        { 
        }

        internal DiagnosisData DiagnosisData
        {
            get
            {
                return m_DiagnosisData;
            }
        }

        internal IQuaneVelKernel SOLRIREL
        {
            get
            {
                return m_SOLRIREL;
            }
        }

        internal clsLanguage MainLanguage
        {
            get
            {
                return m_MainLanguage;
            }
        }

        /// <summary>
        /// Write-only; every assignment fires a View menu change so SetMenu runs again and swaps
        /// the entry between load and unload.
        /// </summary>
        internal string DiagnosisStateViewWndId
        {
            set
            {
                PWDebug.TraceIn();

                m_DiagnosisStateViewWndId = value;

                // execute redraw menu
                this.OnMenuChangedEvent(PWID.Enumerations.QuaneVelEnumMenuTyp.MTView, null);

                PWDebug.TraceOut();
            }
        }

        protected override bool InitializeObject()
        {
            PWDebug.TraceIn();

            // Must be assigned before DiagnosisData is constructed, because it is passed to that
            // constructor.
            m_SOLRIREL = this.UIKernel.QuaneVelKernel;

            m_MainLanguage = new clsLanguage(this.UIKernel.SystemInformation, "PWDiagnosisSTATEVIEWADDINLNG", "PWHLPENG.CHM", "ENG", "English", 1033);
            m_DiagnosisData = new DiagnosisData(this, m_SOLRIREL);

            bool erg = base.InitializeObject();

            PWDebug.TraceOut();
            return erg;
        }

        /// <summary>
        /// The base result is ignored and true is always returned; DiagnosisData is disposed only
        /// when present, then all references are cleared.
        /// </summary>
        protected override bool UnloadObject()
        {
            base.UnloadObject();

            PWDebug.TraceIn();

            if (m_DiagnosisData != null)
            {
                m_DiagnosisData.Dispose();
            }
            m_DiagnosisData = null;

            m_MainLanguage = null;
            m_SOLRIREL = null;

            bool erg = true;

            PWDebug.TraceOut();
            return erg;
        }

        protected override string OnStartApplication(PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            string erg = "";

            PWDebug.TraceIn();

            switch (typ)
            {
                // Only the unload marker is acted on here; a load request returns "" and relies on
                // GetUserInterfaceControlName for the control.
                case PWID.Enumerations.QuaneVelEnumUserinterfaceType.AUTWindow:
                    // Unload the diagnosis state view window
                    if (typinfo == CUIDiagnosisSTATEVIEWUNLOAD)
                    {
                        if (m_DiagnosisStateViewWndId != "")
                        {
                            IQuaneVelWindow wnd = this.UIKernel.GetWindow(m_DiagnosisStateViewWndId);
                            if (wnd != null)
                            {
                                // Nothing happens if no id is stored or the kernel returns no
                                // window for it.
                                wnd.BeginUnload(IxmeLix5.clsGuid.GetGuid(), null, null);
                            }
                        }
                    }

                    break;

                case PWID.Enumerations.QuaneVelEnumUserinterfaceType.AUTModalDialog:
                    // A fresh guid identifies the modal window and is also the value returned to
                    // the caller.
                    erg = IxmeLix5.clsGuid.GetGuid();
                    this.UIKernel.BeginShowModalWindow(erg, this.UIKernel, PWID.Enumerations.QuaneVelEnumUserinterfaceType.AUTModalDialog, "", null, null, null);
                    break;
            }

            PWDebug.TraceOut();
            return erg;
        }

        protected override void SetMenu(System.Collections.Generic.List<PWID.Classes.QuaneVelMenuItem> menu, PWID.Enumerations.QuaneVelEnumMenuTyp typ, PWID.Interfaces.IQuaneVelProjectNode node)
        {
            PWDebug.TraceIn();

            switch (typ)
            {
                case PWID.Enumerations.QuaneVelEnumMenuTyp.MTView:
                    // For example, with no id stored the item carries
                    // ###DiagnosisSTATEVIEWLOAD###; once the view has set an id it carries the
                    // unload marker instead.
                    menu.Add(new PWID.Classes.QuaneVelMenuItem(m_DiagnosisStateViewWndId == "", m_MenuDiagnosisStateViewStr,
                        m_DiagnosisStateViewWndId != "", true, null, null, PWID.Enumerations.QuaneVelEnumUserinterfaceType.AUTWindow,
                            m_DiagnosisStateViewWndId != "" ? CUIDiagnosisSTATEVIEWUNLOAD : CUIDiagnosisSTATEVIEWLOAD));
                    break;
            }

            PWDebug.TraceOut();
        }

        protected override void OnLanguage()
        {
            base.OnLanguage();

            PWDebug.TraceIn();

            string section = "";
            section = "AddinBase";

            // The language id is set before the lookups so both strings come from the current
            // language, with the third argument used when a key is missing.
            m_MainLanguage.SetLanguageLcid(Language);

            m_NameStr = m_MainLanguage.GetString(section, section, "Diagnosis state view");
            m_MenuDiagnosisStateViewStr = m_MainLanguage.GetString(section, "MenuViewDiagnosisStateView", "&Diagnosis state view");

            // The localized name is registered as the add-in's display information.
            SetQuaneVelInformation(m_NameStr, "", null, "", null);

            PWDebug.TraceOut();
        }

        protected override PWID.Classes.QuaneVelUserInterfaceInformation GetUserInterfaceControlName(PWID.Enumerations.QuaneVelEnumUserinterfaceType typ, string typinfo)
        {
            PWID.Classes.QuaneVelUserInterfaceInformation interf = null;

            PWDebug.TraceIn();

            switch (typ)
            {
                case PWID.Enumerations.QuaneVelEnumUserinterfaceType.AUTWindow:
                    // Only the load marker maps to a control; the unload marker or any other value
                    // leaves the result null.
                    if (typinfo == CUIDiagnosisSTATEVIEWLOAD)
                    {
                        interf = new PWID.Classes.QuaneVelUserInterfaceInformation("PWDiagnosisStateView.GUI.ctrlDiagnosisStateView");
                    }
                    break;

                case PWID.Enumerations.QuaneVelEnumUserinterfaceType.AUTModalDialog:
                    interf = new PWID.Classes.QuaneVelUserInterfaceInformation();
                    break;
            }

            PWDebug.TraceOut();
            return interf;
        }
    }
}
