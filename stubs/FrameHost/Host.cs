// Stand-in for the frame application: loads an add-in assembly, creates its add-in class as its
// QuaneVelAddin attributes say, initialises it with a UI kernel of its own, asks it for menus and
// user-interface information and opens the control it names in a window.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using IxmeLix5;
using PWID.Classes;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;

namespace FrameHost
{
    public class Host
    {
        public const int CLANGUAGE = 1033;
        private readonly Dictionary<string, HostWindow> m_Windows = new Dictionary<string, HostWindow>();
        private readonly Dictionary<IQuaneVelAddinKernel, UIKernel> m_AddinKernels = new Dictionary<IQuaneVelAddinKernel, UIKernel>();

        public Host(string systempath)
        {
            SystemInformation = new SystemInformation(systempath);
            GUIThreadInvoker = new GUIThreadInvoker();
            // the frame's GUI thread is the one it is made on: waits there keep its messages flowing
            AsyncResultNoResult.GUIThread = Thread.CurrentThread;
            UIKernel = new UIKernel(this, null);
            Kernel = new Kernel(this);
        }

        public Kernel Kernel { get; private set; }
        public SystemInformation SystemInformation { get; private set; }
        public GUIThreadInvoker GUIThreadInvoker { get; private set; }
        /// <summary>The frame's own UI kernel (the one the kernel's UserInterface gives).</summary>
        public UIKernel UIKernel { get; private set; }
        /// <summary>False: windows are made but not shown (modal ones do not block).</summary>
        public bool ShowWindows { get; set; } = true;
        /// <summary>When set, message boxes are answered with it instead of being shown.</summary>
        public QuaneVelEnumMessageReturn? MessageBoxAnswer { get; set; }
        public List<string> Messages { get; } = new List<string>();
        public IEnumerable<HostWindow> Windows { get { return m_Windows.Values.ToList(); } }

        /// <summary>
        /// Loads the assembly, creates the add-in class its QuaneVelAddin attribute names (the one
        /// with classid when given) and initialises it.
        /// </summary>
        public IQuaneVelAddinKernel LoadAddin(string path, string classid = null)
        {
            Assembly asm = Assembly.LoadFrom(Path.GetFullPath(path));
            var attr = asm.GetCustomAttributes(typeof(QuaneVelAddinAttribute), false).Cast<QuaneVelAddinAttribute>()
                .FirstOrDefault(a => classid == null || string.Equals(clsGuid.RemoveBraces(a.ClassId), clsGuid.RemoveBraces(classid), StringComparison.OrdinalIgnoreCase));
            if (attr == null) throw new InvalidOperationException(path + " names no add-in class" + (classid == null ? "" : " with class id " + classid) + ".");
            var addin = (IQuaneVelAddinKernel)Activator.CreateInstance(attr.AddinType);
            var uikernel = new UIKernel(this, addin);
            m_AddinKernels[addin] = uikernel;
            if (!addin.EndInitialise(addin.BeginInitialise(uikernel, null, null)))
                throw new InvalidOperationException(attr.AddinType.FullName + " did not initialise.");
            addin.EndSetLanguage(addin.BeginSetLanguage(CLANGUAGE, null, null));
            return addin;
        }

        public ReadOnlyCollection<QuaneVelMenuItem> GetMenu(IQuaneVelAddinKernel addin, QuaneVelEnumMenuTyp typ, IQuaneVelProjectNode node = null)
        {
            return addin.EndGetMenu(addin.BeginGetMenu(typ, node, null, null)) ?? new List<QuaneVelMenuItem>().AsReadOnly();
        }

        /// <summary>
        /// Asks the add-in which control shows (typ, typinfo) and opens it in a window, modal for
        /// dialogs and About boxes. Without a control name the add-in starts the application itself
        /// (BeginStartApplication); then null.
        /// </summary>
        public HostWindow OpenUserInterface(IQuaneVelAddinKernel addin, QuaneVelEnumUserinterfaceType typ, string typinfo, bool modal = false, string windowid = null)
        {
            var info = (IQuaneVelControlInformation)addin;
            QuaneVelUserInterfaceInformation ui = info.EndGetUserInterfaceInfo(info.BeginGetUserInterfaceInfo(typ, typinfo, null, null));
            if (ui == null || string.IsNullOrEmpty(ui.ControlName))
            {
                addin.EndStartApplication(addin.BeginStartApplication(typ, typinfo, null, null));
                return null;
            }
            return ShowControl(CreateControl(addin, ui.ControlName), (IQuaneVelDescriptor)addin, typ, typinfo, modal || ui.DisplayTyp == QuaneVelEnumWindowDisplayTyp.Modal
                || typ == QuaneVelEnumUserinterfaceType.AUTModalDialog || typ == QuaneVelEnumUserinterfaceType.ADDINABOUT, windowid);
        }

        /// <summary>Opens the control in a window: initialises it with the window and source, sets the language, shows it. Null when it refuses to initialise.</summary>
        public HostWindow ShowControl(Control control, IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType typ, string typinfo, bool modal = false, string windowid = null)
        {
            var window = new HostWindow(this, windowid ?? clsGuid.GetGuid(), control);
            m_Windows[window.Id] = window;
            var ctrl = control as IQuaneVelControl;
            if (ctrl != null)
            {
                if (!ctrl.EndInitialise(ctrl.BeginInitialise(window, source, typ, typinfo, null, null)))
                {
                    Forget(window);
                    window.Dispose();
                    return null;
                }
                ctrl.EndSetLanguage(ctrl.BeginSetLanguage(CLANGUAGE, null, null));
            }
            var show = control as IQuaneVelControl1;
            if (show != null) show.EndShow(show.BeginShow(null, null));
            if (ShowWindows)
            {
                if (modal)
                {
                    window.ShowDialog();
                    window.Unload();
                }
                else window.Show();
            }
            return window;
        }

        /// <summary>"assembly path|type name" or a type name looked up in the add-in's assembly.</summary>
        private static Control CreateControl(IQuaneVelAddinKernel addin, string controlname)
        {
            string typename = controlname;
            Assembly asm = addin.GetType().Assembly;
            int sep = controlname.IndexOf('|');
            if (sep >= 0)
            {
                asm = Assembly.LoadFrom(controlname.Substring(0, sep));
                typename = controlname.Substring(sep + 1);
            }
            Type type = asm.GetType(typename, false) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typename, false)).FirstOrDefault(t => t != null);
            if (type == null) throw new TypeLoadException("Control type " + typename + " not found.");
            return (Control)Activator.CreateInstance(type);
        }

        public HostWindow GetWindow(string id)
        {
            HostWindow w;
            return m_Windows.TryGetValue(id ?? "", out w) ? w : null;
        }

        internal void Forget(HostWindow window) { m_Windows.Remove(window.Id); }

        internal IQuaneVelAddinKernel AddinOf(object source)
        {
            var k = source as UIKernel;
            if (k != null) return k.Addin;
            return source as IQuaneVelAddinKernel;
        }

        /// <summary>Keeps a line in Messages and prints it.</summary>
        internal void Record(string line)
        {
            Messages.Add(line);
            Console.WriteLine(line);
        }

        internal QuaneVelEnumMessageReturn ShowMessage(string message, string title, QuaneVelEnumMessageTypes typ)
        {
            Record(title + ": " + message);
            if (MessageBoxAnswer.HasValue || !ShowWindows) return MessageBoxAnswer ?? QuaneVelEnumMessageReturn.OK;
            var buttons = (MessageBoxButtons)((int)typ & 0xF);
            var icon = (MessageBoxIcon)((int)typ & 0xF0);
            return (QuaneVelEnumMessageReturn)(int)MessageBox.Show(message, title, buttons, icon);
        }
    }

    /// <summary>The UI kernel handed to one add-in (or, without add-in, the frame's own); it also runs delegates on the GUI thread.</summary>
    public class UIKernel : HostObject, IQuaneVelUIKernel2, IQuaneVelGUIThreadInvoker
    {
        private readonly Host m_Host;

        public UIKernel(Host host, IQuaneVelAddinKernel addin) : base(null)
        {
            m_Host = host;
            Addin = addin;
        }

        public IQuaneVelAddinKernel Addin { get; private set; }
        public IQuaneVelKernel QuaneVelKernel { get { return m_Host.Kernel; } }
        public IQuaneVelSystemInformation SystemInformation { get { return m_Host.SystemInformation; } }
        public IQuaneVelGUIThreadInvoker GUIThreadInvoker { get { return m_Host.GUIThreadInvoker; } }
        public IQuaneVelAction Action { get { return m_Host.Kernel.Action; } }
        public bool WPFUiSupported { get { return false; } }
        public bool InvokeRequired { get { return m_Host.GUIThreadInvoker.InvokeRequired; } }
        public IAsyncResult BeginInvoke(Delegate method, params object[] args) { return m_Host.GUIThreadInvoker.BeginInvoke(method, args); }
        public object EndInvoke(IAsyncResult asyncResult) { return m_Host.GUIThreadInvoker.EndInvoke(asyncResult); }

        public IQuaneVelWindow GetWindow(string id) { return m_Host.GetWindow(id); }

        /// <summary>Opens, modally, the user interface the source's add-in names; the result is the window id ("" when none opened).</summary>
        public IAsyncResult BeginShowModalWindow(string windowid, object source, QuaneVelEnumUserinterfaceType typ, string typinfo, IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            IQuaneVelAddinKernel addin = m_Host.AddinOf(source) ?? Addin;
            HostWindow w = addin == null ? null : m_Host.OpenUserInterface(addin, typ, typinfo, true, windowid);
            return Async.Done(w == null ? "" : w.Id, callback, state);
        }
        public string EndShowModalWindow(IAsyncResult asyncResult) { return Async.End<string>(asyncResult); }

        public IAsyncResult BeginShowMessageBox(string invokeid, IQuaneVelDescriptor source, string message, string title, QuaneVelEnumMessageTypes typ, AsyncCallback callback, object state)
        {
            return Async.Done(m_Host.ShowMessage(message, title, typ), callback, state);
        }
        public QuaneVelEnumMessageReturn EndShowMessageBox(IAsyncResult asyncResult) { return Async.End<QuaneVelEnumMessageReturn>(asyncResult); }

        /// <summary>
        /// Runs action on a worker thread with a progress window (shown when windows are shown),
        /// which is made, updated and closed on the GUI thread; the result completes once it is closed.
        /// </summary>
        public IAsyncResult BeginShowProgressWindow(string invokeid, IQuaneVelDescriptor source, string title, EventHandler<QuaneVelEventWindowArgs> action, AsyncCallback callback, object state)
        {
            var window = (HostWindow)GUIThreadInvoker.EndInvoke(GUIThreadInvoker.BeginInvoke(new Func<HostWindow>(() =>
            {
                var w = new HostWindow(m_Host, invokeid, null) { Text = title };
                if (m_Host.ShowWindows) w.Show();
                return w;
            })));
            var result = new AsyncResult<bool>(callback, state);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Exception error = null;
                try { action(source, new QuaneVelEventWindowArgs(window)); }
                catch (Exception ex) { error = ex; }
                GUIThreadInvoker.EndInvoke(GUIThreadInvoker.BeginInvoke(new MethodInvoker(window.Close)));
                if (error != null) result.SetAsCompleted(error, false); else result.SetAsCompleted(true, false);
            });
            return result;
        }
        public void EndShowProgressWindow(IAsyncResult asyncResult) { Async.End<bool>(asyncResult); }
    }

    /// <summary>A frame window holding one add-in control (or a progress bar).</summary>
    public class HostWindow : Form, IQuaneVelWindow1
    {
        private readonly Host m_Host;
        private readonly ProgressBar m_Progress = new ProgressBar { Dock = DockStyle.Bottom, Height = 16 };
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

        public HostWindow(Host host, string id, Control control)
        {
            m_Host = host;
            Id = id;
            Control = control;
            StartPosition = FormStartPosition.CenterScreen;
            if (control != null)
            {
                ClientSize = control.Size.Width > 0 ? control.Size : new Size(600, 400);
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
                Text = control.GetType().Name;
            }
            else
            {
                ClientSize = new Size(400, 60);
                Controls.Add(m_Progress);
            }
            CreateHandle();
        }

        public string Id { get; private set; }
        public string Version { get { return "1.0.0.0"; } }
        public QuaneVelEnumObjectTyp ObjectTyp { get { return QuaneVelEnumObjectTyp.OT_ROOT; } }
        public Control Control { get; private set; }
        public float Progress { get; private set; }
        public string ProgressText { get; private set; } = "";
        public CancellationToken ProgressCancellationToken { get { return m_Cancel.Token; } }

        public IAsyncResult BeginSetCaption(string invokeid, string caption, AsyncCallback callback, object state)
        {
            if (InvokeRequired) BeginInvoke(new MethodInvoker(() => Text = caption)); else Text = caption;
            return Async.Done(true, callback, state);
        }

        public IAsyncResult BeginProgress(float progress, string text, AsyncCallback callback = null, object state = null)
        {
            Progress = progress;
            ProgressText = text ?? "";
            PWDebug.ShowData(PWDebug.L1, Text + ": " + progress + "% " + text);
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(() => m_Progress.Value = Math.Max(0, Math.Min(100, (int)progress))));
            return Async.Done(true, callback, state);
        }

        /// <summary>Asks the control to unload; the window closes when it agrees.</summary>
        public IAsyncResult BeginUnload(string invokeid, AsyncCallback callback, object state) { return BeginUnload(invokeid, false, callback, state); }

        public IAsyncResult BeginUnload(string invokeid, bool verbose, AsyncCallback callback, object state)
        {
            bool ok = Unload();
            if (ok) Close();
            return Async.Done(ok, callback, state);
        }

        public bool EndUnload(IAsyncResult asyncResult) { return Async.End<bool>(asyncResult); }

        private bool m_Unloaded;

        internal bool Unload()
        {
            if (m_Unloaded) return true;
            var ctrl = Control as IQuaneVelControl;
            m_Unloaded = ctrl == null || ctrl.EndUnload(ctrl.BeginUnload(null, null));
            return m_Unloaded;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            m_Cancel.Cancel();
            // A modal window's control is unloaded once ShowDialog returns (Host.ShowControl): under
            // mono a button's DialogResult closes the form before the button's Click handlers run.
            if (!Modal && !Unload()) e.Cancel = true;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_Host.Forget(this);
            base.OnFormClosed(e);
        }
    }
}
