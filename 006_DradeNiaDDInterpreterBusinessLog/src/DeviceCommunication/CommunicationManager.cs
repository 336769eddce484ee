/*
 * Sets up and tears down communication for one device. Init records the session, the device and
 * the calling thread, and builds an event monitor. It also builds two task units, one for
 * user-interface requests and one for device communication, which share a single auto-reset event,
 * and writes a retry count and an acknowledgement timeout from the additional settings into the
 * device's application layer. Start, Stop and Restart only raise flags. Terminate stops monitoring
 * on the process block parameters before raising the stop and main-worker termination flags. The
 * interface properties hand out services owned by the event monitor and the user-interface task
 * unit, so Init must run before any of them is read.
 */
using System;
using System.Threading;
using BasicComponents.BasicDeviceModel.Communication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.ProcessCommunication;
using BasicComponents.BasicDeviceModel.GeneralServices;

using Constants_SettingsUtil = DradeNia.DDInterpreter.Constants.SettingsUtil;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
   internal class CommunicationManager : ICommunicationManager
   {
      #region Private constants

      private readonly string _typeName = typeof (CommunicationManager).FullName;

      #endregion Private constants

      #region Private data

      /// <summary>
      /// Both task units receive this same instance. It starts signalled, so the first wait on it
      /// returns at once, and as an auto-reset event each Set releases a single waiting thread.
      /// </summary>
      private readonly AutoResetEvent _dataSynchronizationExecutionPermittedEvent = new AutoResetEvent (true);
      private readonly Object _logSyncRoot = new Object ();
      private Device _device;
      private DeviceCommunicationTaskUnit _deviceCommunicationTaskUnit;
      private EventMonitor _eventMonitor;
      private String _lastLoggedMessage = String.Empty;
      private Boolean _restart;
      private Boolean _start;
      private ISessionInfrastructure _sessionInfrastructure;
      private Boolean _stop;
      private Boolean _terminateMainWorker;
      private Thread _thread;
      private UserInterfaceCommunicationTaskUnit _userInterfaceCommunicationTaskUnit;

      #endregion Private data

      #region Internal methods

      internal void Init (ISessionInfrastructure sessionInfrastructure, Device device, ICommunicationLink communicationLink)
      {
         _sessionInfrastructure = sessionInfrastructure;
         _device = device;
         // The thread that calls Init is captured here and handed to the user-interface task unit.
         _thread = Thread.CurrentThread;

         _eventMonitor = new EventMonitor (_sessionInfrastructure, device);

         // since we will use a event driven model for the thread synchronization there is no reason to sleep a while
         _device.ApplicationLayer.ConnectionStateChange.RepetitionDelayTimeBase = 0;

         _userInterfaceCommunicationTaskUnit = new UserInterfaceCommunicationTaskUnit (this, _device, communicationLink, _dataSynchronizationExecutionPermittedEvent, _thread);
         _deviceCommunicationTaskUnit = new DeviceCommunicationTaskUnit (this, _device, _dataSynchronizationExecutionPermittedEvent);

         // The retry count comes from the device-communication settings and the acknowledgement
         // timeout from the user-interface settings; each is passed straight to the device's
         // application layer.
         UInt32 numberOfProcessDataExchangeRetries = Constants.AdditionalSettings.DeviceCommunicationTaskUnit.NumberOfProcessDataExchangeRetries (sessionInfrastructure.Settings.AdditionalSettings);
         device.ApplicationLayer.SetNumberOfProcessDataExchangeRetries (numberOfProcessDataExchangeRetries);

         UInt32 timeoutForOutstandingAcknowledgement = Constants.AdditionalSettings.UserInterfaceCommunicationTaskUnit.TimeoutForOutstandingAcknowledgement (sessionInfrastructure.Settings.AdditionalSettings);
         device.ApplicationLayer.SetTimeoutForOutstandingAcknowledgement (timeoutForOutstandingAcknowledgement);
      }

      /// <summary>
      /// Start, Stop and Restart each set only their flag and return without waiting, and none of
      /// them checks whether Init has run.
      /// </summary>
      public void Restart ()
      {
         _restart = true;
      }

      public void Start ()
      {
         _start = true;
      }

      public void Stop ()
      {
         _stop = true;
      }

      internal void Terminate ()
      {
         // Ensure that repeating continuous looping command are teminated within the ObservationBlockParameters

         _device.Process.ProcessDataInBlockParam.StopMonitoring ();
         // Process variables take precedence: the response block parameter is stopped only when
         // there are no process variables but there are requests, and when both collections are
         // empty only the process-data-in block is stopped.
         if (_device.Process.ProcessVariables.Count != 0)
         {
            _device.Process.SelectCurrentProcessVariableBlockParam ().StopMonitoring ();
         }
         else if (_device.Process.ProcessVariableRequests.Count != 0)
         {
            _device.Process.SelectCurrentProcessVariableResponseBlockParam ().StopMonitoring ();
         }

         // The stop flag is raised together with the main-worker termination flag, and only after
         // monitoring has been stopped above.
         _stop = true;
         _terminateMainWorker = true;
      }

      internal void UnlockBackgroundBlockedCommunication ()
      {
         // Does nothing when Init has not yet created the device-communication task unit.
         if (_deviceCommunicationTaskUnit != null)
         {
            _deviceCommunicationTaskUnit.DataSynchronizationRequestMossed = true;
         }
      }

      #endregion Internal methods

      #region ICommunicationManager Members

      IEventMonitorService ICommunicationManager.EventMonitorService { get { return _eventMonitor.EventMonitorService; } }

      IUserInterfaceCommunicationTaskService ICommunicationManager.UserInterfaceCommunicationTaskService { get { return _userInterfaceCommunicationTaskUnit.UserInterfaceCommunicationTaskService; } }

      IUserInterfaceCommunicationTaskStatusProvider ICommunicationManager.UserInterfaceCommunicationTaskStatusProvider { get { return _userInterfaceCommunicationTaskUnit.UserInterfaceCommunicationTaskStatusProvider; } }

      #endregion ICommunicationManager Members
   }
}
