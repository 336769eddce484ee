/*
 * Presenter groups looked up by string id instead of index. ContainsKey lets callers check an id
 * before using the indexer.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("3602B671-5D37-45a8-92D2-B8CC7972AC18")]
	public interface IItemPresenterGroupCollection : ICollection
	{
		IItemPresenterGroup this[string id] { get; }
		bool ContainsKey(string id);
	}
}
