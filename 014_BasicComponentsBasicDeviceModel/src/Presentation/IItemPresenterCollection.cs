/*
 * Non-generic ICollection of presenters with an int indexer typed as IItemPresenter, so callers
 * need no cast.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("E3D35691-71AC-4f73-91B0-1A0A0A844142")]
	public interface IItemPresenterCollection : ICollection
	{
		IItemPresenter this[int index] { get; }
	}
}
