// Stand-in for the FDT 2.x .NET common components: the exception base and the CLR version name
// that the CLR extension (009) uses.
using System;
using System.Runtime.Serialization;

namespace Fdt.Deployment
{
    public partial class TargetCLR
    {
        /// <summary>The CLR version the assembly targets.</summary>
        public Version CLRVersionNumber => Version;
    }
}

namespace Fdt.Exceptions
{
    /// <summary>Base of the exceptions the FDT components throw.</summary>
    [Serializable]
    public partial class FdtException : Exception
    {
        public FdtException()
        {
        }

        public FdtException(string message) : base(message)
        {
        }

        public FdtException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected FdtException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
