/*
 * Checks that Fdt3NugetAssemblyCache.ResolveAssembly searches every subfolder of a protocol folder
 * and returns the highest version of a dependency, even one above the version requested, and that
 * a .dll file that is not an assembly does not stop the search. Test assemblies are emitted in a
 * throwaway domain, and the protocol folder is deleted afterwards. FdtFolders defines the
 * collection that keeps such tests from running in parallel.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using OEMFDTContainer.Runtime.Utilities.Fdt3;
using Xunit;

namespace RuntimeUtilities.Tests
{
    /// <summary>The frame's bootstrap of protocol dependencies (048); 039's part is tested in Programs.Tests.</summary>
    [Collection(FdtFolders.Name)]
    public class BootstrapTests
    {
        [Fact]
        public void ProtocolDependencyResolvesToTheHighestVersionInTheProtocolFolders()
        {
            // A unique name keeps the folder and the assembly apart from earlier runs and from
            // real dependencies.
            var name = "Dependency" + Guid.NewGuid().ToString("N");
            var protocol = Path.Combine(DeploymentAndRegistryFdt3.FDT_Protocols, name);
            try
            {
                var low = FdtFolders.Create(Path.Combine(protocol, "A.ClrInterop"));
                var high = FdtFolders.Create(Path.Combine(protocol, "B.DlrWrapper"));
                // Version 2.0 goes into B.DlrWrapper and 1.5 into A.ClrInterop; the request names
                // 1.5, yet 2.0 from the high folder is expected.
                SaveAssembly(name, new Version(2, 0, 0, 0), high);
                SaveAssembly(name, new Version(1, 5, 0, 0), low);
                // A .dll that is not an assembly must be skipped rather than making the resolution
                // fail.
                File.WriteAllText(Path.Combine(low, "NotAnAssembly.dll"), "text");

                var assembly = Fdt3NugetAssemblyCache.ResolveAssembly(new AssemblyName(name + ", Version=1.5.0.0"));

                Assert.Equal(new Version(2, 0, 0, 0), assembly.GetName().Version);
                Assert.Equal(Path.Combine(high, name + ".dll"), assembly.Location);
            }
            finally
            {
                // Removes the whole protocol folder, with both versions and the text file.
                Directory.Delete(protocol, true);
            }
        }

        /// <summary>Builds the assembly file in a domain of its own, so this domain never holds it.</summary>
        private static void SaveAssembly(string name, Version version, string directory)
        {
            // The child domain uses this domain's base directory so DoCallBack can load
            // EmitAssembly there.
            var domain = AppDomain.CreateDomain("emit", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            domain.SetData("name", new AssemblyName(name) { Version = version });
            domain.SetData("directory", directory);
            domain.DoCallBack(EmitAssembly);
            AppDomain.Unload(domain);
        }

        private static void EmitAssembly()
        {
            var name = (AssemblyName)AppDomain.CurrentDomain.GetData("name");
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, (string)AppDomain.CurrentDomain.GetData("directory"));
            // Defines one public type so the saved module contains a type.
            builder.DefineDynamicModule(name.Name, name.Name + ".dll").DefineType("Marker", TypeAttributes.Public).CreateType();
            builder.Save(name.Name + ".dll");
        }
    }

    /// <summary>Tests that write below the fixed FDT folders of the machine run one at a time.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class FdtFolders
    {
        /// <summary>
        /// Collection name that test classes writing below the FDT folders put in their
        /// [Collection] attribute.
        /// </summary>
        public const string Name = "FDT folders";

        /// <summary>
        /// Returns the path so a caller can create the folder and use it in one expression.
        /// </summary>
        public static string Create(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
