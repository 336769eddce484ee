/*
 * Creates the runtime's type resolver, a LoggingTypeResolver bound to the given logging aspect
 * provider.
 */
using OEMFDTContainer.Runtime;
using System;
using System.Collections.Concurrent;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    #region  Using Directives

    #endregion
    
    #region Type UtilitiesFdt3Factory
    public static class UtilitiesFdt3Factory
    {
        #region Constructors and Finalizer
        
        /// <summary>
        /// Each call returns a new instance; nothing is shared between calls.
        /// </summary>
        public static DtmRuntime.ITypeResolver CreateTypeResolver(ILoggingAspectProvider loggingAspectProvider)
		{
			return new LoggingTypeResolver(loggingAspectProvider);
		}
        #endregion
    }
    #endregion
}
