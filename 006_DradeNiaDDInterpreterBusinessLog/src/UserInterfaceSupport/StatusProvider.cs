using System;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   /// <summary>
   /// Exposes the status of one user interface, mostly by forwarding to the communication task
   /// status provider and reading the root menu state.
   /// </summary>
   internal class StatusProvider : IStatusProvider
   {
      #region Fields

      private readonly IUserInterfaceCommunicationTaskStatusProvider _communicationTaskStatusProvider;
      private readonly UserInterfaceScope _currentScope;
      private readonly RootMenu _rootMenu;
      #endregion

      #region Internal methods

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

      /// <summary>
      /// Values come from the device only while Online; every other connection state, including the
      /// switching states, reads offline parameters.
      /// </summary>
      BasicComponents.BasicDeviceModel.Presentation.DataSourceAndTarget IStatusProvider.CurrentDataSourceAndTarget
      {
         get
         {
            if (_communicationTaskStatusProvider.CurrentConnectionState == BasicComponents.BasicDeviceModel.Communication.ConnectionState.Online)
            {
               return BasicComponents.BasicDeviceModel.Presentation.DataSourceAndTarget.DeviceParameter;
            }

            return BasicComponents.BasicDeviceModel.Presentation.DataSourceAndTarget.OfflineParameter;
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

      /// <summary>
      /// Maps the root menu state onto the summarized state. Hidden, Ok, Valid and Warning all
      /// count as Ok, and an item state not listed here throws.
      /// </summary>
      BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState IStatusProvider.CurrentSummarizedItemState
      {
         get
         {
            BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.Ok;
            switch (_rootMenu.State)
            {
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.Invalid:
                  result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.Invalid;
                  break;
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.InvalidEditMode:
                  result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.InvalidEditMode;
                  break;
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.Outdated:
                  result = BasicComponents.BasicDeviceModel.Presentation.SummarizedItemState.Outdated;
                  break;

               default:
                  throw new ArgumentOutOfRangeException();
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.Hidden:
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.Ok:
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.Valid:
               case BasicComponents.BasicDeviceModel.Presentation.ItemState.Warning:
                  break;

            }

            return result;
         }
      }

      bool IStatusProvider.DataSynchronizationRunning (DataSynchronizationType dataSynchronizationType) { return _communicationTaskStatusProvider.IsSynchronizingTaskRunning (dataSynchronizationType); }

      bool IStatusProvider.DeviceReplicationValuesAvailable { get { return _communicationTaskStatusProvider.DeviceReplicationValuesAvailable; } }

      /// <summary>
      /// Both flags are read live from the root menu, so they reflect its current children.
      /// </summary>
      bool IStatusProvider.HasValuesDifferentFromDevice { get { return _rootMenu.IsItemWithValueDifferentFromDevice; } }

      bool IStatusProvider.HasWritableValuesWithInvalidState { get { return _rootMenu.IsWritableItemWithInvalidState; } }

      #endregion
   }
}
