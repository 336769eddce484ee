/*
 * Entry point: enables visual styles, turns off GDI+ compatible text rendering by default, and
 * runs frmMain on an STA thread until the form closes.
 */
using System;
using System.Windows.Forms;

namespace NorlaZo
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Forms.frmMain());
        }
    }
}
