using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // Implementation of IMenu.
    public class Menu : ItemPresenterGroup, IMenu
    {
        private readonly MenuItemCollection _menuItems;
        private readonly MenuItemCollection _orderedSubMenusAndMenuItems;
        private readonly MenuCollection _subMenus;

        public IMenuItemCollection MenuItems
        {
            get { return _menuItems; }
        }

        public string NameTxt
        {
            get { return Name; }
        }

        public IMenuItemCollection OrderedSubMenusAndMenuItems
        {
            get { return _orderedSubMenusAndMenuItems; }
        }

        public IMenuCollection SubMenus
        {
            get { return _subMenus; }
        }

        /// <summary>
        /// Initializes the menu.
        /// </summary>
        /// <param name="deviceModelInfrastructure">Reference to the device model infrastructure.</param>
        internal Menu(IDeviceModelInfrastructure deviceModelInfrastructure)
            : base(deviceModelInfrastructure)
        {
            _menuItems = new MenuItemCollection();
            _orderedSubMenusAndMenuItems = new MenuItemCollection();
            _subMenus = new MenuCollection();
        }

        /// <summary>
        /// The item is appended to both item lists and both presenter lists, keeping their indexes
        /// aligned. ReplaceMenuItemWithinCollection depends on that alignment.
        /// </summary>
        internal void AddMenuItemToCollection(IMenuItem menuItem)
        {
            _menuItems.Add(menuItem);
            _orderedSubMenusAndMenuItems.Add(menuItem);
            var menuItemPresenter = menuItem as IItemPresenter;
            // A non-presenter item adds null to the presenter lists so the indexes stay aligned.
            PresentersInternal.Add(menuItemPresenter);
            OrderedChildPresenterGroupsAndPresentersInternal.Add(menuItemPresenter);
        }

        internal void AddMenuToCollection(Menu menu)
        {
            // Submenus are unique by Id. A second menu with the same Id is ignored and the first
            // one is kept.
            if (_subMenus.ContainsKey(menu.Id))
            {
                // If it is the command branch, it can be, that the menu occurs multiple time.
                // In this case we use the existing one.
                return;
            }

            _subMenus.Add(menu.Id, menu);
            _orderedSubMenusAndMenuItems.Add(menu);
            ChildPresenterGroupsInternal.Add(menu.Id, menu);
            OrderedChildPresenterGroupsAndPresentersInternal.Add(menu);
        }

        /// <summary>
        /// This function replaces a single menuItem within the lists with another item. 
        /// This function shall only be used from the wrapper class HandlingToolsProcessDataVariableClassAdapter.
        /// </summary>
        /// <param name="oldItem">Item to be replaced within the collections.</param>
        /// <param name="newItem">New item that shall be the replacement of the old one within the collections.</param>
        internal void ReplaceMenuItemWithinCollection(IMenuItem oldItem, IMenuItem newItem)
        {
            var newItemPresenter = newItem as IItemPresenter;

            // Every occurrence is replaced, not just the first. Index i in _menuItems maps to the
            // same index in PresentersInternal only while items are added solely through
            // AddMenuItemToCollection.
            for (var i = 0; i < _menuItems.Count; i++)
            {
                if (_menuItems[i] == oldItem)
                {
                    _menuItems.Replace(i, newItem);
                    PresentersInternal.Replace(i, newItemPresenter);
                }
            }

            // Submenus share this ordered list, so the index here differs from the one in the loop
            // above.
            for (var i = 0; i < _orderedSubMenusAndMenuItems.Count; i++)
            {
                if (_orderedSubMenusAndMenuItems[i] == oldItem)
                {
                    _orderedSubMenusAndMenuItems.Replace(i, newItem);
                    OrderedChildPresenterGroupsAndPresentersInternal.Replace(i, newItemPresenter);
                }
            }
        }
    }
}
