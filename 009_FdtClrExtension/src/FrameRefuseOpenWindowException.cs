using System;
using System.Runtime.Serialization;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Exception for signaling that a host window could not be opened as it was refused by the frame.
	/// </summary>
	[Serializable]
	public class FrameRefuseOpenWindowException : Exception
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public FrameRefuseOpenWindowException()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public FrameRefuseOpenWindowException(string message) : base(message)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public FrameRefuseOpenWindowException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		protected FrameRefuseOpenWindowException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
