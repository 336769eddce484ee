using System;
using System.Runtime.Serialization;
using Fdt.Dtm.Functions;

namespace Fdt.ClrExtension
{
	/// <summary>
	/// Data class with configurations for a new host window used by a specific DTM function.
	/// The system is build to have only one window per function allowed so there can not be
	/// an additional field telling apart different window instances.
	/// </summary>
	[DataContract]
	public class HostWindowConfiguration
	{
		/// <summary>
		/// The user visiable name of the host window.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string SystemGuiLabel { get; set; }

		/// <summary>
		/// Dtm function for which the host window is loaded. At least it is used for window identification.
		/// </summary>
		[DataMember(IsRequired = true)]
		public UiFunction UiFunction { get; set; }

		/// <summary>
		/// Tag for identifying the specific DTM instance (if multiple instances are requested)
		/// on which the host window request has been issued.
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid DtmSystemTag { get; set; }

		/// <summary>
		/// If true, the window is a modal window. If false, it is a modeless window. 
		/// </summary>
		[DataMember(IsRequired = true)]
		public bool IsModal { get; set; }
	}
}
