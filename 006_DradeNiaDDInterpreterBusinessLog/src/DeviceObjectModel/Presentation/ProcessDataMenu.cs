using BasicComponents.BasicDeviceModel;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// Defines a presenter that provides presenters for the processdata menu and its sub menus
	/// </summary>
	internal class ProcessDataMenu : ItemPresenterGroup, IProcessDataMenu
	{
		#region Members

		/// <summary>
		/// Holds the process data input menu
		/// </summary>
		private Menu _processDataInputMenu;

		/// <summary>
		/// Holds the process data output menu
		/// </summary>
		private Menu _processDataOutputMenu;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the input processdata menu
		/// </summary>
		public IMenu ProcessDataInputMenu
		{
			get
			{
				return _processDataInputMenu;
			}
		}

		/// <summary>
		/// Gets the output processdata menu
		/// </summary>
		public IMenu ProcessDataOutputMenu
		{
			get
			{
				return _processDataOutputMenu;
			}
		}

		#endregion

		#region Ctors

		/// <summary>
		/// Initializes a ProcessDataMenu.
		/// </summary>
		/// <param name="deviceModelInfrastructure"></param>
		internal ProcessDataMenu(IDeviceModelInfrastructure deviceModelInfrastructure)
			: base(deviceModelInfrastructure)
		{
		}

		#endregion

		#region Resource Access

		/// <summary>
		/// Sets accessrights according to the new userole.
		/// </summary>
		/// <param name="newUserRole"></param>
		internal void AdjustAccessRights(UserRole newUserRole)
		{
			// Only the output menu is adjusted; the input menu keeps whatever rights it already
			// has, and nothing happens before an output menu has been set.
			if (_processDataOutputMenu != null)
			{
				// Supplier and Maintenance may write output process data; every other role gets
				// read-only access.
				if (newUserRole == UserRole.Specialist ||
					newUserRole == UserRole.Maintenance)
				{
					PublishAccessRights(ItemAccessRights.ReadWrite, _processDataOutputMenu);
				}
				else
				{
					PublishAccessRights(ItemAccessRights.ReadOnly, _processDataOutputMenu);
				}
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Sets the InputMenu
		/// </summary>
		/// <param name="menu"></param>
		internal void SetProcessDataInputMenu(Menu menu)
		{
			_processDataInputMenu = menu;
			// Setting a menu twice adds it twice; the keyed collection below will throw on a
			// repeated menu id.
			AddMenuToCollection(menu);
		}

		/// <summary>
		/// Sets the OutputMenu
		/// </summary>
		/// <param name="menu"></param>
		internal void SetProcessDataOutputMenu(Menu menu)
		{
			_processDataOutputMenu = menu;
			AddMenuToCollection(menu);
		}

		private void AddMenuToCollection(Menu menu)
		{
			// The keyed map and the ordered list must stay in step, so both are filled in the same
			// place; the list keeps the order in which the menus were set.
			ChildPresenterGroupsInternal.Add(menu.Id, menu);
			OrderedChildPresenterGroupsAndPresentersInternal.Add(menu);
		}
		#endregion
	}
}
