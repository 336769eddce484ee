namespace Fdt.ClrExtension.Common.Messages
{
    /// <summary>
    /// Method type.
    /// </summary>
    public enum MethodType
    {
        /// <summary>
        /// Undefined method type.
        /// </summary>
        Undefined,

        /// <summary>
        /// Synchronous method type.
        /// </summary>
        SynchronousMethod,

        /// <summary>
        /// Property get method type.
        /// </summary>
        PropertyGet,

        /// <summary>
        /// Property set method type.
        /// </summary>
        PropertySet,

        /// <summary>
        /// Raise event method type
        /// </summary>
        RaiseEvent,

        /// <summary>
        /// Async begin method type.
        /// </summary>
        AsyncBegin,

        /// <summary>
        /// Invoke callback method type.
        /// </summary>
        InvokeCallback,

        /// <summary>
        /// Async callback method type.
        /// </summary>
        AsyncCallback,

        /// <summary>
        /// Async end method type.
        /// </summary>
        AsyncEnd,

        /// <summary>
        /// Async progress method type.
        /// </summary>
        AsyncProgress,

        /// <summary>
        /// Async cancel method type.
        /// </summary>
        AsyncCancel
    }
}
