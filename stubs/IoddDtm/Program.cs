// Stand-in for the native IODD DTM and its frame: the start of the stand-in program.
using System;
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

namespace IoddDtm
{
    /// <summary>IoddDtm.exe &lt;IODD file&gt; [DTM function id]: opens the standard user interface on the device.</summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: IoddDtm.exe <IODD file> [DTM function id, e.g. 55 for role details]");
                return 1;
            }
            Application.EnableVisualStyles();
            using (var dtm = new IoddDtmStandIn(args[0]))
            {
                Form window = dtm.OpenUserInterface(IoddDtmStandIn.FunctionCall(args.Length > 1 ? args[1] : "0"));
                if (window == null)
                {
                    Console.Error.WriteLine("The user interface refused the function call.");
                    foreach (string entry in dtm.Environment.Log.Entries)
                    {
                        Console.Error.WriteLine(entry);
                    }
                    return 2;
                }
                // The device's side: a user makes the device report an event (its code from the IODD).
                var device = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30 };
                var code = new TextBox { Width = 80 };
                var raise = new Button { Text = "Raise", AutoSize = true };
                raise.Click += (s, e) =>
                {
                    ushort value;
                    if (ushort.TryParse(code.Text, out value))
                        dtm.Device.RaiseEvent(value, EventType.Warning, EventMode.Appears);
                };
                device.Controls.Add(new Label { Text = "Device event code:", AutoSize = true, Anchor = AnchorStyles.Left });
                device.Controls.Add(code);
                device.Controls.Add(raise);
                window.Controls.Add(device);
                Application.Run(window);
            }
            return 0;
        }
    }
}
