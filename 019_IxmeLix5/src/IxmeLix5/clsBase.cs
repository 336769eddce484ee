using IxmeLix.Language.Classes.General;

namespace IxmeLix5
{
    /// <summary>The disposable base of the QuaneVel classes: the language classes' BaseClass (Dispose(bool) runs once).</summary>
    public abstract partial class clsBase : BaseClass
    {
    }
}
