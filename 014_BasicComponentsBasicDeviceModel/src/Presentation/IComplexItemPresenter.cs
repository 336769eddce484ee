/*
 * COM-visible item presenter that also exposes its nested presenters through the SubPresenters
 * collection.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("137D6B57-1472-4ded-B0C0-DFE537F49366")]
	public interface IComplexItemPresenter : IItemPresenter
	{
		IItemPresenterCollection SubPresenters { get; }
	}
}
