/*
 * Drives the update manager through its interface against a local update server: refreshing the
 * list, reading it back from the cache, pausing and resuming a download, installing, discarding,
 * and deriving the install state from the registry. It also checks that a catalog edited after
 * signing is refused and that an unreachable address is reported. Each test keeps its settings in
 * its own temporary folder. The constructor removes the installed-version key so updates start as
 * not installed, and Dispose removes the per-user settings key and the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using FrameHost;
using Microsoft.Win32;
using PWID.Enumerations;
using PWID.Interfaces;
using UpdateServer;
using Xunit;

namespace UpdateManager.Tests
{
    public class UpdateManagerTests : IDisposable
    {
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "UpdateManagerTests-" + Guid.NewGuid().ToString("N"));
        private readonly Host m_Host;

        public UpdateManagerTests()
        {
            // Hidden windows and an automatic OK answer let refresh errors run without
            // interaction; their texts collect in m_Host.Messages for the asserts.
            m_Host = new Host(AppDomain.CurrentDomain.BaseDirectory) { ShowWindows = false, MessageBoxAnswer = QuaneVelEnumMessageReturn.OK };
            m_Host.SystemInformation.CommonAppSettingsPath = Path.Combine(m_Folder, "settings");
            // Passing false means a missing key is not an error.
            Registry.LocalMachine.DeleteSubKeyTree(UpdateFiles.InstalledVersionKey, false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(m_Host.SystemInformation.KeySettings, false);
            Directory.Delete(m_Folder, true);
        }

        private IQuaneVelUpdateManager CreateManager(string serveraddress)
        {
            // The server address is stored under the host's settings key before the manager is
            // created from the DLL in the output folder.
            using (var key = Registry.CurrentUser.CreateSubKey(m_Host.SystemInformation.KeySettings))
            {
                key.SetValue("UpdateManagerServerAddress", serveraddress);
            }
            return UpdateManagerHost.Create(m_Host, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOLRIREL.UpdateManager.dll"));
        }

        /// <summary>
        /// Polls up to 200 times at 50 ms, about ten seconds, then asserts once more so a timeout
        /// fails the test.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        [Fact]
        public void RefreshListsUpdateThatIsDownloadedDiscardedAndInstalled()
        {
            string log = Path.Combine(m_Folder, "setup-runs.log");
            // The install run reports through this log file, which is read after the install.
            Environment.SetEnvironmentVariable("SETUP_STANDIN_LOG", log);
            // The server stand-in runs as started from the README, on a slow line.
            var start = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateServer.exe"), "18767 \"" + Path.Combine(m_Folder, "server") + "\" 50")
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            using (Process server = Process.Start(start))
            {
                try
                {
                    // Reading one line waits for the server's first output before the first
                    // request is sent.
                    server.StandardOutput.ReadLine();
                    IQuaneVelUpdateManager manager = CreateManager("http://127.0.0.1:18767/" + UpdateFiles.CatalogFile);

                    // With no callback or state, End blocks until the refresh has finished.
                    manager.EndRefresh(manager.BeginRefresh(true, null, null));
                    IQuaneVelUpdateInfo update = manager.Collection.Single();
                    Assert.Equal("Example DTM", update.Name);
                    Assert.Equal(QuaneVelEnumUpdateInfoInstallState.NOTSINSTALLED, update.InstallState);
                    Assert.Equal("Example device", manager.UpdateCatalogue.Collection.Single().Name);
                    // A manager made later reads the list from its cache.
                    IQuaneVelUpdateManager restarted = CreateManager("http://127.0.0.1:9/catalog.pwupd");
                    WaitFor(() => restarted.Collection.Count == 1);

                    // The download is paused part way and resumed from there; the resumed package is
                    // whole, as its install shows, and the server outlives the paused answer whose
                    // client went away.
                    Assert.True(manager.EndStartResumeDownload(manager.BeginStartResumeDownload(update, null, null)));
                    WaitFor(() => update.DownloadProgress > 0);
                    Assert.True(manager.EndPauseDownload(manager.BeginPauseDownload(update, null, null)));
                    Assert.Equal(QuaneVelEnumUpdateInfoDownloadState.PAUSED, update.DownloadState);
                    // A progress of 1 to 99 shows the pause stopped the download midway, not
                    // before it began or after it ended.
                    Assert.InRange(update.DownloadProgress, 1, 99);
                    manager.EndStartResumeDownload(manager.BeginStartResumeDownload(update, null, null));
                    WaitFor(() => update.DownloadState == QuaneVelEnumUpdateInfoDownloadState.DOWNLOADED);
                    Assert.False(server.HasExited);
                    manager.EndInstall(manager.BeginInstall(update, null, null));
                    Assert.Equal("setup ran: /S /VERSION=1.2.0", File.ReadAllText(log).Trim());

                    // After the discard there is no package left, so the next install must throw.
                    Assert.True(manager.EndDiscardPackageDownload(manager.BeginDiscardPackageDownload(update, null, null)));
                    Assert.Equal(QuaneVelEnumUpdateInfoDownloadState.UNDEFINED, update.DownloadState);
                    Assert.Throws<PWID.Exceptions.QuaneVelException>(() => manager.EndInstall(manager.BeginInstall(update, null, null)));

                    // The same update object now reports EQUALVERSION, so its install state
                    // follows this registry value.
                    using (var key = Registry.LocalMachine.CreateSubKey(UpdateFiles.InstalledVersionKey))
                    {
                        key.SetValue("Version", "1.2.0");
                    }
                    Assert.Equal(QuaneVelEnumUpdateInfoInstallState.EQUALVERSION, update.InstallState);
                }
                finally
                {
                    // The server process is killed even when an assert fails.
                    if (!server.HasExited)
                    {
                        server.Kill();
                    }
                }
            }
        }

        [Fact]
        public void RefreshRefusesListChangedAfterSigningAndAcceptsSignedOne()
        {
            string folder = Path.Combine(m_Folder, "server");
            using (var server = new UpdateFileServer(folder, 18768))
            {
                UpdateFiles.Publish(folder, server.BaseAddress);
                string catalog = Path.Combine(folder, UpdateFiles.CatalogFile);
                // Editing the catalog after publishing breaks its signature, so the refresh yields
                // an empty list and a message instead of throwing.
                File.WriteAllText(catalog, File.ReadAllText(catalog).Replace("Local update server", "Other update server"));
                IQuaneVelUpdateManager manager = CreateManager(server.BaseAddress + UpdateFiles.CatalogFile);

                manager.EndRefresh(manager.BeginRefresh(true, null, null));
                Assert.Empty(manager.Collection);
                Assert.Contains(m_Host.Messages, m => m.Contains("The signature of the document is not valid."));

                // Publishing again writes a valid signed catalog, which the next refresh accepts.
                UpdateFiles.Publish(folder, server.BaseAddress);
                manager.EndRefresh(manager.BeginRefresh(true, null, null));
                Assert.Equal("Example DTM", manager.Collection.Single().Name);
            }
        }

        [Fact]
        public void RefreshFromUnreachableAddressReportsItsError()
        {
            // Refreshing from the unreachable port does not throw; it leaves the list empty and
            // reports the address.
            IQuaneVelUpdateManager manager = CreateManager("http://127.0.0.1:9/catalog.pwupd");

            manager.EndRefresh(manager.BeginRefresh(true, null, null));

            Assert.Empty(manager.Collection);
            Assert.Contains(m_Host.Messages, m => m.Contains("Failed to load: <http://127.0.0.1:9/catalog.pwupd>"));
        }
    }
}
