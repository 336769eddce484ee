using System;
using System.Runtime.Serialization;
using Fdt.Exceptions;

namespace Fdt.ClrExtension.Exceptions
{
	/// <summary>
	/// Exception that is thrown in case of CLR Extension issues.
	/// </summary>
	[Serializable]
	public class ClrExtensionException : FdtException
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ClrExtensionException()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ClrExtensionException(string message) : base(message)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public ClrExtensionException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ClrExtensionException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
