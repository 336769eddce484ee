namespace Fdt.ClrExtension.Common.Messages.PassThroughInvocation
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// This class represents the pass-through result.
    /// </summary>
    public class PassThroughResult
    {
        /// <summary>
        /// Initialize the pass-through result.
        /// </summary>
        /// <param name="result">The original invoke result from server.</param>
        /// <param name="intermediateProxies">Addtional proxy object which exists on server-side need to be dsipatched to client-side.</param>
        public PassThroughResult(InvokeResult result, IEnumerable<IntermediateProxyInfo> intermediateProxies)
        {
            this.Result = result;
            this.IntermediateProxies = new List<IntermediateProxyInfo>(intermediateProxies).AsReadOnly();
        }
        
        /// <summary>
        /// Gets the original invoke result from server.
        /// </summary>
        public InvokeResult Result { get; private set; }

        /// <summary>
        /// Gets the addtional proxy object which exists on server-side need to be dsipatched to client-side.
        /// </summary>
        public ReadOnlyCollection<IntermediateProxyInfo> IntermediateProxies { get; private set; }
    }
}
