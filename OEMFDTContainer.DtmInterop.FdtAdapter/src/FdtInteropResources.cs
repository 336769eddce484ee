/*
 * Gives the adapters' texts by resource name from the assembly's embedded FdtInteropResources; a
 * name with no entry comes back as the name itself.
 */
using System.Resources;

namespace OEMFDTContainer.DtmInterop.FdtAdapter
{
    /// <summary>Texts of the interop adapters, read from FdtInteropResources.resx.</summary>
    public static class FdtInteropResources
    {
        /// <summary>
        /// Unlike the other members, this holds the resource name, not its text; pass it to
        /// GetString to get the text.
        /// </summary>
        public const string DTM_INTERNAL_NO_FACTORY = nameof(DTM_INTERNAL_NO_FACTORY);

        private static readonly ResourceManager Resources =
            new ResourceManager("OEMFDTContainer.DtmInterop.FdtAdapter.FdtInteropResources", typeof(FdtInteropResources).Assembly);

        public static string MUST_BE_OF_TYPE_PARAM => GetString(nameof(MUST_BE_OF_TYPE_PARAM));

        public static string DTM_TOPOLOGY_FAILED => GetString(nameof(DTM_TOPOLOGY_FAILED));

        public static string GetString(string name) => Resources.GetString(name) ?? name;
    }
}
