using System;
using System.Globalization;
using System.Threading;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using static DradeNia.DDInterpreter.Constants.AdditionalSettings;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   /// <summary>
   /// Owns the root menu, status provider, command sink and edit mode administration of one
   /// connected user interface and relays communication events to it.
   /// </summary>
   internal class UserInterfaceManager : IUserInterfaceManager
   {
      #region Private constants

      private readonly string _typeName = typeof (UserInterfaceManager).FullName;

      #endregion Private constants

      #region Private data

      private CommandSink _commandSink;
      private ICommunicationManager _communicationManager;
      private UserInterfaceScope _currentScope;
      private EditModeAdministration _editModeAdministration;
      private UserInterfaceFunction _function;
      private ILoggingService _loggingService;
      private IUserInterface _managedUserInterface;
      private Boolean _managedUserInterfaceInitialized;
      private PresentationProvider _presentationProvider;
      private RootMenu _rootMenu;
      private ISessionInfrastructure _sessionInfrastructure;
      private StatusProvider _statusProvider;
      private Boolean _triedToStartWriteSynchronization;
      private Boolean _writeSynchronizationRunning;

      #endregion Private data

      #region Internal methods

      /// <summary>
      /// Order matters: the root menu must be initialized before the status provider and edit mode
      /// administration use it, and all subscriptions must exist before the created notice is sent.
      /// </summary>
      internal void Init (DeviceObjectModel.IDevice device, ISessionInfrastructure sessionInfrastructure, ICommunicationManager communicationManager, IUserInterface managedUserInterface, UserInterfaceFunction function, UserInterfaceScope initialScope)
      {
         _sessionInfrastructure = sessionInfrastructure;
         _loggingService = sessionInfrastructure.InterpreterInfrastructure.LoggingService;
         _communicationManager = communicationManager;
         _managedUserInterface = managedUserInterface;
         _function = function;
         _currentScope = initialScope;

         _presentationProvider = new PresentationProvider (sessionInfrastructure, function, initialScope, device);
         // The user interface Id is used as the access control token for edit mode.
         _rootMenu = new RootMenu (_sessionInfrastructure, _presentationProvider, OnMenuStateChanged, managedUserInterface.Id);
         _rootMenu.Initialize ();
         IUserInterfaceCommunicationTaskStatusProvider taskStatusProvider = communicationManager.UserInterfaceCommunicationTaskStatusProvider;
         IUserInterfaceCommunicationTaskService taskService = communicationManager.UserInterfaceCommunicationTaskService;
         _statusProvider = new StatusProvider (_rootMenu, initialScope, taskStatusProvider);
         _commandSink = new CommandSink (device, sessionInfrastructure, taskService, managedUserInterface, _presentationProvider);

         _presentationProvider.CurrentDeviceIdentificationInfo.DeviceVariantChanged += OnIdentificationInfoChanged;
         taskStatusProvider.ConnectionStateChanged += OnConnectionStateChanged;
         taskStatusProvider.CommunicationInProgressChanged += OnCommunicationInProgressChanged;
         taskStatusProvider.DeviceReplicationValuesAvailableChanged += OnDeviceReplicationValuesAvailableChanged;
         taskStatusProvider.CurrentProcessDataStateChanged += OnProcessDataStateChanged;
         taskStatusProvider.CurrentEventsStateChanged += OnEventsStateChanged;

         _editModeAdministration = new EditModeAdministration (_rootMenu, managedUserInterface, _loggingService);

         taskService.WriteSynchronizationStarted += OnWriteSynchronizationStarted;
         taskService.WriteSynchronizationStopped += OnWriteSynchronizationStopped;
         taskService.CommunicationTaskProgress += OnCommunicationTaskProgress;
         taskService.ReadSynchronizingVariablesStarted += OnSynchronizingChanged;
         taskService.ReadSynchronizingVariablesStopped += OnSynchronizingChanged;
         taskService.ReadSynchronizingProcessDataItemsStarted += OnSynchronizingChanged;
         taskService.ReadSynchronizingProcessDataItemsStopped += OnSynchronizingChanged;

         // The user interface learns here that a status provider now exists.
         SignalStatusChanged (StatusChangeKind.Other, String.Empty);
      }

      /// <summary>
      /// Notification failures are only logged so that an error in the UI cannot break the event
      /// source that raised the change.
      /// </summary>
      internal void SignalStatusChanged (StatusChangeKind kindOfChange, string details)
      {
         if (_managedUserInterface == null)
         {
            return;
         }
         try
         {
            if (_managedUserInterface.Notification != null)
            {
               _managedUserInterface.Notification.OnStatusChanged (kindOfChange, details);
            }
         }
         catch (Exception exc)
         {
            _loggingService.LogException (exc, GetType ().FullName);
         }
      }

      /// <summary>
      /// Every handler added in Init is removed here. Afterwards most fields are null, so events
      /// that still arrive would fail.
      /// </summary>
      internal void Terminate ()
      {
         IUserInterfaceCommunicationTaskStatusProvider taskStatusProvider = _communicationManager.UserInterfaceCommunicationTaskStatusProvider;
         IUserInterfaceCommunicationTaskService taskService = _communicationManager.UserInterfaceCommunicationTaskService;

         taskStatusProvider.CurrentProcessDataStateChanged -= OnProcessDataStateChanged;
         taskStatusProvider.CurrentEventsStateChanged -= OnEventsStateChanged;
         taskStatusProvider.CommunicationInProgressChanged -= OnCommunicationInProgressChanged;
         taskStatusProvider.DeviceReplicationValuesAvailableChanged -= OnDeviceReplicationValuesAvailableChanged;
         taskStatusProvider.ConnectionStateChanged -= OnConnectionStateChanged;
         _presentationProvider.CurrentDeviceIdentificationInfo.DeviceVariantChanged -= OnIdentificationInfoChanged;

         taskService.WriteSynchronizationStarted -= OnWriteSynchronizationStarted;
         taskService.WriteSynchronizationStopped -= OnWriteSynchronizationStopped;
         taskService.CommunicationTaskProgress -= OnCommunicationTaskProgress;
         taskService.ReadSynchronizingVariablesStarted -= OnSynchronizingChanged;
         taskService.ReadSynchronizingVariablesStopped -= OnSynchronizingChanged;
         taskService.ReadSynchronizingProcessDataItemsStarted -= OnSynchronizingChanged;
         taskService.ReadSynchronizingProcessDataItemsStopped -= OnSynchronizingChanged;

         _rootMenu.Terminate ();
         _commandSink.Dispose ();
         _commandSink = null;
         _statusProvider = null;
         _presentationProvider = null;
         _communicationManager = null;
         _managedUserInterface = null;
         _loggingService = null;
         _sessionInfrastructure = null;
      }

      #endregion Internal methods

      #region IUserInterfaceManager Members

      ICommandSink IUserInterfaceManager.CommandSink { get { return _commandSink; } }

      IEditModeAdministration IUserInterfaceManager.EditModeAdministration { get { return _editModeAdministration; } }

      /// <summary>
      /// Only the sequence and event editor scope gets the event monitor; every other scope
      /// receives null.
      /// </summary>
      IEventMonitorService IUserInterfaceManager.EventMonitorService
      {
         get
         {
            if (_currentScope == UserInterfaceScope.SequenceAndEventEditor)
            {
               return _communicationManager.EventMonitorService;
            }
            return null;
         }
      }

      IUserInterface IUserInterfaceManager.ManagedUserInterface { get { return _managedUserInterface; } }

      /// <summary>
      /// In the sequence and event editor scope, setting this also starts or stops write
      /// synchronization. This covers an Init that arrives after the device is already online.
      /// </summary>
      Boolean IUserInterfaceManager.ManagedUserInterfaceInitialized
      {
         get { return _managedUserInterfaceInitialized; }
         set
         {
            _managedUserInterfaceInitialized = value;

            // Work-around for UT5981
            if (_currentScope == UserInterfaceScope.SequenceAndEventEditor)
            {
               if (_managedUserInterfaceInitialized)
               {
                  // We have to react on late invocation of Init, UT5882
                  if (_communicationManager.UserInterfaceCommunicationTaskStatusProvider.CurrentConnectionState == BasicComponents.BasicDeviceModel.Communication.ConnectionState.Connected)
                  {
                     // Needed later (UT5981): Repeat the actions after a connection loss
                     // Otherwise the value under monitoring are not periodically updated.
                     // Additionally the flash indicators are not displayed
                     StartWriteSynchronization ();

                     // We have to initiate read synchronously otherwise problems occur when the device tool immediately terminates after the online command returned.
                     // (e.g. for ActiveX and COM API)
                     InitiateInitialOnlineTasksOnDemand ();
                  }
               }
               else
               {
                  StopWriteSynchronization ();
               }
            }
         }
      }

      IPresentationProvider IUserInterfaceManager.PresentationProvider { get { return _presentationProvider; } }

      IStatusProvider IUserInterfaceManager.StatusProvider { get { return _statusProvider; } }

      UserInterfaceFunction IUserInterfaceManager.UserInterfaceFunction { get { return _function; } }

      #endregion IUserInterfaceManager Members

      #region Private methods

      private void OnCommunicationInProgressChanged (object sender, EventArgs e)
      {
         SignalStatusChanged (StatusChangeKind.CommunicationInProgress, null);
      }

      private void OnCommunicationTaskProgress (object sender, ProgressEventArgs eventArgs)
      {
         SignalStatusChanged (StatusChangeKind.CommunicationTaskProgress, Convert.ToString (eventArgs.Percent, CultureInfo.InvariantCulture));
      }

      /// <summary>
      /// Connection handling with write synchronization is done only in the sequence and event
      /// editor scope. An unknown connection state throws after the status notice has been sent.
      /// </summary>
      private void OnConnectionStateChanged (object sender, EventArgs e)
      {
         SignalStatusChanged (StatusChangeKind.ConnectionState, null);

         if (_currentScope == UserInterfaceScope.SequenceAndEventEditor)
         {
            switch (_communicationManager.UserInterfaceCommunicationTaskStatusProvider.CurrentConnectionState)
            {
               case BasicComponents.BasicDeviceModel.Communication.ConnectionState.Disconnecting:
               case BasicComponents.BasicDeviceModel.Communication.ConnectionState.Disturbed:
                  // Nothing to do here
                  break;

               case BasicComponents.BasicDeviceModel.Communication.ConnectionState.Connected:
                  StartWriteSynchronization ();
                  // The initial online tasks wait until the UI reports that it is initialized; the
                  // setter of that flag starts them otherwise.
                  if (_managedUserInterfaceInitialized)
                  {
                     InitiateInitialOnlineTasksOnDemand ();
                  }
                  break;

               case BasicComponents.BasicDeviceModel.Communication.ConnectionState.Disconnected:
               case BasicComponents.BasicDeviceModel.Communication.ConnectionState.Connecting:
                  StopWriteSynchronization ();
                  break;

               default:
                  throw new ArgumentOutOfRangeException ();
            }
         }

         _editModeAdministration.TriggerStatusRefreshForApartmentMembers ();
      }

      private void OnDeviceReplicationValuesAvailableChanged (object sender, EventArgs e)
      {
         SignalStatusChanged (StatusChangeKind.DeviceReplicationValue, null);
      }

      private void OnEventsStateChanged (object sender, EventArgs e)
      {
         SignalStatusChanged (StatusChangeKind.EventsState, null);
      }

      private void OnIdentificationInfoChanged (object sender, EventArgs e)
      {
         if (_managedUserInterface == null)
         {
            return;
         }
         try
         {
            if (_managedUserInterface.Notification != null)
            {
               _managedUserInterface.Notification.OnIdentificationInfoChanged (null);
            }
         }
         catch (Exception exc)
         {
            _loggingService.LogException (exc, GetType ().FullName);
         }
      }

      private void OnMenuStateChanged (object sender, EventArgs e)
      {
         SignalStatusChanged (StatusChangeKind.DataSetState, null);
      }

      private void OnProcessDataStateChanged (object sender, EventArgs e)
      {
         SignalStatusChanged (StatusChangeKind.ProcessDataState, null);
      }

      private void OnSynchronizingChanged (object sender, EventArgs e)
      {
         _editModeAdministration.TriggerStatusRefreshForApartmentMembers ();
      }

      /// <summary>
      /// This flag follows the task service events, and StopWriteSynchronization only sends a stop
      /// request while it is true.
      /// </summary>
      private void OnWriteSynchronizationStarted (object sender, EventArgs e)
      {
         _writeSynchronizationRunning = true;
      }

      private void OnWriteSynchronizationStopped (object sender, EventArgs e)
      {
         _writeSynchronizationRunning = false;
      }

      /// <summary>
      /// The start request is sent at most once until StopWriteSynchronization resets the flag. A
      /// failure is shown to the user and is not retried.
      /// </summary>
      private void StartWriteSynchronization ()
      {
         if (!_triedToStartWriteSynchronization)
         {
            _triedToStartWriteSynchronization = true;
            try
            {
               _communicationManager.UserInterfaceCommunicationTaskService.StartWriteSynchronizationRequest (_presentationProvider);
            }
            catch (Exception exception)
            {
               _sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox (MessageBoxType.Question, null, exception.Message);
            }
         }
      }

      /// <summary>
      /// Returns without action when the task service needs no initial tasks or the mode setting is
      /// 0. Otherwise a background thread asks whether to upload, so this thread never blocks on a
      /// modal dialog.
      /// </summary>
      private void InitiateInitialOnlineTasksOnDemand ()
      {
         try
         {
            // Er version 2.0 initiated the reads in any case when attaching to a device with UserInterfaceManager.ReadInitialOnlineTasksMode () = full since the interpretation was wrong!
            // Since there are device tools that attach while online to already beeing in use to devices the behavior is switched off here to prevent unintended reads.

            // If no initial online tasks are required exit
            if (!_communicationManager.UserInterfaceCommunicationTaskStatusProvider.InitiateInitialOnlineTasksRequired) return;

            // Read the additional setting
            UInt32 readInitialOnlineTasksMode = Constants.AdditionalSettings.UserInterfaceManager.ReadInitialOnlineTasksMode (_sessionInfrastructure.Settings.AdditionalSettings);

            // If additional settings dictate not to read, exit
            if (readInitialOnlineTasksMode == 0) return;

            // Read Initial Online Values

            // We cannot invoke a modal MessageBox from the business logic worker thread since this will lead to breaking deadlock situations.
            // The reason is, that the underlying window message queue was empty for a very long time (waiting for dignotes that never will arrive since the business logic worker thread is in a synchronous wait state).
            // That leads to the effect, that all incoming window messages will not be processed during that time.
            // Another deadlock scenario is: The business logic worker thread returns from the sychronous wait above and invokes a message box.
            // Meanwhile a command of the user gets processed by the user interface thread and performes an synchronous request to the busines logic queue.
            // Now two queues are waiting for events that will never comma as long as the window mesage queue is not processed as expected.
            // It seems to help when we create and start a nother new thread prior invoking the initial upload request.
            ILoggingService loggingService = _loggingService;
            new Thread (obj =>
                        {
                           try
                           {
                              IMessageService messageService = _sessionInfrastructure.InterpreterInfrastructure.MessageService;
                              ILanguageService languageService = _sessionInfrastructure.LanguageService;
                              // Without a way to open a private dialog, nothing is loaded at all,
                              // neither an upload nor replication values.
                              if (!messageService.CanOpenPrivateDialog)
                              {
                                 return;
                              }

                              var commandSink = (ICommandSink) obj;

                              String question = languageService.GetText (_typeName + ".UploadQuestionTitle");
                              String text = languageService.GetText (_typeName + ".UploadQuestionMessage");
                              MessageBoxResult result = messageService.ShowMessageBoxEx (MessageBoxType.Question, question, text, MessageBoxButton.YesNo, MessageBoxDefaultResult.Yes);

                              // We have to sleep a while since data with initial values from parameter cache files are downloaded into the interpreter during output requests that are otherwise ignored
                              Thread.Sleep (500);
                              // Nothing is requested once the manager has been terminated meanwhile.
                              if (_commandSink == null) return;
                              // Yes uploads the values from the device; No loads the device
                              // replication values instead.
                              if (result == MessageBoxResult.Yes)
                              {
                                 commandSink.UploadRequest ();
                              }
                              else
                              {
                                 commandSink.DeviceReplicationLoadRequest ();
                              }
                           }
                           catch (Exception exc)
                           {
                              loggingService.LogException (exc, GetType ().FullName);
                           }
                        })
                  {
                     // As a background thread, the helper does not keep the process alive at
                     // shutdown. The Guid makes each thread name unique.
                     IsBackground = true,
                     Name = String.Format ("{0}: Helper thread for InitiateInitialOnlineTasksOnDemand (ID={1})", GetType ().Namespace, Guid.NewGuid ())
                  }
                  .Start (_commandSink);
         }
         catch (Exception exc)
         {
            _loggingService.LogException (exc, GetType ().FullName);
         }
      }

      /// <summary>
      /// Resets the start guard even when no synchronization is running, so the next Online state
      /// can start it again.
      /// </summary>
      private void StopWriteSynchronization ()
      {
         if (_triedToStartWriteSynchronization)
         {
            _triedToStartWriteSynchronization = false;
            if (_writeSynchronizationRunning)
            {
               try
               {
                  _communicationManager.UserInterfaceCommunicationTaskService.StopWriteSynchronizationRequest ();
                  _writeSynchronizationRunning = false;
               }
               catch (Exception exception)
               {
                  _sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox (MessageBoxType.Question, null, exception.Message);
               }
            }
         }
      }

      #endregion Private methods
   }
}
