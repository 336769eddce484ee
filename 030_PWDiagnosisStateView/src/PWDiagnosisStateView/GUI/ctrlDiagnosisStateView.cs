/*
 * Hosts the live grid, the history grid and the about page on three tabs, and ties them to the
 * add-in when the window is initialised. On initialisation the add-in comes from SourceObject,
 * each grid gets its view from the add-in's DiagnosisData, the texts are loaded and the add-in
 * records the parent window id. Unloading detaches both grids from their views and clears that id.
 * OnLanguage needs the add-in's language file, so it does nothing before initialisation or after
 * unload.
 */
using System.Reflection;
using System.Windows.Forms;
using PWID.Interfaces;
using PWBaseAddin.BaseControls;

namespace PWDiagnosisStateView.GUI
{
    /// <summary>
    /// The diagnosis state view window: the live list, the history list and the about page.
    /// </summary>
    public class ctrlDiagnosisStateView : ctrlPWBaseAddinControl
    {
        private readonly TabControl m_Tabs = new TabControl();
        private readonly ctrlCurrentStateGrid m_CurrentGrid = new ctrlCurrentStateGrid();
        private readonly ctrlHistroyStateGrid m_HistoryGrid = new ctrlHistroyStateGrid();
        private readonly ctrlAbout m_About = new ctrlAbout();
        private AddinBase m_Addin;

        public ctrlDiagnosisStateView()
        {
            SetQuaneVelDescriptor(GlobalConstants.CCLASSUUID_ctrlDiagnosisStateView, GlobalConstants.CVERSION);
            m_Tabs.Dock = DockStyle.Fill;
            foreach (Control page in new Control[] { m_CurrentGrid, m_HistoryGrid, m_About })
            {
                // These English titles are the defaults; OnLanguage looks them up as Tab0 to Tab2
                // in this same order.
                TabPage tab = new TabPage(page == m_CurrentGrid ? "Current state" : page == m_HistoryGrid ? "History" : "About");
                page.Dock = DockStyle.Fill;
                tab.Controls.Add(page);
                m_Tabs.TabPages.Add(tab);
            }
            Controls.Add(m_Tabs);
            Size = new System.Drawing.Size(760, 420);
        }

        public ctrlCurrentStateGrid CurrentGrid
        {
            get { return m_CurrentGrid; }
        }

        public ctrlHistroyStateGrid HistoryGrid
        {
            get { return m_HistoryGrid; }
        }

        protected override bool OnControlInitialise()
        {
            // SourceObject must be an AddinBase, or the cast throws.
            m_Addin = (AddinBase)SourceObject;
            m_CurrentGrid.SetView(m_Addin, m_Addin.DiagnosisData.CurrentView);
            m_HistoryGrid.SetView(m_Addin, m_Addin.DiagnosisData.HistoryView);
            m_About.SetAddin(m_Addin);
            // Runs only after m_Addin is set, because OnLanguage returns early without it.
            OnLanguage();
            // Tells the add-in which window currently shows the view.
            m_Addin.DiagnosisStateViewWndId = ControlParent.Id;
            return true;
        }

        protected override bool OnControlUnload()
        {
            // Unsubscribes both grids, so the views stop raising updates into a control being
            // unloaded.
            m_CurrentGrid.SetView(null, null);
            m_HistoryGrid.SetView(null, null);
            if (m_Addin != null)
            {
                // An empty id records that no view window is open.
                m_Addin.DiagnosisStateViewWndId = "";
            }
            m_Addin = null;
            return true;
        }

        protected override void OnLanguage()
        {
            if (m_Addin == null)
                return;
            string section = GetType().Name;
            // The type name serves as both the section and the key of the caption.
            Caption = m_Addin.MainLanguage.GetString(section, section, "Diagnosis state view");
            for (int i = 0; i < m_Tabs.TabPages.Count; i++)
            {
                m_Tabs.TabPages[i].Text = m_Addin.MainLanguage.GetString(section, "Tab" + i, m_Tabs.TabPages[i].Text);
            }
            m_CurrentGrid.SetLanguage(m_Addin.MainLanguage);
            m_HistoryGrid.SetLanguage(m_Addin.MainLanguage);
        }
    }

    /// <summary>
    /// About page: the add-in's name, version and copyright.
    /// </summary>
    public class ctrlAbout : UserControl
    {
        private readonly Label m_Text = new Label();

        public ctrlAbout()
        {
            m_Text.Dock = DockStyle.Fill;
            m_Text.Padding = new Padding(12);
            Controls.Add(m_Text);
        }

        internal void SetAddin(AddinBase addin)
        {
            m_Text.Text = ((IQuaneVelInfomation)addin).Name + "\n" + QuaneVel.PWVersion.CPRODUCT + "\nVersion " +
                Assembly.GetAssembly(addin.GetType()).GetName().Version + "\n" + QuaneVel.PWVersion.CCOPYRIGHT;
        }
    }
}
