using System;
using System.Runtime.Serialization;
using Fdt.Datatypes;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Data class for host window references. A host window is a dynamically
	/// created window that is owned by FDT so the frame can handle it as a child
	/// window.
	/// </summary>
	[DataContract]
	public class HostWindowReference : FdtDatatype<HostWindowReference>
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public HostWindowReference()
		{
			
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public HostWindowReference(Guid reference)
		{
			// The Guid is the window's only identity; a host window is found again by this value
			// alone.
			Reference = reference;
		}

		/// <summary>
		/// Globally unique identifier saying which host window this is.
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid Reference { get; set; }
	}
}
