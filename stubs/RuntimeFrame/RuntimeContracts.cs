// Stand-in for the container engine (RuntimeFrame): contracts the CLR extension (009) names
// without calling members on them.
namespace OEMFDTContainer.DtmRuntime
{
    /// <summary>Controls the creation of child (surrogate) processes.</summary>
    public partial interface IChildProcessManager
    {
    }
}

namespace OEMFDTContainer.Runtime.Callbacks
{
    /// <summary>The frame's status bar and busy state as a hosted UI sees them.</summary>
    public partial interface IUiStatusFacade
    {
    }
}
