using DradeNia.DDInterpreter.BusinessLogic;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// This class provides the menu sets of the user roles and the collection of all menus
	/// </summary>
	public class UserInterfaceInfo : IUserInterfaceInfo
	{
		private MenuSet _maintenanceMenuSet;
		private MenuCollection _menus;
		private MenuSet _observerMenuSet;
		private readonly ISessionInfrastructure _sessionInfrastructure;
		private MenuSet _specialistMenuSet;

		/// <summary>
		/// Constructor of the UserInterfaceInfo
		/// </summary>
		public UserInterfaceInfo(ISessionInfrastructure sessionInfrastructure)
		{
			// All three menu sets and the collection start out empty, so getters return empty
			// objects until the setters replace them.
			_sessionInfrastructure = sessionInfrastructure;
			_observerMenuSet = new MenuSet();
			_maintenanceMenuSet = new MenuSet();
			_specialistMenuSet = new MenuSet();
			_menus = new MenuCollection();
		}

		/// <summary>
		/// Sets the maintenance MenuSet
		/// </summary>
		public void SetMaintenanceMenuSet(MenuSet menuSet)
		{
			_maintenanceMenuSet = menuSet;
		}

		/// <summary>
		/// Sets the collection of all menus
		/// </summary>
		public void SetMenuCollection(MenuCollection menuCollection)
		{
			_menus = menuCollection;
		}

		/// <summary>
		/// Sets the observer MenuSet
		/// </summary>
		public void SetObserverMenuSet(MenuSet menuSet)
		{
			_observerMenuSet = menuSet;
		}

		/// <summary>
		/// Sets the specialist MenuSet
		/// </summary>
		public void SetSpecialistMenuSet(MenuSet menuSet)
		{
			_specialistMenuSet = menuSet;
		}

		#region IUserInterfaceInfo Members

		/// <summary>
		/// This property holds the menu set of the current user role
		/// </summary>
		public IMenuSet CurrentMenuSet
		{
			get
			{
				// The role is read from the session on every access, so a role change takes effect
				// on the next read.
				var userRole = _sessionInfrastructure.Settings.UserRole;
				return GetMenuSet(userRole);
			}
		}

		/// <summary>
		/// Retrieve the MenuSet of a given UserRole
		/// </summary>
		/// <param name="userRole">The specific UserRole</param>
		/// <returns>The menu set of the specified user role</returns>
		public IMenuSet GetMenuSet(UserRole userRole)
		{
			// Any role other than Maintenance, Observer or Specialist yields null.
			IMenuSet set = null;

			if (userRole == UserRole.Maintenance)
			{
				set = _maintenanceMenuSet;
			}
			else if (userRole == UserRole.Observer)
			{
				set = _observerMenuSet;
			}
			else if (userRole == UserRole.Specialist)
			{
				set = _specialistMenuSet;
			}

			return set;
		}

		/// <summary>
		/// This property holds the collection of all menus
		/// </summary>
		public IMenuCollection MenuCollection
		{
			get
			{
				return _menus;
			}
		}

		#endregion
	}
}
