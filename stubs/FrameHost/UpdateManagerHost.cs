// Part of the frame application stand-in: the kernel's update manager. As the frame kernel does,
// it creates SOLRIREL.UpdateManager.clsPWUpdateManager with the kernel, and it shows the updates
// in a plain window whose buttons call the manager (refresh, download or resume, pause, discard,
// install).
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PWID.Interfaces;

namespace FrameHost
{
    /// <summary>
    /// Loads the class SOLRIREL.UpdateManager.clsPWUpdateManager by name from the given assembly,
    /// creates it with the host's kernel, and adds an Updates menu whose entry opens a window
    /// listing the manager's updates. Each button there passes a Begin call's result straight to
    /// the matching End call and then refills the list. The list also refills whenever the manager
    /// raises its change events.
    /// </summary>
    public static class UpdateManagerHost
    {
        /// <summary>Creates the update manager of the given assembly for the host's kernel.</summary>
        public static IQuaneVelUpdateManager Create(Host host, string dll)
        {
            Type type = Assembly.LoadFrom(System.IO.Path.GetFullPath(dll)).GetType("SOLRIREL.UpdateManager.clsPWUpdateManager", true);
            return (IQuaneVelUpdateManager)Activator.CreateInstance(type, host.Kernel);
        }

        public static void Open(Host host, MainWindow main, string dll)
        {
            IQuaneVelUpdateManager manager = Create(host, dll);
            var menu = new ToolStripMenuItem("Updates");
            menu.DropDownItems.Add(new ToolStripMenuItem("Update manager", null, (s, e) => new UpdateWindow(manager).Show(main)));
            main.MainMenuStrip.Items.Add(menu);
        }
    }

    /// <summary>The list of offered updates with the manager's commands.</summary>
    public class UpdateWindow : Form
    {
        private readonly IQuaneVelUpdateManager m_Manager;
        private readonly ListView m_List = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly Label m_Status = new Label { Dock = DockStyle.Bottom, Height = 20 };
        /// <summary>The last click's error; the status line shows it until the next click.</summary>
        private string m_Error;

        public UpdateWindow(IQuaneVelUpdateManager manager)
        {
            m_Manager = manager;
            Text = "Update manager";
            Width = 700; Height = 300;
            foreach (string column in new[] { "Update", "Type", "Install state", "Download state", "Progress" })
            {
                m_List.Columns.Add(column, 130);
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            buttons.Controls.Add(Button("Refresh", () => m_Manager.EndRefresh(m_Manager.BeginRefresh(true, null, null))));
            buttons.Controls.Add(Button("Download", () => m_Manager.EndStartResumeDownload(m_Manager.BeginStartResumeDownload(Selected, null, null))));
            buttons.Controls.Add(Button("Pause", () => m_Manager.EndPauseDownload(m_Manager.BeginPauseDownload(Selected, null, null))));
            buttons.Controls.Add(Button("Discard", () => m_Manager.EndDiscardPackageDownload(m_Manager.BeginDiscardPackageDownload(Selected, null, null))));
            buttons.Controls.Add(Button("Install", () => m_Manager.EndInstall(m_Manager.BeginInstall(Selected, null, null))));
            Controls.Add(m_List);
            Controls.Add(buttons);
            Controls.Add(m_Status);

            EventHandler<PWID.EventArgs.QuaneVelEventBaseArgs> changed = (s, e) => { if (IsHandleCreated) BeginInvoke(new Action(Fill)); };
            m_Manager.UpdateInfoChanged += changed;
            m_Manager.StateProgressChanged += changed;
            FormClosed += (s, e) => { m_Manager.UpdateInfoChanged -= changed; m_Manager.StateProgressChanged -= changed; };
            Load += (s, e) => Fill();
        }

        private IQuaneVelUpdateInfo Selected
        {
            // With no row selected, the buttons act on the manager's first update, or on null when
            // it has none.
            get { return m_List.SelectedItems.Count == 0 ? m_Manager.Collection.FirstOrDefault() : (IQuaneVelUpdateInfo)m_List.SelectedItems[0].Tag; }
        }

        private Button Button(string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) =>
            {
                m_Error = null;
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    m_Error = text + ": " + ex.Message;
                }
                Fill();
            };
            return button;
        }

        private void Fill()
        {
            string selected = Selected == null ? null : Selected.TypeId;
            m_List.Items.Clear();
            foreach (IQuaneVelUpdateInfo info in m_Manager.Collection)
            {
                var item = new ListViewItem(new[] { info.Name, info.UpdateInfoType.ToString(), info.InstallState.ToString(), info.DownloadState.ToString(), info.DownloadProgress.ToString("0") + " %" }) { Tag = info };
                m_List.Items.Add(item);
                item.Selected = info.TypeId == selected;
            }
            m_Status.Text = m_Error ?? "Last update: " + (m_Manager.LastUpdate.HasValue ? m_Manager.LastUpdate.Value.ToString() : "never");
        }
    }
}
