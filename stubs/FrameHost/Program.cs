// Stand-in for the frame application: its main window and start.
//   FrameHost.exe --fdt-device-object DIR          (console job of the FDT device object host)
//   FrameHost.exe [--close-after SECONDS] [--update-manager DLL] [--error TEXT] [--diagnosis] [--print]
//                 [ADDIN.dll [CLASSID]] ...
// The main window shows the project tree (copy a node with its menu or Ctrl+C, or drag it) and the
// device catalogue (part 002's device list) and one menu per menu type with the entries the loaded
// add-ins offer, rebuilt when an add-in reports a change; a click opens the add-in's user interface.
// The Help menu opens each add-in's About box. Every add-in's first View menu entry is opened at
// start; then, as asked, an error of the selected node is reported, diagnosis states of the devices
// are reported and the selected node's print window opens (the same as the entries of the Frame
// menu, which also makes or opens a project through part 022's actions and prints the project).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxmeLix.Catalogue.Classes;
using IxmeLix.Catalogue.Controls;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;

namespace FrameHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            int closeafter = 0;
            string updatemanager = null, fdtdir = null;
            var frameactions = new List<string>();
            var dlls = new List<string[]>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--close-after" && i + 1 < args.Length) closeafter = int.Parse(args[++i]);
                else if (args[i] == "--update-manager" && i + 1 < args.Length) updatemanager = args[++i];
                else if (args[i] == "--fdt-device-object" && i + 1 < args.Length) fdtdir = args[++i];
                else if (args[i] == "--error" && i + 1 < args.Length) frameactions.Add("error:" + args[++i]);
                else if (args[i] == "--diagnosis" || args[i] == "--print") frameactions.Add(args[i]);
                else if (i + 1 < args.Length && args[i + 1].StartsWith("{")) { dlls.Add(new[] { args[i], args[i + 1] }); i++; }
                else dlls.Add(new[] { args[i], null });
            }
            var host = new Host(AppDomain.CurrentDomain.BaseDirectory);
            if (fdtdir != null) return FdtDeviceObjectHost.Run(host, fdtdir);
            var main = new MainWindow(host);
            if (updatemanager != null) UpdateManagerHost.Open(host, main, updatemanager);
            foreach (var d in dlls)
            {
                IQuaneVelAddinKernel addin = host.LoadAddin(d[0], d[1]);
                Console.WriteLine("Loaded " + addin.GetType().FullName + " from " + d[0]);
                main.AddMenus(addin);
            }
            if (closeafter > 0)
            {
                var timer = new Timer { Interval = closeafter * 1000 };
                timer.Tick += (s, e) => { timer.Stop(); foreach (var w in host.Windows) w.Close(); main.Close(); };
                timer.Start();
            }
            main.Shown += (s, e) =>
            {
                foreach (var open in main.StartEntries) open();
                foreach (string a in frameactions)
                {
                    if (a.StartsWith("error:")) main.RaiseError(a.Substring(6));
                    else if (a == "--diagnosis") main.ReportDiagnosis();
                    else main.PrintSelectedNode();
                }
            };
            Application.Run(main);
            return 0;
        }
    }

    public class MainWindow : Form
    {
        private readonly Host m_Host;
        private readonly MenuStrip m_Menu = new MenuStrip();
        private readonly TreeView m_Tree = new TreeView { Dock = DockStyle.Left, Width = 220 };
        private readonly ctrlDeviceList m_Catalogue = new ctrlDeviceList { Dock = DockStyle.Fill };
        private readonly ToolStripMenuItem m_Help = new ToolStripMenuItem("Help") { Visible = false };
        private readonly IxmeLix5.clsLanguage m_Language;
        /// <summary>The first loaded add-in built on part 022: the frame runs 022's project actions with it.</summary>
        private clsPWBaseAddin m_ActionAddin;

        public MainWindow(Host host)
        {
            m_Host = host;
            Width = 900; Height = 500;
            Controls.Add(m_Catalogue);
            Controls.Add(m_Tree);
            Controls.Add(m_Menu);
            MainMenuStrip = m_Menu;
            FillTree();
            host.Kernel.Project.Changed += (s, e) => Later(FillTree);
            m_Tree.AfterSelect += (s, e) => host.Kernel.SelectedProjectNode = e.Node.Tag as IQuaneVelProjectNode;
            // a frame copies a project node to its clipboard (menu, Ctrl+C) or lets it be dragged (its id as text)
            m_Tree.ContextMenuStrip = new ContextMenuStrip();
            m_Tree.ContextMenuStrip.Items.Add(new ToolStripMenuItem("Copy", null, (s, e) => CopySelectedNode()) { ShortcutKeys = Keys.Control | Keys.C });
            m_Tree.NodeMouseClick += (s, e) => m_Tree.SelectedNode = e.Node;
            m_Tree.ItemDrag += (s, e) => m_Tree.DoDragDrop(((IQuaneVelProjectNode)((TreeNode)e.Item).Tag).Id, DragDropEffects.Copy | DragDropEffects.Move);
            var frame = new ToolStripMenuItem("Frame");
            frame.DropDownItems.Add(new ToolStripMenuItem("New project", null, (s, e) => RunAction(new clsActionNewProject(m_ActionAddin), "New project")));
            frame.DropDownItems.Add(new ToolStripMenuItem("Open project...", null, (s, e) => OpenProject()));
            frame.DropDownItems.Add(new ToolStripMenuItem("Raise error", null, (s, e) => RaiseError("Device error")));
            frame.DropDownItems.Add(new ToolStripMenuItem("Report diagnosis states", null, (s, e) => ReportDiagnosis()));
            frame.DropDownItems.Add(new ToolStripMenuItem("Print selected node", null, (s, e) => PrintSelectedNode()));
            frame.DropDownItems.Add(new ToolStripMenuItem("Print project", null, (s, e) => Print(m_Host.Kernel.Project)));
            m_Menu.Items.Add(frame);
            m_Menu.Items.Add(m_Help);
            m_Catalogue.SetMode(enumCtrlMode.Catalogue, true);
            m_Catalogue.SetDeviceList(host.Kernel.Catalogue.Collection.Select(c => new clsCatalogueItem(c)).ToList());
            // the frame's own texts (the catalogue list's captions) come from its language files, as the add-ins' do
            m_Language = new IxmeLix5.clsLanguage(host.SystemInformation, "QUANEVELLNG", "PWHLPENG.CHM", "ENG", "English", Host.CLANGUAGE);
            m_Language.SetLanguageLcid(Host.CLANGUAGE);
            m_Catalogue.SetLanguage(new IxmeLix5.clsControlLanguageHelper(m_Language, m_Catalogue, null));
        }

        /// <summary>Runs m on the window's thread once the current message is done (at once before the window has a handle).</summary>
        private void Later(MethodInvoker m)
        {
            if (IsHandleCreated) BeginInvoke(m); else m();
        }

        /// <summary>Shows the project's nodes (again, after a change) with the selected one selected, and its name in the title.</summary>
        private void FillTree()
        {
            m_Tree.BeginUpdate();
            m_Tree.Nodes.Clear();
            var nodes = new Dictionary<string, TreeNode>();
            foreach (IQuaneVelProjectNode n in m_Host.Kernel.Project.Collection)
            {
                var tn = new TreeNode(n.Caption) { Tag = n };
                nodes[n.Id] = tn;
                if (n.Parents.Count > 0 && nodes.ContainsKey(n.Parents[0].Id)) nodes[n.Parents[0].Id].Nodes.Add(tn); else m_Tree.Nodes.Add(tn);
            }
            m_Tree.ExpandAll();
            m_Tree.EndUpdate();
            IQuaneVelProjectNode selected = m_Host.Kernel.SelectedProjectNode;
            if (selected != null && nodes.ContainsKey(selected.Id)) m_Tree.SelectedNode = nodes[selected.Id];
            string name = m_Host.Kernel.Action.ProjectName;
            Text = "Frame host - " + (name == "" ? "new project" : System.IO.Path.GetFileName(name));
        }

        private void CopySelectedNode()
        {
            IQuaneVelProjectNode node = m_Host.Kernel.SelectedProjectNode;
            if (node == null) return;
            m_Host.Kernel.Action.ClipboardAddProjectNode(IxmeLix5.clsGuid.GetGuid(), node);
            Console.WriteLine("Copied " + node.Caption + " to the clipboard");
        }

        private void OpenProject()
        {
            using (var dialog = new OpenFileDialog { Title = "Open project" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) RunAction(new clsActionLoadProject(m_ActionAddin, dialog.FileName), "Open project");
            }
        }

        /// <summary>Runs a part 022 action and reports how it ended (an error also in a message box).</summary>
        private void RunAction(clsBaseAction action, string what)
        {
            action.StateChanged += (s, state) =>
            {
                if (state == enumActionState.ACTIVE) return;
                Console.WriteLine(what + ": " + state + (action.Exception == null ? "" : " " + action.Exception.Message));
                if (action.Exception != null) m_Host.ShowMessage(action.Exception.Message, what, QuaneVelEnumMessageTypes.ICONHAND);
            };
            if (!action.StartAction()) m_Host.ShowMessage(action.Exception == null ? "No add-in built on part 022 is loaded." : action.Exception.Message, what, QuaneVelEnumMessageTypes.ICONHAND);
        }

        /// <summary>The kernel's error handler gets an error of the selected project node.</summary>
        public void RaiseError(string text)
        {
            m_Host.Kernel.ErrorHandler.BeginAdd(IxmeLix5.clsGuid.GetGuid(), m_Host.Kernel.SelectedProjectNode, text, null, null);
            Console.WriteLine("Error raised: " + text);
        }

        private int m_DiagnosisRound;

        /// <summary>Reports a new diagnosis state for every device (the states change each round).</summary>
        public void ReportDiagnosis()
        {
            var states = new[] { QuaneVelEnumProjectNodeDiagnosisState.Passive, QuaneVelEnumProjectNodeDiagnosisState.MaintenanceRequired, QuaneVelEnumProjectNodeDiagnosisState.Failure, QuaneVelEnumProjectNodeDiagnosisState.CheckFunction };
            int i = m_DiagnosisRound++;
            foreach (IQuaneVelProjectNode node in m_Host.Kernel.Project.Collection.Where(n => n.CatalogueObject != null))
            {
                var state = states[i++ % states.Length];
                m_Host.Kernel.Diagnosis.Report(node, state);
                Console.WriteLine("Diagnosis " + node.Caption + ": " + state);
            }
        }

        /// <summary>Opens the print window (part 023) for the selected project node, as the frame does.</summary>
        public void PrintSelectedNode()
        {
            Print(m_Host.Kernel.SelectedProjectNode);
        }

        /// <summary>Opens the print window (part 023) for a project node, or for the whole project when source is the project.</summary>
        private void Print(IQuaneVelDescriptor source)
        {
            QuaneVel.Print.clsShared.QuaneVelSystemInformation = m_Host.SystemInformation;
            QuaneVel.Print.clsShared.MainLanguage = m_Language;
            QuaneVel.Print.clsShared.SOLRIREL = m_Host.Kernel;
            HostWindow w = m_Host.ShowControl(new QuaneVel.Print.ctrlPWPrint(source, QuaneVelEnumUserinterfaceType.AUTWindow, ""), source, QuaneVelEnumUserinterfaceType.AUTWindow, "");
            string what = source is IQuaneVelProjectNode ? ((IQuaneVelProjectNode)source).Caption : "project";
            Console.WriteLine("Print " + what + ": " + (w == null ? "not opened" : "opened window '" + w.Text + "'"));
        }

        /// <summary>What to open once the window shows: the first View entry of each add-in.</summary>
        public List<System.Action> StartEntries { get; } = new List<Action>();

        public void AddMenus(IQuaneVelAddinKernel addin)
        {
            if (m_ActionAddin == null) m_ActionAddin = addin as clsPWBaseAddin;
            var entries = new Dictionary<QuaneVelEnumMenuTyp, List<ToolStripItem>>();
            foreach (QuaneVelEnumMenuTyp typ in Enum.GetValues(typeof(QuaneVelEnumMenuTyp)))
            {
                entries[typ] = new List<ToolStripItem>();
                System.Action open = AddMenu(addin, typ, entries[typ], -1);
                if (open != null && typ == QuaneVelEnumMenuTyp.MTView) StartEntries.Add(open);
            }
            // an add-in's report of a changed menu (a window opened or closed) rebuilds its entries of that menu
            addin.MenuChangedEvent += (s, e) => Later(() =>
            {
                List<ToolStripItem> old = entries[e.MenuTyp];
                int at = old.Count == 0 || old[0].Owner == null ? -1 : old[0].Owner.Items.IndexOf(old[0]);
                foreach (ToolStripItem item in old) item.Owner?.Items.Remove(item);
                old.Clear();
                AddMenu(addin, e.MenuTyp, old, at);
            });
            var info = addin as IQuaneVelInfomation;
            string name = info != null && !string.IsNullOrEmpty(info.Name) ? info.Name : addin.GetType().FullName;
            m_Help.DropDownItems.Add(new ToolStripMenuItem("About " + name, null, (s, e) => m_Host.OpenUserInterface(addin, QuaneVelEnumUserinterfaceType.ADDINABOUT, "")));
            m_Help.Visible = true;
        }

        /// <summary>Adds the add-in's entries of that menu (kept in added; at index at, or at the end when -1); the result opens the first enabled one.</summary>
        private System.Action AddMenu(IQuaneVelAddinKernel addin, QuaneVelEnumMenuTyp typ, List<ToolStripItem> added, int at)
        {
            System.Action first = null;
            var items = m_Host.GetMenu(addin, typ, m_Host.Kernel.SelectedProjectNode);
            if (items.Count == 0) return null;
            var top = m_Menu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(m => m.Text == typ.ToString());
            if (top == null) m_Menu.Items.Insert(m_Menu.Items.IndexOf(m_Help), top = new ToolStripMenuItem(typ.ToString()));
            foreach (QuaneVelMenuItem item in items.Where(i => i.Visible))
            {
                System.Action open = () =>
                {
                    HostWindow w = m_Host.OpenUserInterface(addin, item.Typ, item.TypInfo);
                    Console.WriteLine(item.Caption + ": " + (w == null ? "handled by the add-in" : "opened window '" + w.Text + "' with " + w.Control.GetType().FullName));
                };
                // a checked entry (its window is open) stays clickable: the add-ins close the window on it
                var entry = new ToolStripMenuItem(item.Caption, null, (s, e) => open()) { Enabled = item.Enabled || item.Checked, Checked = item.Checked };
                if (at >= 0) top.DropDownItems.Insert(at++, entry); else top.DropDownItems.Add(entry);
                added.Add(entry);
                if (first == null && item.Enabled) first = open;
            }
            return first;
        }
    }
}
