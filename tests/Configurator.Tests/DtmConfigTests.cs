/*
 * Runs IODD_DTMConfig.exe under mono in a child process against an install tree built in a temp
 * folder. It then checks the eight values left in the DTM settings file below
 * CommonApplicationData. The tree holds the test's DLLs, the DradeNia files and log4net.config
 * under pf86/IO-Link/IODD interpreter and DTM, and the two executables sit in the temp root. The
 * settings file has a machine-wide path, so its earlier content is saved first and written back in
 * finally; if there was none, the new file is removed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DradeNia.GenericDeviceDTM.Configurator;
using Xunit;

namespace Configurator.Tests
{
    /// <summary>
    /// IODD_DTMConfig (027) end to end: it runs the setup stand-in and then the configurator
    /// installed under ProgramFiles(x86), which writes the eight settings into the DTM settings
    /// file below the common application data folder (/usr/share under mono).
    /// </summary>
    [Collection("Configurator")]
    public class DtmConfigTests
    {
        [Fact]
        public void DtmConfigWritesTheEightSettings()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string dir = Path.Combine(Path.GetTempPath(), "DtmConfigTest-" + Guid.NewGuid().ToString("N"));
            string installed = Path.Combine(dir, "pf86", "IO-Link", "IODD interpreter and DTM");
            Directory.CreateDirectory(installed);
            // Only DLLs, the DradeNia files and log4net.config go into the install folder.
            foreach (string file in Directory.GetFiles(bin).Where(f => f.EndsWith(".dll") || Path.GetFileName(f).StartsWith("DradeNia.") || f.EndsWith("log4net.config")))
                File.Copy(file, Path.Combine(installed, Path.GetFileName(file)));
            foreach (string file in new[] { "IODD_DTMConfig.exe", "setup.exe" })
                File.Copy(Path.Combine(bin, file), Path.Combine(dir, file));

            // The setting's default is a relative path, here joined to CommonApplicationData.
            string settingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                (string)Program.Settings.Properties["DTMConfigSettingsFile"].DefaultValue);
            // null records that no settings file existed before the test.
            string saved = File.Exists(settingsFile) ? File.ReadAllText(settingsFile) : null;
            try
            {
                // The old file is removed so every value read below must come from this run.
                if (saved != null)
                    File.Delete(settingsFile);
                // EnvironmentVariables can only be changed for a process started without the
                // shell, hence UseShellExecute = false.
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "IODD_DTMConfig.exe") + "\"") { UseShellExecute = false };
                // The child sees a 64-bit layout whose ProgramFiles(x86) is the pf86 folder where
                // the install tree was built.
                start.EnvironmentVariables["ProgramFiles"] = Path.Combine(dir, "pf");
                start.EnvironmentVariables["ProgramFiles(x86)"] = Path.Combine(dir, "pf86");
                start.EnvironmentVariables["PROCESSOR_ARCHITECTURE"] = "AMD64";
                // -set needs no display.
                start.EnvironmentVariables.Remove("DISPLAY");
                using (Process process = Process.Start(start))
                {
                    // The run gets two minutes; its exit code is not checked, only the file it
                    // writes.
                    Assert.True(process.WaitForExit(120000));
                }

                // Each add element gives one key and value; a repeated key would make ToDictionary
                // throw.
                var values = XDocument.Load(settingsFile).Descendants("add").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
                Assert.Equal("200", values["CommunicationManager.ProcessDataItemsSynchronizationInterval"]);
                Assert.Equal("500", values["CommunicationManager.VariablesSynchronizationInterval"]);
                Assert.Equal("5", values["ConnectionController.ReconnectInterval"]);
                Assert.Equal("true", values["Instantiators.DisableSubindexAccessSupport"]);
                Assert.Equal("1", values["UserInterfaceManager.InitialOnlineTasksMode"]);
                Assert.Equal("1", values["TaskCoordinator.ParallelOnlineTasksMode"]);
                Assert.Equal("100", values["EventMonitorController.HistoryQueueSize"]);
                Assert.Equal("true", values["TreeListRow.ForceTextEditorForReadonlyVariables"]);
            }
            finally
            {
                // Restore the earlier file, or remove the one this run wrote, then delete the temp
                // tree.
                if (saved != null)
                    File.WriteAllText(settingsFile, saved);
                else if (File.Exists(settingsFile))
                    File.Delete(settingsFile);
                Directory.Delete(dir, true);
            }
        }
    }
}
