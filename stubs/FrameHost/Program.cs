// Stand-in for the frame application: its main window and start.
//   FrameHost.exe --fdt-device-object DIR          (console job of issue 13's FDT device object host)
//   FrameHost.exe [--close-after SECONDS] [--update-manager DLL] [--error TEXT] [--diagnosis] [--print]
//                 [ADDIN.dll [CLASSID]] ...
// The main window shows the project tree and the device catalogue (part 002's device list) and
// one menu per menu type with the entries the loaded add-ins offer; a click opens the add-in's
// user interface. Every add-in's first View menu entry is opened at start; then, as asked, an error
// of the selected node is reported, diagnosis states of the devices are reported and the selected
// node's print window opens (the same as the entries of the Frame menu).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxmeLix.Catalogue.Classes;
using IxmeLix.Catalogue.Controls;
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

        public MainWindow(Host host)
        {
            m_Host = host;
            Text = "Frame host";
            Width = 900; Height = 500;
            Controls.Add(m_Catalogue);
            Controls.Add(m_Tree);
            Controls.Add(m_Menu);
            MainMenuStrip = m_Menu;
            var nodes = new Dictionary<string, TreeNode>();
            foreach (IQuaneVelProjectNode n in host.Kernel.Project.Collection)
            {
                var tn = new TreeNode(n.Caption) { Tag = n };
                nodes[n.Id] = tn;
                if (n.Parents.Count > 0 && nodes.ContainsKey(n.Parents[0].Id)) nodes[n.Parents[0].Id].Nodes.Add(tn); else m_Tree.Nodes.Add(tn);
            }
            m_Tree.ExpandAll();
            m_Tree.AfterSelect += (s, e) => host.Kernel.SelectedProjectNode = e.Node.Tag as IQuaneVelProjectNode;
            var frame = new ToolStripMenuItem("Frame");
            frame.DropDownItems.Add(new ToolStripMenuItem("Raise error", null, (s, e) => RaiseError("Device error")));
            frame.DropDownItems.Add(new ToolStripMenuItem("Report diagnosis states", null, (s, e) => ReportDiagnosis()));
            frame.DropDownItems.Add(new ToolStripMenuItem("Print selected node", null, (s, e) => PrintSelectedNode()));
            m_Menu.Items.Add(frame);
            m_Catalogue.SetMode(enumCtrlMode.Catalogue, true);
            m_Catalogue.SetDeviceList(host.Kernel.Catalogue.Collection.Select(c => new clsCatalogueItem(c)).ToList());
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
            QuaneVel.Print.clsShared.QuaneVelSystemInformation = m_Host.SystemInformation;
            QuaneVel.Print.clsShared.MainLanguage = new IxmeLix5.clsLanguage(m_Host.SystemInformation, "QUANEVELLNG", "PWHLPENG.CHM", "ENG", "English", Host.CLANGUAGE);
            QuaneVel.Print.clsShared.SOLRIREL = m_Host.Kernel;
            IQuaneVelProjectNode node = m_Host.Kernel.SelectedProjectNode;
            HostWindow w = m_Host.ShowControl(new QuaneVel.Print.ctrlPWPrint(node, QuaneVelEnumUserinterfaceType.AUTWindow, ""), node, QuaneVelEnumUserinterfaceType.AUTWindow, "");
            Console.WriteLine("Print " + node.Caption + ": " + (w == null ? "not opened" : "opened window '" + w.Text + "'"));
        }

        /// <summary>What to open once the window shows: the first View entry of each add-in.</summary>
        public List<System.Action> StartEntries { get; } = new List<Action>();

        public void AddMenus(IQuaneVelAddinKernel addin)
        {
            bool first = true;
            foreach (QuaneVelEnumMenuTyp typ in Enum.GetValues(typeof(QuaneVelEnumMenuTyp)))
            {
                var items = m_Host.GetMenu(addin, typ, m_Host.Kernel.SelectedProjectNode);
                if (items.Count == 0) continue;
                var top = m_Menu.Items.Cast<ToolStripMenuItem>().FirstOrDefault(m => m.Text == typ.ToString());
                if (top == null) m_Menu.Items.Add(top = new ToolStripMenuItem(typ.ToString()));
                foreach (QuaneVelMenuItem item in items.Where(i => i.Visible))
                {
                    QuaneVelMenuItem it = item;
                    System.Action open = () =>
                    {
                        HostWindow w = m_Host.OpenUserInterface(addin, it.Typ, it.TypInfo);
                        Console.WriteLine(it.Caption + ": " + (w == null ? "handled by the add-in" : "opened window '" + w.Text + "' with " + w.Control.GetType().FullName));
                    };
                    top.DropDownItems.Add(new ToolStripMenuItem(item.Caption, null, (s, e) => open()) { Enabled = item.Enabled, Checked = item.Checked });
                    if (first && typ == QuaneVelEnumMenuTyp.MTView && item.Enabled) { StartEntries.Add(open); first = false; }
                }
            }
        }
    }
}
