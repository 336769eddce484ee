using System.Text;
using OEMFDTContainer.Runtime.Utilities.Fdt2;
using Xunit;

namespace RuntimeUtilities.Tests
{
    /// <summary>The FDT 2 assembly-name version fixing (047).</summary>
    public class Fdt2DatatypeTests
    {
        private const string Fixed = "Fdt.Deployment.Version, Fdt.Deployment, Version=4.0.0.0, Culture=neutral, PublicKeyToken=d2cac75824c32a37";

        [Fact]
        public void FdtDeploymentVersionsAreSetTo40InStringsAndBuffers()
        {
            var name = "List`1[[" + Fixed.Replace("4.0.0.0", "4.3.2.7") + "]]";
            var buffer = Encoding.ASCII.GetBytes("a " + Fixed.Replace("4.0.0.0", "4.1.5.9") + " b");

            Fdt2DatatypeHelper.FixFdtAssemblyNameToFdt20(buffer);

            // Inside a generic type name only the version is replaced; the rest of the name is
            // kept.
            Assert.Equal("List`1[[" + Fixed + "]]", Fdt2DatatypeHelper.FixFdtAssemblyNameToFdt20(name));
            Assert.Equal("a " + Fixed + " b", Encoding.ASCII.GetString(buffer));
            Assert.Null(Fdt2DatatypeHelper.FixFdtAssemblyNameToFdt20((string)null));
            // Only Fdt.Deployment names are changed; another assembly keeps its version.
            Assert.Equal("Other, Version=4.3.2.7", Fdt2DatatypeHelper.FixFdtAssemblyNameToFdt20("Other, Version=4.3.2.7"));
        }

        [Fact]
        public void MultiDigitVersionInABufferIsZeroedAtItsOwnLength()
        {
            var buffer = Encoding.ASCII.GetBytes("a " + Fixed.Replace("4.0.0.0", "4.12.5.9") + " b");

            Fdt2DatatypeHelper.FixFdtAssemblyNameToFdt20(buffer);

            Assert.Equal("a " + Fixed.Replace("4.0.0.0", "4.00.0.0") + " b", Encoding.ASCII.GetString(buffer));
        }
    }
}
