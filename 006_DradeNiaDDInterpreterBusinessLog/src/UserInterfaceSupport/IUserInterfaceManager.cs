namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   /// <summary>
   /// This object is associated to one user interface instance.
   /// </summary>
   internal interface IUserInterfaceManager
   {
      #region Public

      /// <summary>
      /// Gets the command sink (service to carry out commands).
      /// </summary>
      ICommandSink CommandSink { get; }

      /// <summary>
      /// Gets the edit mode administration (exchange of edit_mode tokens).
      /// </summary>
      BasicComponents.BasicDeviceModel.Presentation.IEditModeAdministration EditModeAdministration { get; }

      /// <summary>
      /// Gets the event monitor service.
      /// </summary>
      BusinessLogic.DeviceCommunication.IEventMonitorService EventMonitorService { get; }

      /// <summary>
      /// Gets the user interface which is managed by this object (can be null).
      /// </summary>
      IUserInterface ManagedUserInterface { get; }

      /// <summary>
      /// Gets or sets the flag if managed user interface (if any) is initialized or not
      /// </summary>
      bool ManagedUserInterfaceInitialized { get; set; }

      /// <summary>
      /// Gets the presentation provider.
      /// </summary>
      IPresentationProvider PresentationProvider { get; }

      /// <summary>
      /// Gets the status provider.
      /// </summary>
      IStatusProvider StatusProvider { get; }

      /// <summary>
      /// Gets the user interface function.
      /// </summary>
      UserInterfaceFunction UserInterfaceFunction { get; }

      #endregion Public
   }
}
