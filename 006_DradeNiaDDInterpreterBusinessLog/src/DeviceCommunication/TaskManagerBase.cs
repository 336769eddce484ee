/*
 * Turns task requests into device reads and writes that run on background threads. There are two
 * kinds of caller: token-and-callback requests through ICommunicationTaskService, and
 * argument-only UI requests. Each request extracts the parameters to transfer, claims its task
 * type at the task coordinator, and builds a read or write controller for that type. It then
 * initializes the controller with the managed connection, hooks its events and starts it through
 * StartTaskInThread. One-shot transfers share PerformRequest, periodic reads share
 * StartReadSynchronizingRequest, and write synchronization is wired inline. When a controller
 * raises TaskFinished, the handler terminates it, releases the task type, reports the result and
 * unhooks the handlers it added; Initialize must run first, since every request path uses the
 * fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using static DradeNia.DDInterpreter.Constants;
using BasicComponents.BasicDeviceModel.Communication;
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators;
using System.Collections;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BasicDeviceModel;
using static DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.DeviceFunction;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
  /// <summary>
  /// Implementation of the task service interfaces for usage on IO-Link master client side.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  internal abstract class TaskManagerBase : IUserInterfaceGeneralCommunicationTaskService,
                                            IUserInterfaceReadSynchronizationCommunicationTaskService,
                                            IUserInterfaceWriteSynchronizationCommunicationTaskService,
                                            ICommunicationTaskService
  {
    #region Constructors

    internal TaskManagerBase()
    {
      //// These values are overwritten in the Initialize method
      this._updateIntervalForProcessDataItems = 3000;
      this._updateIntervalForVariables = 5000;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Not used directly in this class; it is handed on to every task controller's Initialize call.
    /// </summary>
    private IConnectionController _connectionController;
    private IDevice _device;
    /// <summary>
    /// Read from the additional settings in Initialize and passed to every parameter extraction
    /// from a presentation provider, that is download, download differences and write
    /// synchronization.
    /// </summary>
    private uint _directWriteUsageMode;
    private ILanguageService _languageService;
    private ILoggingService _loggingService;
    /// <summary>
    /// Its ConnectionState decides whether a request may start a controller, and the same
    /// connection object is handed to every controller.
    /// </summary>
    private IManagedConnection _managedConnection;
    private IMessageService _messageService;
    /// <summary>
    /// Set as RetryTimeOut only on the options of the token-and-callback requests; the UI-triggered
    /// requests leave that option at its default.
    /// </summary>
    private uint _retryTimeOut;
    private ISessionInfrastructure _sessionInfrastructure;
    private ISettings _settings;
    /// <summary>
    /// Shared bookkeeping for all requests: which task types are active, which are being canceled,
    /// the count of communications in progress, the current process data state and whether device
    /// replication values are available.
    /// </summary>
    private ITaskCoordinator _taskCoordinator;
    /// <summary>
    /// Read and cleared only by Terminate; the threads created by StartTaskInThread are not stored
    /// in it.
    /// </summary>
    private Thread _taskThreadForUnitTesting;
    /// <summary>
    /// Handed as Interval to the read synchronization controller for process data items; the
    /// constructor value holds until Initialize runs.
    /// </summary>
    private ushort _updateIntervalForProcessDataItems;
    /// <summary>
    /// Handed as Interval to the read synchronization controller for variables.
    /// </summary>
    private ushort _updateIntervalForVariables;

    #endregion

    #region Events

    /// <summary>
    /// Forwarded from each controller's CommunicationTaskProgress through
    /// RaiseCommunicationTaskProgress, with this manager as the sender.
    /// </summary>
    public event EventHandler<ProgressEventArgs> CommunicationTaskProgress;

    /// <summary>
    /// Raised only by OnProcessDataStateChanged, and only when the reported state differs from the
    /// one already stored in the coordinator.
    /// </summary>
    public event EventHandler CurrentProcessDataStateChanged;

    /// <summary>
    /// Raised from a process data synchronization controller's TaskStarted, passing that
    /// controller's sender and arguments on unchanged.
    /// </summary>
    public event EventHandler ReadSynchronizingProcessDataItemsStarted;

    /// <summary>
    /// Raised when the process data synchronization finishes. It is also raised with a null sender
    /// and a Failed TaskFinishedEventArgs when the task type cannot be claimed.
    /// </summary>
    public event EventHandler ReadSynchronizingProcessDataItemsStopped;

    public event EventHandler ReadSynchronizingVariablesStarted;

    /// <summary>
    /// Raised when the variables synchronization finishes. Like its process data counterpart, it
    /// also fires with a null sender and a Failed result when claiming the task type throws.
    /// </summary>
    public event EventHandler ReadSynchronizingVariablesStopped;

    /// <summary>
    /// Raised from the write synchronization controller's TaskStarted; an exception thrown by a
    /// subscriber is logged and does not propagate.
    /// </summary>
    public event EventHandler WriteSynchronizationStarted;

    public event EventHandler WriteSynchronizationStopped;

    #endregion

    #region Methods

    /// <summary>
    /// Must be called before any request. It stores the collaborators and reads both
    /// synchronization intervals, the direct write usage mode and the retry timeout from the
    /// settings' additional settings dictionary.
    /// </summary>
    internal void Initialize(ISessionInfrastructure sessionInfrastructure,
                             IManagedConnection managedConnection,
                             ITaskCoordinator taskCoordinator,
                             IDevice device,
                             IConnectionController connectionController)
    {
      if (sessionInfrastructure == null)
      {
        throw new ArgumentNullException("sessionInfrastructure");
      }
      if (managedConnection == null)
      {
        throw new ArgumentNullException("managedConnection");
      }
      // A null task coordinator is reported as an ArgumentException with a resource message,
      // unlike the ArgumentNullException used for the other arguments.
      if (taskCoordinator == null)
      {
        throw new ArgumentException(Resources.CommunicationManagerSessionInfrastructureUninitialized,
                                    "taskCoordinator");
      }
      if (device == null)
      {
        throw new ArgumentNullException("device");
      }
      if (connectionController == null)
      {
        throw new ArgumentNullException("connectionController");
      }

      this._sessionInfrastructure = sessionInfrastructure;
      this._languageService = sessionInfrastructure.LanguageService;
      this._settings = sessionInfrastructure.Settings;
      // All four tuning values assigned below are read from this one dictionary.
      IDictionary additionalSettings = this._settings.AdditionalSettings;
      this._loggingService = sessionInfrastructure.InterpreterInfrastructure.LoggingService;
      this._messageService = sessionInfrastructure.InterpreterInfrastructure.MessageService;
      this._managedConnection = managedConnection;
      this._taskCoordinator = taskCoordinator;
      this._connectionController = connectionController;
      this._device = device;
      this._updateIntervalForVariables =
        Constants.AdditionalSettings.CommunicationManager.ReadVariablesSynchronizationInterval(additionalSettings);
      this._updateIntervalForProcessDataItems =
        Constants.AdditionalSettings.CommunicationManager.ReadProcessDataItemsSynchronizationInterval(additionalSettings);
      this._directWriteUsageMode =
        Constants.AdditionalSettings.CommunicationManager.ReadDirectWriteUsageMode(additionalSettings);
      this._retryTimeOut = Constants.AdditionalSettings.TaskManagerBase.ReadRetryTimeOut(additionalSettings);
    }

    /// <summary>
    /// The token is not used. CancelCurrentTasks asks the coordinator to cancel the read, upload
    /// and download task types, whichever caller started them.
    /// </summary>
    void ICommunicationTaskService.CancelRequest(string communicationTaskToken)
    {
      this.CancelCurrentTasks();
    }

    /// <summary>
    /// Downloads the parameters of a main-operation presentation over the combined scope. The
    /// callback receives DownloadResponse with the token and the possibly overridden result, and
    /// the callback is released as a COM object afterwards if it is one.
    /// </summary>
    void ICommunicationTaskService.DownloadRequest(string communicationTaskToken,
                                                   ICommunicationTaskCallback callback)
    {
      if (communicationTaskToken == null)
      {
        throw new ArgumentNullException("communicationTaskToken");
      }
      if (callback == null)
      {
        throw new ArgumentNullException("callback");
      }

      // The presentation provider is built here from the session and device instead of being
      // supplied by the caller, as the UI download overload does.
      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromPresentationProvider(new PresentationProvider(this._sessionInfrastructure, UserInterfaceFunction.MainOperation, UserInterfaceScope.Combined, this._device), TaskType.DownLoad, this._directWriteUsageMode);

      // The token and callback are captured for the result lambda. It runs when the controller
      // raises TaskFinished, or at once in PerformRequest's failure branch.
      string temporaryInvokeId = communicationTaskToken;
      ICommunicationTaskCallback temporaryCallback = callback;
      Action<CommunicationTaskResult> resultAction = result =>
      {
        temporaryCallback.DownloadResponse(temporaryInvokeId, result);
      };
      // PerformRequest calls this from a finally block, so the callback is released even when the
      // result action throws.
      Action<bool> finallyAction = b =>
      {
        ReleaseComObject(callback);
      };

      // StartDelayed = true makes PerformRequest start a controller whatever the connection state,
      // so token-based requests never take its immediate-failure branch.
      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.CancelableWithoutUi,
          StartDelayed = true,
          RetryTimeOut = this._retryTimeOut
        };

      PerformRequest(parameters, resultAction, TaskType.DownLoad, options, finallyAction);
    }

    /// <summary>
    /// Reads the given variables as a device replication read. The callback receives only a flag,
    /// true just for Succeeded, so Canceled and Failed reach it the same way.
    /// </summary>
    void ICommunicationTaskService.ReadVariablesRequest(string communicationTaskToken,
                                                        IVariableCollection variableCollection,
                                                        ICommunicationTaskCallback callback)
    {
      if (communicationTaskToken == null)
      {
        throw new ArgumentNullException("communicationTaskToken");
      }
      if (variableCollection == null)
      {
        throw new ArgumentNullException("variableCollection");
      }
      if (callback == null)
      {
        throw new ArgumentNullException("callback");
      }

      // Only variables are extracted here; process data is not part of this request.
      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromVariableCollection(variableCollection,
                                                                                  TaskType.DeviceReplicationRead);

        string temporaryInvokeId = communicationTaskToken;
        ICommunicationTaskCallback temporaryCallback = callback;
        Action<CommunicationTaskResult> resultAction =
        result =>
          {
            bool success = result == CommunicationTaskResult.Succeeded;
            temporaryCallback.ReadVariablesResponse(temporaryInvokeId, success);
        };
      Action<bool> finallyAction = b =>
      {
        ReleaseComObject(callback);
      };

      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.NotCancelable,
          StartDelayed = true,
          RetryTimeOut = this._retryTimeOut
        };

      PerformRequest(parameters, resultAction, TaskType.DeviceReplicationRead, options, finallyAction);
    }

    /// <summary>
    /// Uploads every variable and process data item of the device's combined scope. Afterwards the
    /// finally action records in the coordinator whether device replication values are available.
    /// </summary>
    void ICommunicationTaskService.UploadRequest(string communicationTaskToken, ICommunicationTaskCallback callback)
    {
      if (communicationTaskToken == null)
      {
        throw new ArgumentNullException("communicationTaskToken");
      }
      if (callback == null)
      {
        throw new ArgumentNullException("callback");
      }

      IVariableCollection variableCollection = this._device.DeviceFunction.CombinedScope.Variables;
      IProcessDataCollection processDataCollection = this._device.DeviceFunction.CombinedScope.ProcessDatas;
      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromCollections(variableCollection,
                                                                           processDataCollection,
                                                                           TaskType.UpLoad);

      string temporaryInvokeId = communicationTaskToken;
      ICommunicationTaskCallback temporaryCallback = callback;
      Action<CommunicationTaskResult> resultAction = result =>
      {
        temporaryCallback.UploadResponse(temporaryInvokeId, result);
      };
      ICommunicationTaskCallback temporaryCallback2 = callback;
      // The flag is true only when the controller itself reported Succeeded. For example, a
      // Succeeded upload found canceling reaches UploadResponse as Canceled, yet
      // DeviceReplicationValuesAvailable is still set to true.
      Action<bool> finallyAction = success =>
      {
        this._taskCoordinator.DeviceReplicationValuesAvailable = success;
        ReleaseComObject(temporaryCallback2);
      };

      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.CancelableWithoutUi,
          StartDelayed = true,
          RetryTimeOut = this._retryTimeOut
        };

      PerformRequest(parameters, resultAction, TaskType.UpLoad, options, finallyAction);
    }

    /// <summary>
    /// Counterpart of ReadVariablesRequest for writing: the given variables go through a
    /// WriteController as DeviceReplicationWrite, and the callback receives a success flag.
    /// </summary>
    void ICommunicationTaskService.WriteVariablesRequest(string communicationTaskToken,
                                                         IVariableCollection variableCollection,
                                                         ICommunicationTaskCallback callback)
    {
      if (communicationTaskToken == null)
      {
        throw new ArgumentNullException("communicationTaskToken");
      }
      if (variableCollection == null)
      {
        throw new ArgumentNullException("variableCollection");
      }
      if (callback == null)
      {
        throw new ArgumentNullException("callback");
      }

      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromVariableCollection(variableCollection,
                                                                                  TaskType.DeviceReplicationWrite);

      string temporaryInvokeId = communicationTaskToken;
      ICommunicationTaskCallback temporaryCallback = callback;
      Action<CommunicationTaskResult> resultAction =
        result =>
          {
            bool success = result == CommunicationTaskResult.Succeeded;
            temporaryCallback.WriteVariablesResponse(temporaryInvokeId, success);
          };
      Action<bool> finallyAction = b =>
      {
        ReleaseComObject(callback);
      };

      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.NotCancelable,
          StartDelayed = true,
          RetryTimeOut = this._retryTimeOut
        };

      PerformRequest(parameters, resultAction, TaskType.DeviceReplicationWrite, options, finallyAction);
    }

    /// <summary>
    /// Same cancel as the token-based CancelRequest.
    /// </summary>
    void IUserInterfaceGeneralCommunicationTaskService.CancelRequest()
    {
      this.CancelCurrentTasks();
    }

    /// <summary>
    /// Reads the given variables and process data as a device replication read. The only outcome
    /// kept is whether it succeeded, stored in DeviceReplicationValuesAvailable.
    /// </summary>
    void IUserInterfaceGeneralCommunicationTaskService.DeviceReplicationLoadRequest(IVariableCollection variableCollection,
                                                                                    IProcessDataCollection processDataCollection)
    {
      if (variableCollection == null)
      {
        throw new ArgumentNullException("variableCollection");
      }
      if (processDataCollection == null)
      {
        throw new ArgumentNullException("processDataCollection");
      }

      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromCollections(variableCollection,
                                                                           processDataCollection,
                                                                           TaskType.DeviceReplicationRead);
      Action<CommunicationTaskResult> resultAction =
        result =>
        {
          this._taskCoordinator.DeviceReplicationValuesAvailable = result == CommunicationTaskResult.Succeeded;
        };

      // StartDelayed = false, so if the connection is not Connected PerformRequest creates no
      // controller and runs the result action with Failed at once, which sets the availability
      // flag to false.
      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.CancelableWithUi,
          StartDelayed = false
        };

      PerformRequest(parameters,
                     resultAction,
                     TaskType.DeviceReplicationRead,
                     options);
    }

    /// <summary>
    /// Downloads only the differences of the given presentation. No result action is passed, so
    /// PerformRequest's null-conditional invoke skips the result step.
    /// </summary>
    void IUserInterfaceGeneralCommunicationTaskService.DownloadDifferencesRequest(IPresentationProvider presentationProvider)
    {
      if (presentationProvider == null)
      {
        throw new ArgumentNullException("presentationProvider");
      }

      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromPresentationProvider(presentationProvider, TaskType.DownLoadDifferences, this._directWriteUsageMode);

      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.CancelableWithUi,
          StartDelayed = false
        };

      PerformRequest(parameters, null, TaskType.DownLoadDifferences, options);
    }

    /// <summary>
    /// Like DownloadDifferencesRequest but with TaskType.DownLoad, using a presentation supplied by
    /// the caller.
    /// </summary>
    void IUserInterfaceGeneralCommunicationTaskService.DownloadRequest(IPresentationProvider presentationProvider)
    {
      if (presentationProvider == null)
      {
        throw new ArgumentNullException("presentationProvider");
      }

      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromPresentationProvider(presentationProvider, TaskType.DownLoad, this._directWriteUsageMode);

      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.CancelableWithUi,
          StartDelayed = false
        };

      PerformRequest(parameters, null, TaskType.DownLoad, options);
    }

    /// <summary>
    /// Uploads the given collections. Unlike the token-based upload, the availability flag is taken
    /// from the possibly overridden result, so a Succeeded upload that was being canceled sets it
    /// to false.
    /// </summary>
    void IUserInterfaceGeneralCommunicationTaskService.UploadRequest(IVariableCollection variableCollection,
                                                                     IProcessDataCollection processDataCollection)
    {
      if (variableCollection == null)
      {
        throw new ArgumentNullException("variableCollection");
      }
      if (processDataCollection == null)
      {
        throw new ArgumentNullException("processDataCollection");
      }

      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromCollections(variableCollection,
                                                                           processDataCollection,
                                                                           TaskType.UpLoad);
      Action<CommunicationTaskResult> resultAction =
        result =>
          {
            this._taskCoordinator.DeviceReplicationValuesAvailable = result == CommunicationTaskResult.Succeeded;
          };

      TaskControllerOptions options = new TaskControllerOptions()
        {
          Cancelable = CancelType.CancelableWithUi,
          StartDelayed = false
        };

      PerformRequest(parameters, resultAction, TaskType.UpLoad, options);
    }

    /// <summary>
    /// Extracts the process data parameters and starts a periodic read at the process data
    /// interval. When the connection is not Connected, StartReadSynchronizingRequest does nothing.
    /// </summary>
    void IUserInterfaceReadSynchronizationCommunicationTaskService.StartReadSynchronizingProcessDataItemsRequest(IProcessDataCollection processDataCollection)
    {
      if (processDataCollection == null)
      {
        throw new ArgumentNullException("processDataCollection");
      }

      ICollection<IParameter> parameters =
          TransmissionApartmentSupporter.ExtractAllParametersFromProcessDataCollection(processDataCollection,
                                                                                       TaskType.ReadSynchronizationForProcessDataItems);
      this.StartReadSynchronizingRequest(parameters,
                                         TaskType.ReadSynchronizationForProcessDataItems,
                                         this._updateIntervalForProcessDataItems);
    }

    /// <summary>
    /// Same as the process data variant, but for variables at the variables interval.
    /// </summary>
    void IUserInterfaceReadSynchronizationCommunicationTaskService.StartReadSynchronizingVariablesRequest(IVariableCollection variableCollection)
    {
      if (variableCollection == null)
      {
        throw new ArgumentNullException("variableCollection");
      }

      ICollection<IParameter> parameters =
          TransmissionApartmentSupporter.ExtractAllParametersFromVariableCollection(variableCollection,
                                                                                    TaskType.ReadSynchronizationForVariables);
      this.StartReadSynchronizingRequest(parameters,
                                         TaskType.ReadSynchronizationForVariables,
                                         this._updateIntervalForVariables);
    }

    /// <summary>
    /// Throws InvalidOperationException when no process data synchronization is active; otherwise
    /// it asks the coordinator to cancel it.
    /// </summary>
    void IUserInterfaceReadSynchronizationCommunicationTaskService.StopReadSynchronizingProcessDataItemsRequest()
    {
      this.StopSynchronizingRequest(TaskType.ReadSynchronizationForProcessDataItems);
    }

    /// <summary>
    /// Same as the process data stop, for the variables synchronization.
    /// </summary>
    void IUserInterfaceReadSynchronizationCommunicationTaskService.StopReadSynchronizingVariablesRequest()
    {
      this.StopSynchronizingRequest(TaskType.ReadSynchronizationForVariables);
    }

    /// <summary>
    /// Starts a write synchronization controller for the presentation's parameters. Unlike
    /// PerformRequest, it needs a Connected state, and it counts communications per transmission
    /// through the controller's transmission events.
    /// </summary>
    void IUserInterfaceWriteSynchronizationCommunicationTaskService.StartWriteSynchronizationRequest(IPresentationProvider presentationProvider)
    {
      if (presentationProvider == null)
      {
        throw new ArgumentNullException("presentationProvider");
      }

      // The active task is claimed before the connection check, and it is reset again if the check
      // throws.
      this._taskCoordinator.SetActiveTask(TaskType.WriteSynchronization);

      ICollection<IParameter> parameters =
        TransmissionApartmentSupporter.ExtractAllParametersFromPresentationProvider(presentationProvider, TaskType.WriteSynchronization, this._directWriteUsageMode);

      if (this._managedConnection.ConnectionState != ConnectionState.Connected)
      {
        // The localized format text is looked up by the runtime type's full name plus a suffix,
        // and the current connection state is filled into it.
        string wrongConnectionStateForTask = this._languageService.GetText(this.GetType().FullName + ".WrongConnectionStateForTask");
        this._taskCoordinator.ResetActiveTask(TaskType.WriteSynchronization);
        throw new CommunicationManagerException(string.Format(CultureInfo.InvariantCulture, wrongConnectionStateForTask, this._managedConnection.ConnectionState));
      }

      // The options are fixed as not delayed and not cancelable. StopWriteSynchronizationRequest
      // ends the task by asking the coordinator to cancel the WriteSynchronization type.
      ITaskController taskController = this.CreateWriteController(TaskType.WriteSynchronization,
                                                                 new TaskControllerOptions()
                                                                   {
                                                                     StartDelayed = false,
                                                                     Cancelable =
                                                                       CancelType.NotCancelable
                                                                   });
      IErrorTypeInfoCollection errorTypeInfos = this._device.DeviceFunction.CombinedScope.ErrorTypeInfos;
      taskController.Initialize(this._managedConnection, parameters, errorTypeInfos, this._taskCoordinator, this._connectionController);
      // Each transmission start adds one communication in progress and each end removes one, so
      // the count follows individual transmissions, not the whole task.
      taskController.TransmissionStarted += this.OnTransmissionStarted;
      taskController.TransmissionEnded += this.OnTransmissionEnded;
      taskController.TaskStarted += (sender, eventArgs) =>
        {
          try
          {
            EventHandler handler = this.WriteSynchronizationStarted;
            if (handler != null)
            {
              handler(sender, eventArgs);
            }
          }
          catch (Exception ex)
          {
            this._loggingService.LogException(ex, this.GetType().FullName);
          }
        };
      // Terminates the controller, frees the WriteSynchronization type so it can be claimed again,
      // raises WriteSynchronizationStopped and then unhooks the transmission handlers. An
      // exception in any step is logged instead of propagating to the code that raised
      // TaskFinished.
      taskController.TaskFinished += (sender, eventArgs) =>
        {
          try
          {
            taskController.Terminate();
            this._taskCoordinator.ResetActiveTask(TaskType.WriteSynchronization);
            EventHandler handler = this.WriteSynchronizationStopped;
            if (handler != null)
            {
              handler(sender, eventArgs);
            }
            taskController.TransmissionStarted -= this.OnTransmissionStarted;
            taskController.TransmissionEnded -= this.OnTransmissionEnded;
          }
          catch (Exception ex)
          {
            this._loggingService.LogException(ex, this.GetType().FullName);
          }
        };
      // The request returns as soon as the thread is started; the Started and Stopped events
      // arrive later.
      this.StartTaskInThread(taskController);
    }

    /// <summary>
    /// Throws InvalidOperationException if no write synchronization is active.
    /// </summary>
    void IUserInterfaceWriteSynchronizationCommunicationTaskService.StopWriteSynchronizationRequest()
    {
      this.StopSynchronizingRequest(TaskType.WriteSynchronization);
    }

    /// <summary>
    /// Lists the four one-shot task types that both CancelRequest methods reach; synchronization
    /// tasks are ended through StopSynchronizingRequest instead.
    /// </summary>
    private void CancelCurrentTasks()
    {
      TaskType[] taskTypes =
      {
        TaskType.DeviceReplicationRead,
        TaskType.DownLoad,
        TaskType.DownLoadDifferences,
        TaskType.UpLoad,
      };

      this._taskCoordinator.CancelTask(taskTypes);
    }

    /// <summary>
    /// Chooses the read controller by task type. The two synchronization types get a
    /// ReadSynchronizationController with the options' interval. UpLoad and DeviceReplicationRead
    /// get a ReadController with a system command handler, and any other type throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private ITaskController CreateReadController(TaskType taskType, TaskControllerOptions options)
    {
      ITaskController taskController;
      if (taskType == TaskType.ReadSynchronizationForVariables ||
          taskType == TaskType.ReadSynchronizationForProcessDataItems)
      {
        taskController = new ReadSynchronizationController(options.Interval, this._loggingService,
                                                           this._messageService, this._languageService, this._settings, taskType);
      }
      else if (taskType == TaskType.UpLoad || taskType == TaskType.DeviceReplicationRead)
      {
        ReadControllerSystemCommandHandler readControllerSystemCommandHandler;
        // With block parameter transmission, the handler receives the value returned by
        // GetTemporarySystemCommandVariable and the flag true; otherwise it receives null and
        // false.
        if (this._device.DeviceFunction.Features.IsBlockParameterTransmissionSupported)
        {
          IVariable temporarySystemCommandVariable = this.GetTemporarySystemCommandVariable();
          readControllerSystemCommandHandler = new ReadControllerSystemCommandHandler(this._loggingService,
                                                                                      this._messageService,
                                                                                      this._languageService,
                                                                                      temporarySystemCommandVariable,
                                                                                      true);
        }
        else
        {
          readControllerSystemCommandHandler = new ReadControllerSystemCommandHandler(this._loggingService,
                                                                                      this._messageService,
                                                                                      this._languageService,
                                                                                      null,
                                                                                      false);
        }
        taskController = new ReadController(this._loggingService, this._messageService, this._languageService,
                                            this._settings, taskType, readControllerSystemCommandHandler, options);
      }
      else
      {
        throw new ArgumentOutOfRangeException("taskType");
      }
      return taskController;
    }

    /// <summary>
    /// The system command handler is built first for every task type, but only WriteController
    /// receives it; WriteSynchronizationController is built without the handler and without the
    /// options.
    /// </summary>
    private ITaskController CreateWriteController(TaskType taskType, TaskControllerOptions options)
    {
      bool isBlockParameterTransmissionSupported = this._device.DeviceFunction.Features.IsBlockParameterTransmissionSupported;
      bool isDataStorageSupported = this._device.DeviceFunction.Features.IsDataStorageSupported;

      WriteControllerSystemCommandHandler writeControllerSystemCommandHandler;
      // Either feature is enough to fetch the system command variable. For example, data storage
      // support without block transmission gives a handler with that variable and the flags false
      // and true.
      if (isBlockParameterTransmissionSupported || isDataStorageSupported)
      {
        IVariable temporarySystemCommandVariable = this.GetTemporarySystemCommandVariable();
        writeControllerSystemCommandHandler = new WriteControllerSystemCommandHandler(this._loggingService,
                                                                                      this._messageService,
                                                                                      this._languageService,
                                                                                      temporarySystemCommandVariable,
                                                                                      isBlockParameterTransmissionSupported,
                                                                                      isDataStorageSupported);
      }
      else
      {
        writeControllerSystemCommandHandler = new WriteControllerSystemCommandHandler(this._loggingService,
                                                                                      this._messageService,
                                                                                      this._languageService,
                                                                                      null,
                                                                                      false,
                                                                                      false);
      }

      ITaskController taskController;
      if (taskType == TaskType.WriteSynchronization)
      {
        taskController = new WriteSynchronizationController(this._loggingService, this._messageService, this._languageService,
                                                            this._settings, taskType);
      }
      else if (taskType == TaskType.DownLoad ||
               taskType == TaskType.DownLoadDifferences ||
               taskType == TaskType.DeviceReplicationWrite)
      {
        taskController = new WriteController(this._loggingService, this._messageService, this._languageService,
                                             this._settings, taskType, writeControllerSystemCommandHandler, options);
      }
      else
      {
        throw new ArgumentOutOfRangeException("taskType");
      }
      return taskController;
    }

    /// <summary>
    /// Returns null when the combined scope has no variable named V_SystemCommand. Otherwise it
    /// returns the result of CreateCopyOfUIntegerVariable on that variable, from a new IODD 1.1
    /// variable instantiator.
    /// </summary>
    private IVariable GetTemporarySystemCommandVariable()
    {
      IVariable temporarySystemCommandVariable = null;
      if (this._device.DeviceFunction.CombinedScope.Variables.Contains("V_SystemCommand"))
      {
        // The cast throws InvalidCastException if the variable stored under that name is not a
        // UIntegerVariable.
        UIntegerVariable systemCommandVariable = (UIntegerVariable)
          this._device.DeviceFunction.CombinedScope.Variables["V_SystemCommand"];
        VariableInstantiator_IODD_1_1 temporaryVariableFactory = new VariableInstantiator_IODD_1_1(this._sessionInfrastructure);
        temporarySystemCommandVariable = temporaryVariableFactory.CreateCopyOfUIntegerVariable(systemCommandVariable);
      }
      return temporarySystemCommandVariable;
    }

    /// <summary>
    /// Stores the new state and raises CurrentProcessDataStateChanged only when the state changes.
    /// For example, two controllers reporting the same state in a row raise the event once.
    /// </summary>
    private void OnProcessDataStateChanged(object sender, ProcessDataStateChangedEventArgs args)
    {
      if (this._taskCoordinator.CurrentProcessDataState == args.ProcessDataState)
      {
        return;
      }

      this._taskCoordinator.CurrentProcessDataState = args.ProcessDataState;
      EventHandler handler = this.CurrentProcessDataStateChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }
    
    /// <summary>
    /// Hooked only on synchronization controllers, where it removes one communication in progress
    /// for each finished transmission.
    /// </summary>
    private void OnTransmissionEnded(object sender, EventArgs args)
    {
      this._taskCoordinator.RemoveOneCommunicationInProgress();
    }
    
    /// <summary>
    /// Paired with OnTransmissionEnded; each transmission start adds one communication in progress.
    /// </summary>
    private void OnTransmissionStarted(object sender, EventArgs args)
    {
      this._taskCoordinator.AddNewCommunicationInProgress();
    }
    
    /// <summary>
    /// Shared path for one-shot transfers. It claims the task type, then either starts a controller
    /// or, when not connected and not delayed, releases the claim and reports Failed at once. The
    /// finally action receives true only for a Succeeded controller result, and false in the
    /// immediate-failure branch.
    /// </summary>
    private void PerformRequest(ICollection<IParameter> parameters, Action<CommunicationTaskResult> resultAction, TaskType taskType,
                                TaskControllerOptions options, Action<bool> finallyAction = null)
    {
      // The claim is made first. If SetActiveTask throws, which StartReadSynchronizingRequest
      // expects a CommunicationManagerException can do, no controller is created and neither
      // action runs.
      this._taskCoordinator.SetActiveTask(taskType);

      // Requests with StartDelayed start a controller whatever the connection state.
      if (this._managedConnection.ConnectionState == ConnectionState.Connected || options.StartDelayed)
      {
        ITaskController taskController;
        // Only the five one-shot task types are handled; synchronization types use their own start
        // paths.
        switch (taskType)
        {
          case TaskType.UpLoad:
          case TaskType.DeviceReplicationRead:
            taskController = this.CreateReadController(taskType, options);
            break;

          case TaskType.DownLoad:
          case TaskType.DownLoadDifferences:
          case TaskType.DeviceReplicationWrite:
            taskController = this.CreateWriteController(taskType, options);
            break;

          default:
            throw new ArgumentOutOfRangeException("taskType");
        }

        IErrorTypeInfoCollection errorTypeInfos = this._device.DeviceFunction.CombinedScope.ErrorTypeInfos;
        taskController.Initialize(this._managedConnection, parameters, errorTypeInfos, this._taskCoordinator,
                                  this._connectionController);
        // Process data state changes are forwarded for one-shot tasks too, so
        // CurrentProcessDataStateChanged can fire during an upload or download.
        taskController.ProcessDataStateChanged += this.OnProcessDataStateChanged;
        taskController.TaskFinished += (sender, eventArgs) =>
        {
          try
          {
            // The result is copied so it can be replaced by Canceled when the coordinator reports
            // this type as canceling. For example, an upload that ends Succeeded after
            // CancelRequest reaches the result action as Canceled.
            CommunicationTaskResult taskResult = eventArgs.TaskResult;
            // Matches the single AddNewCommunicationInProgress below: a one-shot task counts as
            // one communication for its whole run, not one per transmission.
            this._taskCoordinator.RemoveOneCommunicationInProgress();
            taskController.Terminate();
            if (this._taskCoordinator.IsTaskCanceling(taskType))
            {
              taskResult = CommunicationTaskResult.Canceled;
            }
            // The canceling state is read before the type is released for the next request.
            this._taskCoordinator.ResetActiveTask(taskType);
            resultAction?.Invoke(taskResult);
            taskController.ProcessDataStateChanged -= this.OnProcessDataStateChanged;
          }
          catch (Exception ex)
          {
            this._loggingService.LogException(ex, this.GetType().FullName);
          }
          finally
          {
            // The finally action gets the controller's own result, not the Canceled override.
            if (finallyAction != null)
            {
              finallyAction(eventArgs.TaskResult == CommunicationTaskResult.Succeeded);
            }
            // If TaskFinished were raised again, the null-conditional invoke would skip the result
            // action, so the caller gets at most one result.
            resultAction = null;
          }
        };
        // Progress is forwarded with this manager as the sender, not the controller.
        taskController.CommunicationTaskProgress +=
          (sender, eventArgs) => this.RaiseCommunicationTaskProgress(eventArgs);
        // The count is raised before the thread starts, so it is already in place if the task
        // finishes at once.
        this._taskCoordinator.AddNewCommunicationInProgress();
        this.StartTaskInThread(taskController);
      }
      else
      {
        // Not connected and not delayed: the claim is released and the caller hears of the failure
        // synchronously. An exception from the result action is logged, and the finally action
        // still runs with false.
        this._taskCoordinator.ResetActiveTask(taskType);
        try
        {
          resultAction?.Invoke(CommunicationTaskResult.Failed);
        }
        catch (Exception ex)
        {
          this._loggingService.LogException(ex, this.GetType().FullName);
        }
        finally
        {
          if (finallyAction != null)
          {
            finallyAction(false);
          }
        }
      }
    }
    
    private void RaiseCommunicationTaskProgress(ProgressEventArgs eventArgs)
    {
      EventHandler<ProgressEventArgs> handler = this.CommunicationTaskProgress;
      if (handler != null)
      {
        handler(this, eventArgs);
      }
    }

    /// <summary>
    /// Only runtime COM objects are released; a managed callback is left alone, because
    /// Marshal.ReleaseComObject throws ArgumentException for objects that are not COM objects.
    /// </summary>
    private static void ReleaseComObject(ICommunicationTaskCallback callback)
    {
      if (callback.GetType().IsCOMObject)
      {
        Marshal.ReleaseComObject(callback);
      }
    }
    
    /// <summary>
    /// Starts a periodic read controller at the given interval. When the connection is not
    /// Connected, the method returns without claiming the task, creating a controller or raising
    /// any event.
    /// </summary>
    private void StartReadSynchronizingRequest(ICollection<IParameter> parameters, TaskType taskType, ushort interval)
    {
      if (this._managedConnection.ConnectionState == ConnectionState.Connected)
      {
        try
        {
          this._taskCoordinator.SetActiveTask(taskType);
        }
        catch (CommunicationManagerException)
        {
          // When the type cannot be claimed, the matching Stopped event is raised with Failed
          // before rethrowing, so subscribers see an end even though no Started was raised. The
          // default branch covers the variables type.
          switch (taskType)
          {
            case TaskType.ReadSynchronizationForProcessDataItems:
              if (this.ReadSynchronizingProcessDataItemsStopped != null)
              {
                this.ReadSynchronizingProcessDataItemsStopped(null,
                                                              new TaskFinishedEventArgs(CommunicationTaskResult.Failed));
              }
              break;

            default:
              if (this.ReadSynchronizingVariablesStopped != null)
              {
                this.ReadSynchronizingVariablesStopped(null, new TaskFinishedEventArgs(CommunicationTaskResult.Failed));
              }
              break;
          }
          throw;
        }
        // Synchronization controllers are never delayed and never cancelable through
        // CancelCurrentTasks; StopSynchronizingRequest ends them.
        ITaskController taskController = this.CreateReadController(taskType,
                                                                  new TaskControllerOptions()
                                                                    {
                                                                      Interval = interval,
                                                                      Cancelable = CancelType.NotCancelable,
                                                                      StartDelayed = false
                                                                    });
        IErrorTypeInfoCollection errorTypeInfos = this._device.DeviceFunction.CombinedScope.ErrorTypeInfos;
        taskController.Initialize(this._managedConnection, parameters, errorTypeInfos, this._taskCoordinator, 
                                  this._connectionController);
        // Only the process data synchronization forwards process data state changes, and it
        // unhooks them again in its TaskFinished handler.
        if (taskType == TaskType.ReadSynchronizationForProcessDataItems)
        {
          taskController.ProcessDataStateChanged += this.OnProcessDataStateChanged;
        }
        taskController.TransmissionStarted += this.OnTransmissionStarted;
        taskController.TransmissionEnded += this.OnTransmissionEnded;
        // The task type is captured by the lambda, so each controller raises the Started event for
        // its own kind.
        taskController.TaskStarted += (sender, eventArgs) =>
        {
          try
          {
            switch (taskType)
            {
              case TaskType.ReadSynchronizationForProcessDataItems:
                if (this.ReadSynchronizingProcessDataItemsStarted != null)
                {
                  this.ReadSynchronizingProcessDataItemsStarted(sender, eventArgs);
                }
                break;

              case TaskType.ReadSynchronizationForVariables:
                if (this.ReadSynchronizingVariablesStarted != null)
                {
                  this.ReadSynchronizingVariablesStarted(sender, eventArgs);
                }
                break;
            }
          }
          catch (Exception ex)
          {
            this._loggingService.LogException(ex, this.GetType().FullName);
          }
        };
        // Terminates the controller, frees the type, raises the matching Stopped event and unhooks
        // the handlers. Exceptions are logged, as in the other TaskFinished handlers.
        taskController.TaskFinished += (sender, eventArgs) =>
        {
          try
          {
            // No count is held for the synchronization task itself; each transmission is counted
            // through the transmission events.
            taskController.Terminate();
            this._taskCoordinator.ResetActiveTask(taskType);
            switch (taskType)
            {
              case TaskType.ReadSynchronizationForProcessDataItems:
                if (this.ReadSynchronizingProcessDataItemsStopped != null)
                {
                  this.ReadSynchronizingProcessDataItemsStopped(sender, eventArgs);
                }
                taskController.ProcessDataStateChanged -= this.OnProcessDataStateChanged;
                break;

              case TaskType.ReadSynchronizationForVariables:
                if (this.ReadSynchronizingVariablesStopped != null)
                {
                  this.ReadSynchronizingVariablesStopped(sender, eventArgs);
                }
                break;
            }
            taskController.TransmissionStarted -= this.OnTransmissionStarted;
            taskController.TransmissionEnded -= this.OnTransmissionEnded;
          }
          catch (Exception ex)
          {
            this._loggingService.LogException(ex, this.GetType().FullName);
          }
        };
        taskController.CommunicationTaskProgress +=
          (sender, eventArgs) => this.RaiseCommunicationTaskProgress(eventArgs);

        this.StartTaskInThread(taskController);
      }
    }

    /// <summary>
    /// Runs StartTaskRequest on a new thread so the request returns at once. The background flag
    /// keeps the thread from holding the process open, and the catch logs exceptions, which would
    /// otherwise end the process on an unhandled thread.
    /// </summary>
    private void StartTaskInThread(ITaskController taskController)
    {
      if (taskController == null)
      {
        throw new ArgumentNullException("taskController");
      }

      var threadMethod = new ParameterizedThreadStart(
        obj =>
          {
            try
            {
              ((ITaskController) obj).StartTaskRequest();
            }
            catch (Exception e)
            {
              this._loggingService.LogException(e, this.GetType().FullName);
            }
          });
      // The name combines the namespace, the controller's class name and a new GUID, so concurrent
      // task threads can be told apart.
      var taskThread = new Thread(threadMethod)
        {
          IsBackground = true,
          Name =
            string.Format("{0}: Task thread for {1} (ID={2})", this.GetType().Namespace, taskController.GetType().Name,
                          Guid.NewGuid())
        };
      taskThread.Start(taskController);
    }

    /// <summary>
    /// Only checks that the type is active and requests a cancel. The Stopped event and the release
    /// of the type come later from the controller's TaskFinished handler.
    /// </summary>
    private void StopSynchronizingRequest(TaskType taskType)
    {
      if (!this._taskCoordinator.IsTaskActive(taskType))
      {
        // The localized format text is looked up by the runtime type's full name plus a suffix,
        // and the task type is filled into it.
        string activeReadSynchronizationTaskStopFailed = this._languageService.GetText(this.GetType().FullName + ".NoSynchronizingTaskToStop");
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                           activeReadSynchronizationTaskStopFailed, taskType));
      }
      this._taskCoordinator.CancelTask(new[] {taskType});
    }

    /// <summary>
    /// Aborts the thread held in _taskThreadForUnitTesting if it is still alive, then clears the
    /// field; threads from StartTaskInThread are not tracked here.
    /// </summary>
    public void Terminate()
    {
      if (this._taskThreadForUnitTesting != null && this._taskThreadForUnitTesting.IsAlive)
      {
        this._taskThreadForUnitTesting.Abort();
      }
      this._taskThreadForUnitTesting = null;
    }

    #endregion
  }
}
