using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	/// <summary>
	/// A node in a tree of groups; ParentPresenterGroup points back up the tree.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("5A6A8BEB-C30A-49ba-9465-987F1F4B1534")]
	public interface IItemPresenterGroup
	{
		/// <summary>
		/// returns true if this item presenter group is active otherwise false
		/// </summary>
		bool Active { get; }

		/// <summary>
		/// returns the child presenter groups
		/// </summary>
		IItemPresenterGroupCollection ChildPresenterGroups { get; }

		/// <summary>
		/// returns true if any item within this item presenter group has a read recommendation otherwise false
		/// </summary>
		bool HasItemsWithCyclicReadRecommendation();

		/// <summary>
		/// return an ordered collection of the presenters and presenter groups that are child of 
		/// this IItemPresenterGroup.
		/// </summary>
		IItemPresenterCollection OrderedChildPresenterGroupsAndPresenters { get; }

		/// <summary>
		/// reference to the parent item presenter group
		/// </summary>
		IItemPresenterGroup ParentPresenterGroup { get; }

		/// <summary>
		/// return a collection of IItemPresenter interfaces for all the items that belong to this given item presenter group.
		/// </summary>
		IItemPresenterCollection Presenters { get; }
	}
}
