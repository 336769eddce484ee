// Stand-in for the FDT 1.2 COM interfaces (interop assembly Jigfdt.Fdt100): the DTM ActiveX user
// interface control contract that a frame calls on a DTM's user interface (used by 007).
namespace Jigfdt.Fdt100
{
    /// <summary>An FDT 1.2 DTM user interface control, opened by the frame for one function call.</summary>
    public partial interface IDtmActiveXControl
    {
        /// <summary>Starts the control for the function call (FDT function-call XML) of the DTM.</summary>
        bool Init(string invokeId, string functionCall, IDtm dtm);

        /// <summary>Ends the control's work before the frame releases it.</summary>
        bool PrepareToRelease();
    }
}
