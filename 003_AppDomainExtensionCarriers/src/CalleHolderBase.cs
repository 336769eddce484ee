/*
 * Base of the callee-side holders. Its finalizer disconnects the caller holder it was given, which
 * ties that remote object's lifetime to this holder.
 */
namespace AppDomainExtension.Carriers
{
    internal abstract class CalleHolderBase
    {
        private readonly CallerHolderBase _callerHolderBase;

        protected CalleHolderBase (CallerHolderBase callerHolderBase) { _callerHolderBase = callerHolderBase; }

        ~CalleHolderBase () { _callerHolderBase.Disconnect (); }
    }
}
