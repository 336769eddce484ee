using System.Collections;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
	/// <summary>
	/// represents a collection of IParameter objects for the ease of use in a for each loop
	/// </summary>
	/// <remarks>The member items can be retrieved via a standard ICollection.CopyTo method.</remarks>

	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("84A6315C-822D-4d46-8DD8-584A4F3E328A")]
	public interface IParameterCollection : ICollection
	{
		/// <summary>
		/// Adds typed indexed access on top of ICollection; the valid range is 0 up to Count minus
		/// 1.
		/// </summary>
		IParameter this[int index] { get; }
	}
}
