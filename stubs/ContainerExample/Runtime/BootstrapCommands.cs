// Stand-in frame jobs: how the frame bootstraps the runtime (039, 048) and
// reads the FDT 3 deployment folders (048).
using System;
using System.IO;
using System.Reflection;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Utilities.Fdt3;

namespace ContainerExample.Commands
{
    public static class BootstrapCommands
    {
        /// <summary>
        /// ResolveRuntimeFrame: loads RuntimeFrame through 039's resolver and prints the file chosen
        /// from %ProgramData%\Cyvaria\OEMFDTContainer\3.*. This program's own folder holds a
        /// RuntimeFrame, so the load runs in a new domain whose folder holds only this program and 039.
        /// </summary>
        public static int ResolveRuntimeFrame(string[] args)
        {
            var baseDirectory = Path.Combine(Path.GetTempPath(), "ContainerExample." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(baseDirectory);
            foreach (var file in new[] { typeof(BootstrapCommands).Assembly.Location, typeof(RuntimeFrameFdt3Initializer).Assembly.Location })
            {
                File.Copy(file, Path.Combine(baseDirectory, Path.GetFileName(file)));
            }
            var domain = AppDomain.CreateDomain("RuntimeFrameBootstrap", null, new AppDomainSetup { ApplicationBase = baseDirectory });
            try
            {
                domain.DoCallBack(LoadRuntimeFrame);
                var location = (string)domain.GetData("RuntimeFrame");
                Console.WriteLine("RuntimeFrame: " + (location ?? "not resolved: " + domain.GetData("Error")));
                return location == null ? 1 : 0;
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(baseDirectory, true);
            }
        }

        private static void LoadRuntimeFrame()
        {
            RuntimeFrameFdt3Initializer.Initialize();
            try
            {
                AppDomain.CurrentDomain.SetData("RuntimeFrame", Assembly.Load("RuntimeFrame").Location);
            }
            catch (Exception e)
            {
                AppDomain.CurrentDomain.SetData("Error", e.GetType().Name + ": " + e.Message);
            }
        }

        /// <summary>
        /// ResolveProtocolDependency name: the assembly that 048's cache gives for a simple name,
        /// from the loaded ones or from the FDT 3 protocol folders (highest version).
        /// </summary>
        public static int ResolveProtocolDependency(string[] args)
        {
            Fdt3NugetAssemblyCache.Initialize();
            var assembly = Fdt3NugetAssemblyCache.ResolveAssembly(new AssemblyName(args[0]));
            Console.WriteLine(assembly == null ? "not found: " + args[0] : assembly.FullName + " => " + assembly.Location);
            return assembly == null ? 1 : 0;
        }

        /// <summary>
        /// ProtocolManifests: the FDT 3 folders and file patterns, then every protocol manifest
        /// below the Protocols folder with its assembly file (or the error for a missing file).
        /// </summary>
        public static int ProtocolManifests(string[] args)
        {
            Console.WriteLine("FDT3 root:  " + DeploymentAndRegistryFdt3.FDT3_Root);
            Console.WriteLine("DTMs:       " + DeploymentAndRegistryFdt3.FDT_DTMs);
            Console.WriteLine("Protocols:  " + DeploymentAndRegistryFdt3.FDT_Protocols);
            Console.WriteLine("Patterns:   " + string.Join(" ", DeploymentAndRegistryFdt3.DtmManifestPattern, DeploymentAndRegistryFdt3.DtmWebUiManifestPattern,
                DeploymentAndRegistryFdt3.ClrExtensionManifestPattern, DeploymentAndRegistryFdt3.TransformerManifestPattern, DeploymentAndRegistryFdt3.ProtocolManifestPattern));
            var log = new ConsoleLog();
            var missing = 0;
            foreach (var manifest in DeploymentAndRegistryFdt3.GetProtocolManifests(log))
            {
                Console.WriteLine("Protocol assembly " + manifest.AssemblyInfo.Name + " " + manifest.AssemblyInfo.Version);
                Console.WriteLine("  found below Protocols: " + (DeploymentAndRegistryFdt3.GetProtocolAssemblyFile(manifest) ?? "none"));
                try
                {
                    Console.WriteLine("  path: " + DeploymentAndRegistryFdt3.GetAssemblyPath(manifest.AssemblyInfo, log));
                }
                catch (OEMFDTContainer.Runtime.Exceptions.FdtInteropException e)
                {
                    Console.WriteLine("  error: " + e.Message);
                    missing++;
                }
            }
            return missing == 0 ? 0 : 1;
        }
    }

    /// <summary>The frame's event log: writes each runtime event to the console.</summary>
    internal sealed class ConsoleLog : ILoggingAspectProvider, IEventLoggingAspect
    {
        public IEventLoggingAspect EventLoggingAspect => this;

        public void LogEvent(LogEvent logEvent)
        {
            LogEvent(logEvent.Type, logEvent.Source, logEvent.Message);
        }

        public void LogEvent(LogEventTypeEnum eventType, string source, string message)
        {
            Console.WriteLine("  [" + eventType + "] " + message);
        }
    }
}
