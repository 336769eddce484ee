namespace Fdt.ClrExtension.Common.Messages.PassThroughInvocation
{
    /// <summary>
    /// The proxy object returned from pass-through invocation need to be encapsluated in to an intermediate proxy object, 
    /// </summary>
    public class IntermediateProxyInfo
    {
        /// <summary>
        /// Initialize the Intermediate proxy type.
        /// </summary>
        /// <param name="objectReference">Object reference.</param>
        /// <param name="remoteProxy">Remote proxy object.</param>
        public IntermediateProxyInfo(ObjectReference objectReference, object remoteProxy)
        {
            this.ObjectReference = objectReference;
            this.RemoteProxy = remoteProxy;
        }
        
        /// <summary>
        /// The ObjectReference object.
        /// </summary>
        public ObjectReference ObjectReference { get; set; }
        
        /// <summary>
        /// The remote proxy object.
        /// </summary>
        public object RemoteProxy { get; set; }        
    }
}
