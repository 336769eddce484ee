using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmInterop.Fdt2From3
{
    public partial class DtmInteropFactoryFdt2From3
    {
        /// <summary>The runtime aspects handed to Initialize; the channel proxies use them.</summary>
        private IBaseAspects _baseAspects;
    }
}
