/*
 * Checks the FDT 3 deployment helpers against real files below the FDT protocol and DTM folders.
 * One test writes protocol manifests, one matching assembly and a truncated manifest into a fresh
 * protocol folder. It then reads them back through the runtime and checks what is found, what is
 * logged and what throws. The other test maps paths below the DTMs folder and checks the argument
 * errors. The class joins an xUnit collection, so it does not run in parallel with other tests of
 * that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fdt;
using Fdt.Deployment;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Utilities;
using OEMFDTContainer.Runtime.Utilities.Fdt3;
using Xunit;

namespace RuntimeUtilities.Tests
{
    /// <summary>The FDT 3 deployment folders and protocol manifests (048).</summary>
    [Collection(FdtFolders.Name)]
    public class DeploymentTests
    {
        [Fact]
        public void ProtocolManifestsAreReadFromTheirFilesAndAMissingAssemblyIsReported()
        {
            // A Guid in "N" format (32 hex digits) makes the folder name unique, so manifests from
            // other runs cannot pass the filter below.
            var folder = FdtFolders.Create(Path.Combine(DeploymentAndRegistryFdt3.FDT_Protocols, "Protocol" + Guid.NewGuid().ToString("N")));
            var log = new RecordingLog();
            try
            {
                // Both manifests are valid, but only Installed gets an assembly file. Missing has
                // none, and Corrupt's truncated XML cannot be deserialized.
                WriteManifest(folder, "Installed");
                WriteManifest(folder, "Missing");
                File.WriteAllText(Path.Combine(folder, "Installed.dll"), "protocol");
                File.WriteAllText(Path.Combine(folder, "Corrupt.protocol.manifest"), "<ProtocolManifest");

                // GetProtocolManifests scans the whole protocols folder, so the results are
                // narrowed to this folder. The manifest Uri ends with "/", which TrimEnd removes
                // before the comparison. ToDictionary would throw on a duplicate name.
                var manifests = DeploymentAndRegistryFdt3.GetProtocolManifests(log)
                    .Where(m => m.AssemblyInfo.Path.LocalPath.TrimEnd('/') == folder).ToDictionary(m => m.AssemblyInfo.Name);

                Assert.Equal(new[] { "Installed", "Missing" }, manifests.Keys.OrderBy(k => k));
                Assert.Equal(new Version(1, 2, 3, 4), manifests["Installed"].AssemblyInfo.Version);
                // The corrupt manifest adds no entry; it is reported to the log by file name
                // instead of being thrown.
                Assert.Contains(log.Messages, m => m.Contains("Corrupt.protocol.manifest"));
                Assert.Equal(Path.Combine(folder, "Installed.dll"), DeploymentAndRegistryFdt3.GetProtocolAssemblyFile(manifests["Installed"]));
                Assert.Equal(Path.Combine(folder, "Installed.dll"), DeploymentAndRegistryFdt3.GetAssemblyPath(manifests["Installed"].AssemblyInfo, log));
                // For a missing assembly the file lookup yields null, while GetAssemblyPath throws
                // an FdtInteropException whose message names the expected path.
                Assert.Null(DeploymentAndRegistryFdt3.GetProtocolAssemblyFile(manifests["Missing"]));
                var error = Assert.Throws<FdtInteropException>(() => DeploymentAndRegistryFdt3.GetAssemblyPath(manifests["Missing"].AssemblyInfo, log));
                Assert.Contains(Path.Combine(folder, "Missing.dll"), error.Message);
            }
            finally
            {
                // The recursive delete removes the manifests and the assembly even when an
                // assertion has failed.
                Directory.Delete(folder, true);
            }
        }

        private static void WriteManifest(string folder, string assemblyName)
        {
            var assemblyInfo = new AssemblyInfo(assemblyName, new Version(1, 2, 3, 4), "0123456789abcdef", new FdtList<TargetNetStandard>())
            {
                Path = new Uri(folder + "/")
            };
            File.WriteAllText(Path.Combine(folder, assemblyName + ".protocol.manifest"),
                DataContractHelper.Serialize(new ProtocolManifest { AssemblyInfo = assemblyInfo }));
        }

        [Fact]
        public void DtmFolderRulesMapPathsBelowTheDtmsFolder()
        {
            var dtmRoot = Path.Combine(DeploymentAndRegistryFdt3.FDT_DTMs, "Vendor.Dtm");

            // A path two levels below a DTM folder maps back to that DTM's root, the first folder
            // below FDT_DTMs.
            Assert.Equal(dtmRoot, DeploymentAndRegistryFdt3.GetDtmRootFolder(Path.Combine(dtmRoot, "Lib", "net48")));
            Assert.Equal(Path.Combine(dtmRoot, "Lib"), DeploymentAndRegistryFdt3.GetDtmLibFolder(dtmRoot));
            // Relative paths start at the DTM folder name, and AssemblyPathToAbsolute joins them
            // onto FDT_DTMs again.
            Assert.Equal(Path.Combine("Vendor.Dtm", "Lib", "a.dll"), DeploymentAndRegistryFdt3.DtmFilePathToRelative(Path.Combine(dtmRoot, "Lib", "a.dll")));
            Assert.Equal(Path.Combine(dtmRoot, "a.dll"), DeploymentAndRegistryFdt3.AssemblyPathToAbsolute(Path.Combine("Vendor.Dtm", "a.dll")));
            Assert.True(DeploymentAndRegistryFdt3.IsInDtmsFolder(Path.Combine(dtmRoot, "a.dll")));
            // The argument errors: GetDtmGuiFolder rejects the Lib path, a path outside the DTMs
            // folder has no DTM root, and a path that is already absolute is not converted.
            Assert.Throws<ArgumentException>(() => DeploymentAndRegistryFdt3.GetDtmGuiFolder(Path.Combine(dtmRoot, "Lib")));
            Assert.Throws<ArgumentException>(() => DeploymentAndRegistryFdt3.GetDtmRootFolder(DeploymentAndRegistryFdt3.FDT_Protocols));
            Assert.Throws<ArgumentException>(() => DeploymentAndRegistryFdt3.AssemblyPathToAbsolute(dtmRoot));
        }

        /// <summary>The frame's event log: keeps the messages of the runtime's events.</summary>
        private sealed class RecordingLog : ILoggingAspectProvider, IEventLoggingAspect
        {
            public readonly List<string> Messages = new List<string>();

            /// <summary>
            /// Returning itself routes every event the runtime logs, through either overload, into
            /// Messages.
            /// </summary>
            public IEventLoggingAspect EventLoggingAspect => this;

            public void LogEvent(LogEvent logEvent)
            {
                // Only the message text is kept, which is all the assertions search.
                Messages.Add(logEvent.Message);
            }

            public void LogEvent(LogEventTypeEnum eventType, string source, string message)
            {
                Messages.Add(message);
            }
        }
    }
}
