using System.Reflection;

[assembly: AssemblyVersion(QuaneVel.PWVersion.CVERSION)]  // main assembly
[assembly: AssemblyFileVersion(QuaneVel.PWVersion.CVERSION)]
[assembly: AssemblyProduct(QuaneVel.PWVersion.CPRODUCT)]
[assembly: AssemblyCompany(QuaneVel.PWVersion.CCOMPANY)]
[assembly: AssemblyCopyright(QuaneVel.PWVersion.CCOPYRIGHT)]
[assembly: AssemblyInformationalVersion(QuaneVel.PWVersion.CVERSION)]
#pragma warning disable 436
namespace QuaneVel
{
    internal static class PWVersion
    {
        /// <summary>
        /// Used for the assembly, file and informational versions, so each part must stay numeric.
        /// </summary>
        public const string CVERSION = "6.0.0.26";
        public const string CCOMPANY = "QuaneVel Consortium e.V.";

        public const string CPRODUCT = "QuaneVel 5.0";
        public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
    }
}
#pragma warning restore 436
