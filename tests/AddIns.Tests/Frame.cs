using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FrameHost;
using PWID.Enumerations;
using PWID.Interfaces;

// WinForms under mono: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AddIns.Tests
{
    /// <summary>
    /// The frame host stand-in with windows kept hidden, and the few ways a test acts like a user
    /// on the controls the add-ins open.
    /// </summary>
    internal static class Frame
    {
        public static Host NewHost()
        {
            // the frame's GUI thread is the one it runs on: waits there keep its messages flowing
            IxmeLix5.AsyncResultNoResult.GUIThread = System.Threading.Thread.CurrentThread;
            return new Host(AppDomain.CurrentDomain.BaseDirectory) { ShowWindows = false, MessageBoxAnswer = QuaneVelEnumMessageReturn.YES };
        }

        public static IQuaneVelAddinKernel Load(Host host, string assembly)
        {
            return host.LoadAddin(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assembly));
        }

        /// <summary>Opens the add-in's (first) View menu entry as the frame does on a click.</summary>
        public static HostWindow OpenView(Host host, IQuaneVelAddinKernel addin)
        {
            var item = host.GetMenu(addin, QuaneVelEnumMenuTyp.MTView).Single();
            return host.OpenUserInterface(addin, item.Typ, item.TypInfo);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Raises the control's Click as a user's click does (also on a hidden window).</summary>
        public static void Click(Control root, string name)
        {
            Control c = root.Controls.Find(name, true).Single();
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Calls a method of the control that a dialog or a drag would call.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }
    }
}
