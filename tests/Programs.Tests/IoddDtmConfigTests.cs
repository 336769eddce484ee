/*
 * Runs IODD_DTMConfig.exe under mono from a temporary copy placed next to setup.exe, with the
 * program-files variables pointed into that folder. It checks that the arguments are passed on to
 * setup, that the missing configurator is reported with its full path, and that the process ends
 * with a non-zero exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Programs.Tests
{
    public class IoddDtmConfigTests
    {
        [Fact]
        public void RunsSetupWithArgumentsThenReportsMissingConfigurator()
        {
            string dir = Path.Combine(Path.GetTempPath(), "IoddDtmConfigTest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var file in new[] { "IODD_DTMConfig.exe", "setup.exe" })
                File.Copy(Path.Combine(bin, file), Path.Combine(dir, file));

            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "IODD_DTMConfig.exe") + "\" /S /v/qn")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // Both program-files variables point inside the temporary folder and the architecture
            // is AMD64, so the expected missing path lies under pf86.
            start.EnvironmentVariables["ProgramFiles"] = Path.Combine(dir, "pf");
            start.EnvironmentVariables["ProgramFiles(x86)"] = Path.Combine(dir, "pf86");
            start.EnvironmentVariables["PROCESSOR_ARCHITECTURE"] = "AMD64";
            using (var process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full output pipe cannot stall
                // the child process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                // setup.exe writes its arguments to setup.log; the content shows that "/S /v/qn"
                // was passed on unchanged.
                Assert.Equal("setup ran: /S /v/qn", File.ReadAllText(Path.Combine(dir, "setup.log")).Trim());
                Assert.Contains(Path.Combine(dir, "pf86", "IO-Link", "IODD interpreter and DTM", "DradeNia.GenericDeviceDTM.Configurator.exe") + " not found!", output);
                Assert.NotEqual(0, process.ExitCode);
            }
        }
    }
}
