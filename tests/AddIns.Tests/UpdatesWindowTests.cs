/*
 * Runs the update manager's refresh twice against an address that cannot be loaded. The failure
 * must show up in the host's messages, and no "Refresh Updatelist" progress form may stay visible.
 * The address lives in a GUID-named HKCU settings key, and the app settings folder is a new temp
 * folder; finally removes both.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FrameHost;
using Microsoft.Win32;
using PWID.Interfaces;
using Xunit;

namespace AddIns.Tests
{
    /// <summary>Part 028's refresh as the frame's Updates window runs it: with its progress window.</summary>
    public class UpdatesWindowTests
    {
        [Fact]
        public void EachRefreshClosesItsProgressWindow()
        {
            Host host = Frame.NewHost();
            // Shown windows make the refresh open its progress window for real.
            host.ShowWindows = true;
            host.SystemInformation.KeySettings = @"Software\AddInsTests\" + IxmeLix5.clsGuid.GetGuid(true);
            host.SystemInformation.CommonAppSettingsPath = Path.Combine(Path.GetTempPath(), "AddInsTests-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(host.SystemInformation.KeySettings))
                {
                    // The manager reads its catalogue address from this value below KeySettings.
                    key.SetValue("UpdateManagerServerAddress", "http://127.0.0.1:9/catalog.pwupd");
                }
                IQuaneVelUpdateManager manager = UpdateManagerHost.Create(host, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOLRIREL.UpdateManager.dll"));

                // Two refreshes in a row: a progress window the first left open would still be
                // visible after the second.
                manager.EndRefresh(manager.BeginRefresh(true, null, null));
                manager.EndRefresh(manager.BeginRefresh(true, null, null));

                Assert.Contains(host.Messages, m => m.Contains("Failed to load: <http://127.0.0.1:9/catalog.pwupd>"));
                // Application.OpenForms lists the forms open in this process, hidden ones
                // included; only a visible one with that title fails the test.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text == "Refresh Updatelist" && f.Visible);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(host.SystemInformation.KeySettings, false);
                if (Directory.Exists(host.SystemInformation.CommonAppSettingsPath)) Directory.Delete(host.SystemInformation.CommonAppSettingsPath, true);
            }
        }
    }
}
