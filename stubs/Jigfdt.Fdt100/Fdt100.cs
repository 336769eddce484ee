// Stand-in for the FDT 1.2 COM interfaces (interop assembly Jigfdt.Fdt100): the DTM, channel and
// communication interfaces that the FDT 1.2 DtmRuntime contracts (037) pass around.
namespace Jigfdt.Fdt100
{
    /// <summary>The FDT 1.2 DTM COM object.</summary>
    public partial interface IDtm
    {
    }

    /// <summary>An FDT 1.2 channel of a DTM.</summary>
    public partial interface IFdtChannel
    {
    }

    /// <summary>FDT 1.2 communication offered by a communication channel.</summary>
    public partial interface IFdtCommunication
    {
    }
}
