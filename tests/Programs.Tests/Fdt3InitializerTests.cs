/*
 * Checks that after RuntimeFrameFdt3Initializer.Initialize, requests for the RuntimeFrame assembly
 * load the copy from the highest 3.x version folder under common application data, found here in a
 * Runtime subfolder rather than RuntimeFrame. Empty RuntimeFrame assemblies with versions 3.998
 * and 3.999 are emitted into two such folders, and both folders are deleted afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using OEMFDTContainer.Runtime;
using Xunit;

namespace Programs.Tests
{
    public class Fdt3InitializerTests
    {
        // Made in a domain of its own, so that this domain has no RuntimeFrame loaded yet.
        private static void MakeRuntimeFrame(string folder, string version)
        {
            // The child domain uses this test assembly's folder as its base, so DoCallBack can
            // load Make there.
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(Fdt3InitializerTests).Assembly.Location) };
            var domain = AppDomain.CreateDomain("make", null, setup);
            // SetData carries the folder and version strings across the domain boundary for Make
            // to read.
            domain.SetData("folder", folder);
            domain.SetData("version", version);
            domain.DoCallBack(Make);
            AppDomain.Unload(domain);
        }

        private static void Make()
        {
            string folder = (string)AppDomain.CurrentDomain.GetData("folder");
            string version = (string)AppDomain.CurrentDomain.GetData("version");
            Directory.CreateDirectory(folder);
            // The version set here is what the test reads back to tell which folder was chosen.
            var name = new AssemblyName("RuntimeFrame") { Version = new Version(version) };
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
            builder.DefineDynamicModule("RuntimeFrame.dll", "RuntimeFrame.dll");
            builder.Save("RuntimeFrame.dll");
        }

        [Fact]
        public void ResolvesRuntimeFrameFromNewest3FolderWithRuntimeFallback()
        {
            string product = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Cyvaria", "OEMFDTContainer");
            string older = Path.Combine(product, "3.998"), newest = Path.Combine(product, "3.999");
            try
            {
                MakeRuntimeFrame(Path.Combine(older, "RuntimeFrame"), "3.998.0.0");
                MakeRuntimeFrame(Path.Combine(newest, "Runtime"), "3.999.0.0");

                RuntimeFrameFdt3Initializer.Initialize();
                var loaded = Assembly.Load("RuntimeFrame, Version=1.0.0.0");

                Assert.Equal(new Version(3, 999, 0, 0), loaded.GetName().Version);
                // A request without a version returns the same Assembly object, so the assembly is
                // loaded only once.
                Assert.Same(loaded, Assembly.Load("RuntimeFrame"));
            }
            finally
            {
                // Each folder is deleted only if it exists, so cleanup does not throw when
                // creating it failed.
                if (Directory.Exists(older)) Directory.Delete(older, true);
                if (Directory.Exists(newest)) Directory.Delete(newest, true);
            }
        }
    }
}
