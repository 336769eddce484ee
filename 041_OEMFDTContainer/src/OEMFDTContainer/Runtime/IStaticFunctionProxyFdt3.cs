namespace OEMFDTContainer.Runtime
{
    #region Using Directives

    using System;

    using Fdt;
    using Fdt.Dtm.Functions;

    #endregion

    /// <summary>
    ///   <para>This interface was added for internal reasons and not specified by the FDT standard.</para>
    /// <para>
    /// Proxy class that allows the communication with a StaticFunction instance running within the DTM
    /// This should remain internal and be considered as internal/temporary.</para>
    /// </summary>
    public interface IStaticFunctionProxyFdt3 : IDisposable
    {
        /// <summary>
        /// Gets the tag of the DTM StaticFunction instance that is proxied.
        /// </summary>
        Guid StaticFunctionTag { get; }

        /// <summary>
        /// Gets the StaticFunctionInfo that this StaticFunction is proxy for.
        /// </summary>
        StaticFunctionInfo StaticFunctionInfo { get; }

        /// <summary>
        ///   <para>This property was added for internal reasons and not specified by the FDT 2.0 standard.</para>
        /// <para>
        /// Gets the object that defines available events.
        /// This should remain internal and be considered as internal/temporary.</para>
        /// </summary>
        IStaticFunctionEventsFdt3 Events { get; }

        /// <summary>
        /// Start the execution of this function instance.
        /// </summary>
        /// <param name="functionId">Id of the function to be executed.</param>
        /// <param name="arguments">The arguments that the function might need for execution.</param>
        void Execute(int functionId, FdtList<FunctionArgument> arguments);

        /// <summary>
        /// Cancel an ongoing execution of this function instance.
        /// </summary>
        void CancelExecute();
    }
}
