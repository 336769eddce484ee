// Stand-in for the frame application's kernel: the services an add-in reaches through
// IQuaneVelKernel (error handler, project with a few nodes, catalogue, clipboard, diagnosis
// events, actions, system information). State is kept in memory; every Begin call completes at once.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using IxmeLix5;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

namespace FrameHost
{
    internal static class Async
    {
        public static IAsyncResult Done<T>(T value, AsyncCallback callback, object state)
        {
            var r = new AsyncResult<T>(callback, state);
            r.SetAsCompleted(value, true);
            return r;
        }

        public static T End<T>(IAsyncResult ar) { return AsyncResultFactory.EndAction<T>(ar); }
    }

    /// <summary>Base of the kernel's objects: a descriptor with a fixed id.</summary>
    public abstract class HostObject : IQuaneVelDescriptor
    {
        protected HostObject(string id) { Id = id ?? clsGuid.GetGuid(); }
        public string Id { get; private set; }
        public string Version { get { return "1.0.0.0"; } }
        public virtual QuaneVelEnumObjectTyp ObjectTyp { get { return QuaneVelEnumObjectTyp.OT_ROOT; } }
    }

    public class SystemInformation : IQuaneVelSystemInformation
    {
        public SystemInformation(string path)
        {
            Path = path;
            CommonAppSettingsPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "FrameHost");
            Directory.CreateDirectory(CommonAppSettingsPath);
        }
        public string Path { get; private set; }
        public string CommonAppSettingsPath { get; set; }
        public string KeySettings { get; set; } = @"Software\QuaneVel\QuaneVel 5.0\Settings";
        public string LocalMachineRegistryPath { get; set; } = @"Software\QuaneVel\QuaneVel 5.0";
        public string XSLTemplatePath { get { return clsFile.AddDirSep(System.IO.Path.Combine(Path, "XSL")); } }
        public string XMLTemplatePath { get { return clsFile.AddDirSep(System.IO.Path.Combine(Path, "XML")); } }
    }

    /// <summary>Runs delegates on the GUI thread: at once when called there, else through the host's control.</summary>
    public class GUIThreadInvoker : IQuaneVelGUIThreadInvoker
    {
        private readonly System.Windows.Forms.Control m_Control;
        private readonly Thread m_Thread;

        public GUIThreadInvoker()
        {
            m_Thread = Thread.CurrentThread;
            m_Control = new System.Windows.Forms.Control();
            m_Control.CreateControl();
        }

        public bool InvokeRequired { get { return Thread.CurrentThread != m_Thread; } }

        public IAsyncResult BeginInvoke(Delegate method, params object[] args)
        {
            if (!InvokeRequired)
            {
                var r = new AsyncResult<object>(null, null);
                try { r.SetAsCompleted(method.DynamicInvoke(args), true); }
                catch (System.Reflection.TargetInvocationException ex) { r.SetAsCompleted(ex.InnerException, true); }
                return r;
            }
            return m_Control.BeginInvoke(method, args);
        }

        public object EndInvoke(IAsyncResult asyncResult)
        {
            var r = asyncResult as AsyncResult<object>;
            return r != null ? r.EndInvoke() : m_Control.EndInvoke(asyncResult);
        }
    }

    public class ErrorHandler : HostObject, IQuaneVelErrorHandler
    {
        private readonly List<QuaneVelErrorDescriptor> m_List = new List<QuaneVelErrorDescriptor>();
        public ErrorHandler() : base(null) { }

        public ReadOnlyCollection<QuaneVelErrorDescriptor> Collection { get { lock (m_List) return m_List.ToList().AsReadOnly(); } }
        public event EventHandler<QuaneVelEventActionErrorDescriptorArgs> AddEvent;
        public event EventHandler<QuaneVelEventActionBaseArgs> AcknowledgeEvent;
        public event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;

        public IAsyncResult BeginAdd(string invokeid, IQuaneVelDescriptor source, string description, AsyncCallback callback, object state)
        {
            var d = new QuaneVelErrorDescriptor(clsGuid.GetGuid(), source, description, DateTime.Now);
            lock (m_List) m_List.Add(d);
            AddEvent?.Invoke(this, new QuaneVelEventActionErrorDescriptorArgs(invokeid, true, d));
            return Async.Done(true, callback, state);
        }

        /// <summary>Acknowledging keeps the errors; it only tells the add-ins that they were seen.</summary>
        public IAsyncResult BeginAcknowledge(string invokeid, AsyncCallback callback, object state)
        {
            AcknowledgeEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true));
            return Async.Done(true, callback, state);
        }

        public IAsyncResult BeginClear(string invokeid, AsyncCallback callback, object state)
        {
            lock (m_List) m_List.Clear();
            ClearEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true));
            return Async.Done(true, callback, state);
        }
    }

    public class CatalogueNode : HostObject, IQuaneVelCatalogueNode
    {
        public CatalogueNode(string name, string vendor, string group, string protocol, string version) : base(null)
        {
            Name = name; Vendor = vendor; Group = group; DeviceTypeVersion = version; DTMVersion = "1.0." + version;
            DeviceTypeId = name.ToUpperInvariant().Replace(' ', '_');
            DTMId = clsGuid.GetGuid();
            RequiredProtocols = new ReadOnlyCollection<QuaneVelProtocol>(new List<QuaneVelProtocol>());
            SupportedProtocols = new ReadOnlyCollection<QuaneVelProtocol>(new List<QuaneVelProtocol> { new QuaneVelProtocol(clsGuid.GetGuid(), protocol) });
        }
        public override QuaneVelEnumObjectTyp ObjectTyp { get { return QuaneVelEnumObjectTyp.CATALOGUENODE; } }
        public string Name { get; private set; }
        public string Description { get { return Name + " (" + Vendor + ")"; } }
        public Icon Icon { get { return SystemIcons.Application; } }
        public Bitmap DeviceBitmap { get { return null; } }
        public string Vendor { get; private set; }
        public string Group { get; private set; }
        public string SpecVersion { get; set; } = "1.2";
        public string DeviceTypeId { get; private set; }
        public string DeviceTypeVersion { get; private set; }
        public string DeviceTypeVersionDate { get; set; } = "";
        public string DTMId { get; private set; }
        public string DTMVersion { get; private set; }
        public string DTMVersionDate { get; set; } = "";
        public string ProgId { get { return "FrameHost." + DeviceTypeId; } }
        public string DtmRootPath { get { return ""; } }
        public ReadOnlyCollection<QuaneVelProtocol> RequiredProtocols { get; set; }
        public ReadOnlyCollection<QuaneVelProtocol> SupportedProtocols { get; set; }
        public bool UseCaseSupported(QuaneVelEnumDeviceUseCase usecase) { return true; }
    }

    public class Catalogue : HostObject, IQuaneVelCatalogue
    {
        private readonly List<IQuaneVelCatalogueNode> m_Nodes = new List<IQuaneVelCatalogueNode>();
        private readonly Dictionary<string, string> m_Data = new Dictionary<string, string>();

        public Catalogue() : base(null) { }
        public ReadOnlyCollection<IQuaneVelCatalogueNode> Collection { get { return m_Nodes.AsReadOnly(); } }
        public void Add(IQuaneVelCatalogueNode node) { m_Nodes.Add(node); }

        public event EventHandler<QuaneVelEventActionPersistentDataArgs> GetPersistentDataEvent;
        public event EventHandler<QuaneVelEventActionBaseArgs> SetPersistentDataEvent;

        /// <summary>The data last stored for that descriptor's id ("" when none).</summary>
        public IAsyncResult BeginGetPersistentData(string invokeid, IQuaneVelDescriptor descriptor, AsyncCallback callback, object state)
        {
            string data;
            lock (m_Data) m_Data.TryGetValue(descriptor.Id, out data);
            GetPersistentDataEvent?.Invoke(this, new QuaneVelEventActionPersistentDataArgs(invokeid, true, data ?? ""));
            return Async.Done(data ?? "", callback, state);
        }
        public string EndGetPersistentData(IAsyncResult asyncResult) { return Async.End<string>(asyncResult); }

        public IAsyncResult BeginSetPersistentData(string invokeid, IQuaneVelDescriptor descriptor, string data, AsyncCallback callback, object state)
        {
            lock (m_Data) m_Data[descriptor.Id] = data;
            SetPersistentDataEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(invokeid, true));
            return Async.Done(true, callback, state);
        }
        public bool EndSetPersistentData(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }
    }

    public class ProjectNode : HostObject, IQuaneVelProjectNode
    {
        private readonly List<object> m_Observers = new List<object>();

        public ProjectNode(string caption, string tag, string address, IQuaneVelCatalogueNode catalogue, ProjectNode parent) : base(null)
        {
            Caption = caption; Tagname = tag; Address = address; CatalogueObject = catalogue;
            DeviceName = catalogue != null ? catalogue.Name : caption;
            NodeTyp = catalogue != null ? QuaneVelEnumProjectNodeTyp.DeviceNodeTyp : QuaneVelEnumProjectNodeTyp.BusesLogicalNodeTyp;
            var parents = new List<IQuaneVelProjectNode>();
            for (var p = parent; p != null; p = p.Parent) parents.Add(p);
            Parents = parents.AsReadOnly();
            Parent = parent;
        }
        public override QuaneVelEnumObjectTyp ObjectTyp { get { return QuaneVelEnumObjectTyp.PROJECTNODE; } }
        public ProjectNode Parent { get; private set; }
        public string Caption { get; set; }
        public Icon Icon { get { return SystemIcons.Application; } }
        public string DeviceName { get; private set; }
        public string Tagname { get; set; }
        public string Address { get; set; }
        public QuaneVelEnumProjectNodeTyp NodeTyp { get; set; }
        public QuaneVelEnumNodeOnlineState OnlineState { get; set; } = QuaneVelEnumNodeOnlineState.OFFLINE;
        public ReadOnlyCollection<IQuaneVelProjectNode> Parents { get; private set; }
        public IQuaneVelCatalogueNode CatalogueObject { get; private set; }
        /// <summary>The device object (DTM) the node hands out through Begin/EndGetObjectPointer.</summary>
        public object ObjectPointer { get; set; }
        public int PointerCount { get; private set; }
        public ReadOnlyCollection<object> Observers { get { lock (m_Observers) return m_Observers.ToList().AsReadOnly(); } }

        public IAsyncResult BeginGetObjectPointer(string invokeid, AsyncCallback callback, object state) { PointerCount++; return Async.Done(ObjectPointer, callback, state); }
        public object EndGetObjectPointer(IAsyncResult asyncResult) { return Async.End<object>(asyncResult); }
        public IAsyncResult BeginReleaseObjectPointer(string invokeid, AsyncCallback callback, object state) { PointerCount--; return Async.Done(true, callback, state); }
        public void EndReleaseObjectPointer(IAsyncResult asyncResult) { Async.End<bool>(asyncResult); }
        public IAsyncResult BeginAddObjectCallbackObserver(string invokeid, object observer, AsyncCallback callback, object state) { lock (m_Observers) m_Observers.Add(observer); return Async.Done(true, callback, state); }
        public bool EndAddObjectCallbackObserver(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }
        public IAsyncResult BeginRemoveObjectCallbackObserver(string invokeid, object observer, AsyncCallback callback, object state) { bool r; lock (m_Observers) r = m_Observers.Remove(observer); return Async.Done(r, callback, state); }
        public bool EndRemoveObjectCallbackObserver(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }

        /// <summary>The node's print document: its data as XML.</summary>
        public IAsyncResult BeginGetPrintStream(string invokeid, QuaneVelEnumUserinterfaceType typ, string typinfo, AsyncCallback callback, object state)
        {
            string xml = "<DEVICE id=\"" + SecurityElement.Escape(Id) + "\"><CAPTION>" + SecurityElement.Escape(Caption) + "</CAPTION><TAG>" + SecurityElement.Escape(Tagname) +
                "</TAG><ADDRESS>" + SecurityElement.Escape(Address) + "</ADDRESS><DEVICENAME>" + SecurityElement.Escape(DeviceName) + "</DEVICENAME></DEVICE>";
            return Async.Done(xml, callback, state);
        }
        public string EndGetPrintStream(IAsyncResult asyncResult) { return Async.End<string>(asyncResult); }
    }

    public class Project : HostObject, IQuaneVelProject
    {
        private readonly List<IQuaneVelProjectNode> m_Nodes = new List<IQuaneVelProjectNode>();
        public Project() : base(null) { }

        public ReadOnlyCollection<IQuaneVelProjectNode> Collection { get { lock (m_Nodes) return m_Nodes.ToList().AsReadOnly(); } }
        public void Add(IQuaneVelProjectNode node) { lock (m_Nodes) m_Nodes.Add(node); OnChanged(); }

        /// <summary>Raised when a node is added or removed, or a project is opened or made (the frame's tree follows it).</summary>
        public event EventHandler Changed;
        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
        public IQuaneVelProjectNode GetProjectNode(string id) { lock (m_Nodes) return m_Nodes.FirstOrDefault(n => n.Id == id); }

        private IAsyncResult SetState(string nodeid, QuaneVelEnumNodeOnlineState s, AsyncCallback callback, object state)
        {
            var node = GetProjectNode(nodeid) as ProjectNode;
            if (node != null) node.OnlineState = s;
            return Async.Done(node != null, callback, state);
        }

        public IAsyncResult BeginConnectNode(string invokeid, string nodeid, bool verbose, AsyncCallback callback, object state) { return SetState(nodeid, QuaneVelEnumNodeOnlineState.ONLINE_COMM_OK, callback, state); }
        public bool EndConnectNode(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }
        public IAsyncResult BeginDisconnectNode(string invokeid, string nodeid, bool verbose, AsyncCallback callback, object state) { return SetState(nodeid, QuaneVelEnumNodeOnlineState.OFFLINE, callback, state); }
        public bool EndDisconnectNode(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }

        /// <summary>Uploading needs an online node.</summary>
        public IAsyncResult BeginUploadNode(string invokeid, string nodeid, bool recursive, bool verbose, AsyncCallback callback, object state)
        {
            var node = GetProjectNode(nodeid);
            return Async.Done(node != null && node.OnlineState == QuaneVelEnumNodeOnlineState.ONLINE_COMM_OK, callback, state);
        }
        public bool EndUploadNode(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }

        /// <summary>Removes the node and every node below it.</summary>
        public IAsyncResult BeginRemoveProjectNode(string invokeid, string nodeid, AsyncCallback callback, object state)
        {
            int removed;
            lock (m_Nodes) removed = m_Nodes.RemoveAll(n => n.Id == nodeid || n.Parents.Any(p => p.Id == nodeid));
            if (removed > 0) OnChanged();
            return Async.Done(removed > 0, callback, state);
        }
        public bool EndRemoveProjectNode(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }
    }

    public class ClipboardNode : HostObject, IQuaneVelClipboardNode
    {
        public ClipboardNode(IQuaneVelProjectNode node) : base(null)
        {
            Caption = node.Caption;
            CatalogueObject = node.CatalogueObject;
        }
        public override QuaneVelEnumObjectTyp ObjectTyp { get { return QuaneVelEnumObjectTyp.CLIPBOARDNODE; } }
        public string Caption { get; private set; }
        public Icon Icon { get { return SystemIcons.Application; } }
        public bool Visible { get { return true; } }
        public ReadOnlyCollection<IQuaneVelClipboardNode> Parents { get; } = new List<IQuaneVelClipboardNode>().AsReadOnly();
        public IQuaneVelCatalogueNode CatalogueObject { get; private set; }
    }

    public class Clipboard : HostObject, IQuaneVelClipboard
    {
        private readonly List<IQuaneVelClipboardNode> m_Nodes = new List<IQuaneVelClipboardNode>();
        public Clipboard() : base(null) { }

        public ReadOnlyCollection<IQuaneVelClipboardNode> Collection { get { lock (m_Nodes) return m_Nodes.ToList().AsReadOnly(); } }
        public IQuaneVelClipboardNode GetClipboardNode(string id) { lock (m_Nodes) return m_Nodes.FirstOrDefault(n => n.Id == id); }
        public event EventHandler<QuaneVelEventActionClipboardNodeArgs> AddClipboardNodeEvent;
        public event EventHandler<QuaneVelEventActionBaseArgs> ClearEvent;

        /// <summary>Copies the project node; the result is the new clipboard node's id ("" without a node).</summary>
        public IAsyncResult BeginAddProjectNode(string invokeid, IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            if (node == null) return Async.Done("", callback, state);
            var c = new ClipboardNode(node);
            lock (m_Nodes) m_Nodes.Add(c);
            AddClipboardNodeEvent?.Invoke(this, new QuaneVelEventActionClipboardNodeArgs(invokeid, true, c));
            return Async.Done(c.Id, callback, state);
        }
        public string EndAddProjectNode(IAsyncResult asyncResult) { return Async.End<string>(asyncResult); }

        public void Clear()
        {
            lock (m_Nodes) m_Nodes.Clear();
            ClearEvent?.Invoke(this, new QuaneVelEventActionBaseArgs(clsGuid.GetGuid(), true));
        }
    }

    public class Diagnosis : HostObject, IQuaneVelDiagnosis
    {
        public Diagnosis() : base(null) { }
        public event EventHandler<QuaneVelEventDiagnosisDataItemArgs> ProjectNodeDiagnosisUpdateEvent;

        /// <summary>Reports a node's new diagnosis state to the add-ins.</summary>
        public void Report(IQuaneVelProjectNode node, QuaneVelEnumProjectNodeDiagnosisState state)
        {
            ProjectNodeDiagnosisUpdateEvent?.Invoke(this, new QuaneVelEventDiagnosisDataItemArgs(new QuaneVelDiagnosisDataItem(node, state, DateTime.Now)));
        }
    }

    public class ProjectAction : IQuaneVelAction2
    {
        private readonly Kernel m_Kernel;
        public ProjectAction(Kernel kernel) { m_Kernel = kernel; }

        public string ProjectName { get; private set; } = "";

        public IAsyncResult BeginOpenProject(string invokeid, string projectname, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state)
        {
            bool ok = File.Exists(projectname);
            if (ok) { ProjectName = projectname; m_Kernel.Project.OnChanged(); }
            return Async.Done(ok, callback, state);
        }
        public bool EndOpenProject(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }

        public IAsyncResult BeginNewProject(string invokeid, string projectname, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state)
        {
            ProjectName = projectname ?? "";
            m_Kernel.Project.OnChanged();
            return Async.Done(true, callback, state);
        }
        public bool EndNewProject(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }

        /// <summary>Adds a device made from the clipboard node below parent.</summary>
        public void ProjectAddClipboardNode(string invokeid, IQuaneVelProjectNode parent, IQuaneVelClipboardNode node)
        {
            if (node == null) return;
            m_Kernel.Project.Add(new ProjectNode(node.Caption, node.Caption, "", node.CatalogueObject, parent as ProjectNode));
        }

        public void ClipboardAddProjectNode(string invokeid, IQuaneVelProjectNode node)
        {
            m_Kernel.Clipboard.BeginAddProjectNode(invokeid, node, null, null);
        }

        /// <summary>Scanning finds no new device types here; each request is recorded in the host's messages.</summary>
        public IAsyncResult BeginScanDeviceCatalogue(string invokeid, CancellationToken canceltoken, string dtmrootpath, AsyncCallback callback, object state)
        {
            m_Kernel.Host.Record("Scan device catalogue: " + dtmrootpath);
            return Async.Done(!canceltoken.IsCancellationRequested, callback, state);
        }
        public bool EndScanDeviceCatalogue(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }
    }

    /// <summary>
    /// The kernel: a project (bus with three devices), a catalogue of three device types and the
    /// services. It is also the frame's action interface (what 022's load and new project actions ask of it).
    /// </summary>
    public class Kernel : IQuaneVelKernel, IQuaneVelAction
    {
        public Kernel(Host host)
        {
            Host = host;
            Action = new ProjectAction(this);
            Catalogue.Add(new CatalogueNode("Pressure Transmitter", "Sample Vendor", "Pressure", "HART", "2.1"));
            Catalogue.Add(new CatalogueNode("Flow Meter", "Other Vendor", "Flow", "Profibus DP/V1", "1.0"));
            Catalogue.Add(new CatalogueNode("Level Sensor", "Sample Vendor", "Level", "IO-Link", "1.3"));
            var bus = new ProjectNode("Bus 1", "BUS1", "", null, null);
            Project.Add(bus);
            for (int i = 0; i < Catalogue.Collection.Count; i++)
            {
                var c = Catalogue.Collection[i];
                Project.Add(new ProjectNode(c.Name + " " + (i + 1), "TAG_" + (i + 1), (i + 1).ToString(), c, bus));
            }
            SelectedProjectNode = Project.Collection[1];
        }

        public Host Host { get; private set; }
        public IQuaneVelUIKernel UserInterface { get { return Host.UIKernel; } }
        public ErrorHandler ErrorHandler { get; } = new ErrorHandler();
        public Project Project { get; } = new Project();
        public Catalogue Catalogue { get; } = new Catalogue();
        public Clipboard Clipboard { get; } = new Clipboard();
        public Diagnosis Diagnosis { get; } = new Diagnosis();
        public ProjectAction Action { get; private set; }
        public QuaneVelEnumUserRole UserRole { get; set; } = QuaneVelEnumUserRole.ExpertRole;
        public IQuaneVelProjectNode SelectedProjectNode { get; set; }
        public IQuaneVelClipboardNode SelectedClipboardNode { get; private set; }

        public IAsyncResult BeginSetSelectedClipboardNode(string invokeid, IQuaneVelClipboardNode node, AsyncCallback callback, object state)
        {
            SelectedClipboardNode = node;
            return Async.Done(true, callback, state);
        }

        IQuaneVelErrorHandler IQuaneVelKernel.ErrorHandler { get { return ErrorHandler; } }
        IQuaneVelProject IQuaneVelKernel.Project { get { return Project; } }
        IQuaneVelCatalogue IQuaneVelKernel.Catalogue { get { return Catalogue; } }
        IQuaneVelClipboard IQuaneVelKernel.Clipboard { get { return Clipboard; } }
        IQuaneVelDiagnosis IQuaneVelKernel.Diagnosis { get { return Diagnosis; } }
        IQuaneVelAction IQuaneVelKernel.Action { get { return Action; } }

        public IAsyncResult BeginOpenProject(string invokeid, string projectname, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state) { return Action.BeginOpenProject(invokeid, projectname, savemode, errormode, callback, state); }
        public bool EndOpenProject(IAsyncResult asyncResult) { return Action.EndOpenProject(asyncResult); }
        public IAsyncResult BeginNewProject(string invokeid, string projectname, QuaneVelEnumSaveMode savemode, QuaneVelEnumErrorMode errormode, AsyncCallback callback, object state) { return Action.BeginNewProject(invokeid, projectname, savemode, errormode, callback, state); }
        public bool EndNewProject(IAsyncResult asyncResult) { return Action.EndNewProject(asyncResult); }
        public void ProjectAddClipboardNode(string invokeid, IQuaneVelProjectNode parent, IQuaneVelClipboardNode node) { Action.ProjectAddClipboardNode(invokeid, parent, node); }
        public void ClipboardAddProjectNode(string invokeid, IQuaneVelProjectNode node) { Action.ClipboardAddProjectNode(invokeid, node); }
    }
}
