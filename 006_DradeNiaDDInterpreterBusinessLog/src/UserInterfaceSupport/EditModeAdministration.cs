/*
 * Adapts IEditModeAdministration onto the root menu's own edit-mode administration. It also offers
 * SignalStatusChanged, which forwards a status change to the user interface's notification sink
 * and logs any exception the sink throws instead of propagating it.
 */
using System;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
	internal class EditModeAdministration : IEditModeAdministration
	{
		public EditModeAdministration(
			RootMenu rootMenu,
			IUserInterface managedUserInterface,
			ILoggingService loggingService)
		{
			this._loggingService = loggingService;
			this._rootMenu = rootMenu;
			this._managedUserInterface = managedUserInterface;
		}

		#region IEditModeAdministration Member

		public void TriggerStatusRefreshForApartmentMembers()
		{
			// Pure delegation, so rootMenu and its EditModeAdministration must be non-null when
			// this is called.
			this._rootMenu.EditModeAdministration.TriggerStatusRefreshForApartmentMembers();
		}

		#endregion

		internal void SignalStatusChanged(StatusChangeKind kindOfChange, string details)
		{
			// No user interface or no Notification sink means the status change is dropped without
			// error.
			if (this._managedUserInterface == null)
			{
				return;
			}
			try
			{
				if (this._managedUserInterface.Notification != null)
				{
					this._managedUserInterface.Notification.OnStatusChanged(kindOfChange, details);
				}
			}
			catch (Exception e)
			{
				this._loggingService.LogException(e, this.GetType().FullName);
			}
		}

		#region Fields

		private readonly ILoggingService _loggingService;
		private readonly IUserInterface _managedUserInterface;
		private readonly RootMenu _rootMenu;

		#endregion
	}
}
