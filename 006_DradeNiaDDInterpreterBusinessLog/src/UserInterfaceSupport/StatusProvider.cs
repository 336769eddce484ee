/*
 * Answers status questions for one user interface from three sources. The communication task
 * status provider supplies the connection, events, process-data, synchronization and replication
 * states. The root menu supplies the item states of the data set, and the scope is fixed at
 * construction. Two answers are derived rather than passed through: the data source and target
 * come from the connection state, and the summarized item state comes from the root menu's state.
 */
using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   internal class StatusProvider : IStatusProvider
   {
      #region Fields

      private readonly IUserInterfaceCommunicationTaskStatusProvider _communicationTaskStatusProvider;
      private readonly UserInterfaceScope _currentScope;
      private readonly RootMenu _rootMenu;
      #endregion

      #region Internal methods

      /// <summary>
      /// Nothing is checked here; every later member reads one of the three stored references.
      /// </summary>
      public StatusProvider (RootMenu rootMenu, UserInterfaceScope currentScope, IUserInterfaceCommunicationTaskStatusProvider communicationTaskStatusProvider)
      {
         _rootMenu = rootMenu;
         _currentScope = currentScope;
         _communicationTaskStatusProvider = communicationTaskStatusProvider;
      }
      #endregion

      #region IStatusProvider interface

      bool IStatusProvider.CommunicationInProgress { get { return _communicationTaskStatusProvider.CommunicationInProgress; } }

      BasicComponents.BasicDeviceModel.Communication.ConnectionState IStatusProvider.CurrentConnectionState
      {
         get { return _communicationTaskStatusProvider.CurrentConnectionState; }
      }

      BasicComponents.BasicDeviceModel.Presentation.DataSourceAndTarget IStatusProvider.CurrentDataSourceAndTarget
      {
         get
         {
            // Only the Connected state maps to the online data set; Connecting, Disturbed,
            // Disconnected and any other state yield the offline one.
            if (_communicationTaskStatusProvider.CurrentConnectionState == BasicComponents.BasicDeviceModel.Communication.ConnectionState.Connected)
            {
               return BasicComponents.BasicDeviceModel.Presentation.DataSourceAndTarget.InterpreterDataSetOnline;
            }

            return BasicComponents.BasicDeviceModel.Presentation.DataSourceAndTarget.InterpreterDataSetOffline;
         }
      }

      DeviceObjectModel.Presentation.EventsState IStatusProvider.CurrentEventsState
      {
         get { return _communicationTaskStatusProvider.CurrentEventsState; }
      }

      DeviceObjectModel.Presentation.ProcessDataState IStatusProvider.CurrentProcessDataState
      {
         get { return _communicationTaskStatusProvider.CurrentProcessDataState; }
      }

      UserInterfaceScope IStatusProvider.CurrentScope
      {
         get { return _currentScope; }
      }

      BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState IStatusProvider.CurrentSummarizedItemState
      {
         get
         {
            // EqualOrUnknown is the default result and is kept for Inactive, ActiveUnchanged and
            // ActiveDynamic.
            BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.EqualOrUnknown;
            switch (_rootMenu.State)
            {
               // The three active states that signal a difference map one-to-one onto summarized
               // states; for example, a root menu in ActiveChanged reports Changed.
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.ActiveInvalid:
                  result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.Invalid;
                  break;
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.ActiveChanged:
                  result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.Changed;
                  break;
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.ActiveDifferentFromDevice:
                  result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.DifferentFromDevice;
                  break;

               // Any root menu state not listed here throws ArgumentOutOfRangeException instead of
               // falling back to EqualOrUnknown.
               default:
                  throw new ArgumentOutOfRangeException();
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.Inactive:
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.ActiveUnchanged:
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.ActiveDynamic:
                  break;

            }

            return result;
         }
      }

      /// <summary>
      /// The synchronization type is passed through unchanged, so the answer is given per type of
      /// synchronization.
      /// </summary>
      bool IStatusProvider.DataSynchronizationRunning (DataSynchronizationType dataSynchronizationType) { return _communicationTaskStatusProvider.IsSynchronizingTaskRunning (dataSynchronizationType); }

      bool IStatusProvider.DeviceReplicationValuesAvailable { get { return _communicationTaskStatusProvider.DeviceReplicationValuesAvailable; } }

      /// <summary>
      /// These two flags come from the root menu's items, not from the communication layer.
      /// </summary>
      bool IStatusProvider.HasValuesDifferentFromDevice { get { return _rootMenu.IsItemWithValueDifferentFromDevice; } }

      bool IStatusProvider.HasWritableValuesWithInvalidState { get { return _rootMenu.IsWritableItemWithInvalidState; } }

      #endregion
   }
}
