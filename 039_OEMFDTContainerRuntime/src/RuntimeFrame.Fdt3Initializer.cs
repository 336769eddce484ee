/*
 * Lets the current AppDomain find the assembly whose simple name is RuntimeFrame when normal
 * loading fails. Initialize registers the resolve handler. On each request, the handler reuses a
 * loaded copy if one exists, or otherwise loads the DLL from the highest "3."-prefixed folder
 * under the common application data directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace OEMFDTContainer.Runtime
{
    public class RuntimeFrameFdt3Initializer
    {
        public static void Initialize(bool loadProtocolAssemblies = false)
        {
           
            try
            {
                // Each call adds the handler again, so calling Initialize twice registers it
                // twice.
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainOnAssemblyResolve;
            }
            catch (FileNotFoundException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
        }

        private static string GetProtocolPath()
        {
            // Folders are ordered as strings and the last is taken, so between "3.2" and "3.10"
            // the folder "3.2" wins. The method returns null if no folder matches.
            return Directory
                .EnumerateDirectories(Path.Combine(Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Cyvaria"), "OEMFDTContainer"))
                .Where(d => Path.GetFileName(d).StartsWith("3.", System.StringComparison.InvariantCultureIgnoreCase))
                .OrderBy(d => d).Reverse().FirstOrDefault();
        }

        private static Assembly CurrentDomainOnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (IsDesiredAssembly(args.Name))
            {
                // Returning an already loaded assembly keeps a second copy from being loaded.
                var assembly = AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(a => IsDesiredAssembly(a.FullName));
                if (assembly == null)
                {
                    var protocolPath = GetProtocolPath();
                    if (protocolPath == null)
                    {
                        return null;
                    }
                    // The RuntimeFrame subfolder is preferred, and Runtime is the fallback when
                    // that file is absent.
                    var protocolAssemblyPath = Path.Combine(protocolPath, "RuntimeFrame", "RuntimeFrame.dll");
                    if (!File.Exists(protocolAssemblyPath))
                    {
                        protocolAssemblyPath = Path.Combine(protocolPath, "Runtime", "RuntimeFrame.dll");
                    }
                    assembly = Assembly.LoadFrom(protocolAssemblyPath);
                }

                return assembly;
            }

            return null;
        }

        private static bool IsDesiredAssembly(string name)
        {
            // Only the text before the first comma is compared, ignoring case, so any version,
            // culture or key matches.
            return name.Split(',').First().Equals("RuntimeFrame", System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
