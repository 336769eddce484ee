using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradeNia.DDInterpreter.StandardUserInterfaces;
using DradeNia.DDInterpreter.StandardUserInterfaces.FDTAdapter;
using IoddDtm;

// The interpreter keeps one session at a time in static fields, as in the DTM process.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace StandardUI.Tests
{
    /// <summary>
    /// Opens the standard user interface the way the IODD DTM stand-in program does: DTM on one of
    /// the project's IODD files, function call, DTMMainOperationControl in a window. Needs DISPLAY.
    /// </summary>
    internal sealed class UiHost : IDisposable
    {
        internal const string Sensor = "EHR-TestSensor-20261201-IODD1.1.xml";
        internal const string Valve = "EHR-TestValve-20261201-IODD1.0.1.xml";

        internal UiHost(string ddFileName, string functionId = "0")
        {
            Dtm = new IoddDtmStandIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "IODD", ddFileName));
            // The test answers every message itself; the stand-in would show a message box.
            Dtm.Environment.Messages.Answer = DradeNia.DDInterpreter.MessageBoxResult.Ok;
            Window = Dtm.OpenUserInterface(IoddDtmStandIn.FunctionCall(functionId));
            if (Window != null)
            {
                Window.Show();
                Pump();
            }
        }

        internal IoddDtmStandIn Dtm { get; private set; }

        internal Form Window { get; private set; }

        internal DTMMainOperationControl Adapter { get { return (DTMMainOperationControl)Window.Controls[0]; } }

        internal MainOperationControl Ui { get { return (MainOperationControl)Adapter.Controls[0]; } }

        /// <summary>Runs the window's messages until the condition holds or the time is up.</summary>
        internal static bool Pump(Func<bool> until = null, int milliseconds = 300)
        {
            DateTime end = DateTime.Now.AddMilliseconds(until == null ? milliseconds : 20000);
            do
            {
                Application.DoEvents();
                if (until != null && until())
                {
                    return true;
                }
                System.Threading.Thread.Sleep(20);
            }
            while (DateTime.Now < end);
            return until == null;
        }

        internal static IEnumerable<T> Find<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (T inner in Find<T>(child)) yield return inner;
            }
        }

        public void Dispose()
        {
            if (Window != null && !Window.IsDisposed)
            {
                Window.Close();
            }
            Dtm.Dispose();
        }
    }
}
