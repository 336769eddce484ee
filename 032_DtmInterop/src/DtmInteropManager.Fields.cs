using OEMFDTContainer.DtmRuntime;

internal sealed partial class DtmInteropManager
{
    /// <summary>The interop factories for FDT 1.2 callers, by the DTM's FDT version.</summary>
    private readonly InteropFactoryRegistry<IDtmInteropFactoryFdt1> _fdt1Factories;
}
