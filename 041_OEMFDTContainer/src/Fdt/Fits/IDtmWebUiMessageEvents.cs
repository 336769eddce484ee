namespace Fdt.Fits
{
    #if !MANAGED_CODE
    using FdtExtensionMethods;
    using System.Drawing.Design;
    #endif

    /// <summary>
    /// Events from the DTM
    /// </summary>
    #if !MANAGED_CODE
    [DateAndRevision(20190621, 02)]
    #endif
    public interface IDtmWebUiMessageEvents
    {
        /// <summary>
        /// A DTM specific event occured. Review the data array to be
        /// send back (possible response/function invocation);
        /// </summary>
        void DtmSpecificEventOccured(DtmWebUiMessage[] data);

        /// <summary>
        /// Called when a transaction has been closed without commit.
        /// All changes has been discarded.
        /// </summary>
        void TransactionClosed();

        /// <summary>
        /// Call after a successfull commit. Contains a set of applied changes.
        /// If the array is empty/none all changes has been applied.
        /// </summary>
        /// <param name="data">Modified data subsets. If none, all changes has been applied commited.</param>
        void TransactionCommitted(FdtFitsDataSubSetInfo[] data);

        /// <summary>
        /// A transaction has been started by the DTM.
        /// If a transaction exists the open call is atomic and a
        /// transaction is closed.
        /// </summary>
        void TransactionStarted();
    }

    #if MANAGED_CODE
    internal static class Fdt3DeclarationParserCheck_IDtmWebUiMessageEvents
    {
         static Fdt3DeclarationParserCheck_IDtmWebUiMessageEvents()
        {
            var dummy = default(IDtmWebUiMessageEvents);
        }
    }
    #endif
}
