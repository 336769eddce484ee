using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;

namespace IxmeLix5
{
    /// <summary>Waits for the frame's message box and modal windows.</summary>
    public static partial class AsyncActionHelper
    {
        public static QuaneVelEnumMessageReturn ShowMessageBox(IQuaneVelUIKernel kernel, IQuaneVelDescriptor source, string message, string title, QuaneVelEnumMessageTypes typ)
        {
            return kernel.EndShowMessageBox(kernel.BeginShowMessageBox(clsGuid.GetGuid(), source, message, title, typ, null, null));
        }

        public static string ShowModalWindow(IQuaneVelUIKernel kernel, IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType typ, string typinfo, IQuaneVelProjectNode node)
        {
            return kernel.EndShowModalWindow(kernel.BeginShowModalWindow(clsGuid.GetGuid(), source, typ, typinfo, node, null, null));
        }
    }
}
