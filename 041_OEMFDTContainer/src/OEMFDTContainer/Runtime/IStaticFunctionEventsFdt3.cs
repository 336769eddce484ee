namespace OEMFDTContainer.Runtime
{
    #region Using Directives


    using Fdt;

    #endregion

    /// <summary>
    ///   <para>This interface was added for internal reasons and not specified by the FDT 2.0 standard.</para>
    ///   <para>
    /// Defines events that a StaticFunction instance might create while it is executed.
    /// This should remain internal and be considered as internal/temporary.</para>
    /// </summary>
    public interface IStaticFunctionEventsFdt3
    {
        /// <summary>
        /// Raised when the static function proxy is disposed.
        /// </summary>
        event DisposedEventHandler Disposed;

        /// <summary>
        /// Raised when the static function proxy has new progress information.
        /// </summary>
        event StaticFunctionProgressEventHandlerFdt3 StaticFunctionProgress;

        /// <summary>
        /// Raised when the static function proxy has finished execution.
        /// The result of the Execute is included as event arguments.
        /// </summary>
        event StaticFunctionFinishedEventHandlerFdt3 StaticFunctionFinished;
    }
}
