/*
 * Turns user-interface commands into calls on the communication task service and the device's
 * persistence manager. Each communication command catches any exception and shows its message in a
 * Stop message box rather than rethrowing it. Upload, replication load and the four
 * read-synchronization start/stop events then push a status-changed notification to the managed
 * user interface. Export and import use file dialogs that this object creates, owns and reuses, so
 * the last chosen folder is remembered. Dispose releases the dialogs and removes the event
 * subscriptions made in the constructor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
	internal class CommandSink : ICommandSink, IDisposable
	{
		public void CancelCurrentCommunicationTask()
		{
			try
			{
				// A failing cancel is reported to the user, not propagated to the caller.
				this._userInterfaceCommunicationTaskService.CancelRequest();
			}
			catch (Exception ex)
			{
				this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
					MessageBoxType.Stop,
					null,
					ex.Message
					);
			}
		}

		public void DeviceReplicationLoadRequest()
		{
			try
			{
				// Both collections come from the combined scope and are read inside the try block.
				// A failure while reaching them also ends in the message box.
				IVariableCollection vars = this._device.DeviceFunction.CombinedScope.Variables;
				IProcessDataCollection pdvs = this._device.DeviceFunction.CombinedScope.ProcessDatas;

				// The status notification after the try block runs whether the request succeeded
				// or failed.
				this._userInterfaceCommunicationTaskService.DeviceReplicationLoadRequest(vars, pdvs);
			}
			catch (Exception ex)
			{
				this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
					MessageBoxType.Stop,
					null,
					ex.Message
					);
			}

			//1.4.2 Enable and disable control elements...
			this.SignalStatusChanged(StatusChangeKind.Other, string.Empty);
		}

		public void DownloadDifferencesRequest()
		{
			try
			{
				// Unlike upload and replication load, the download commands send no status
				// notification of their own.
				this._userInterfaceCommunicationTaskService.DownloadDifferencesRequest(
					this._presentationProvider
					);
			}
			catch (Exception ex)
			{
				this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
					MessageBoxType.Stop,
					null,
					ex.Message
					);
			}
		}

		public void DownloadRequest()
		{
			try
			{
				this._userInterfaceCommunicationTaskService.DownloadRequest(this._presentationProvider);
			}
			catch (Exception ex)
			{
				this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
					MessageBoxType.Stop,
					null,
					ex.Message
					);
			}
		}

		public void ExportInterpreterDataSet()
		{
			//1.4.2 ... with regard to external commands (and InterpreterDataSet/XML saving/loading...
			if (!this._sessionInfrastructure.InterpreterInfrastructure.MessageService.CanOpenPrivateDialog)
			{
				// When private dialogs are not allowed, the export ends silently without asking
				// for a file.
				return;
			}
			//...1.4.2

			IDeviceIdentificationInfo deviceIdentificationInfo = this._presentationProvider.DeviceIdentificationInfo;
			string ddFileName = deviceIdentificationInfo.DDFileName;
			// Invariant culture keeps these ID strings independent of the user's regional
			// settings.
			string vendorId = deviceIdentificationInfo.VendorId.ToString(CultureInfo.InvariantCulture);
			string deviceId = deviceIdentificationInfo.DeviceId.ToString(CultureInfo.InvariantCulture);
			// Without a selected device variant, an empty product ID is passed on.
			string productId = deviceIdentificationInfo.SelectedDeviceVariant != null
			                   	? deviceIdentificationInfo.SelectedDeviceVariant.ProductId
			                   	: string.Empty;

			// Proposes a name from the DD file name without extension plus local time. For
			// example, DD file Foo.xml gives "Foo_InterpreterData_" followed by year-month-day, an
			// underscore, hours with a literal h, minutes with m, seconds with s, and ".xml".
			this._saveFileDialog.FileName = string.Format(
				"{0}_InterpreterData_{1:yyyy-MM-dd_HH'h'mm'm'ss's'}.xml",
				Path.GetFileNameWithoutExtension(deviceIdentificationInfo.DDFileName),
				DateTime.Now
				);

			// This part has no try/catch, so exceptions from the cast or the export reach the
			// caller instead of a message box.
			if (this._saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				((DeviceFunction)this._device.DeviceFunction).PersistenceManager.ExportInterpreterDataSet(
					this._saveFileDialog.FileName,
					vendorId,
					deviceId,
					productId,
					ddFileName
					);

				// The next export dialog opens in the folder just used.
				this._saveFileDialog.InitialDirectory = Path.GetDirectoryName(this._saveFileDialog.FileName);
			}
		}

		/// <summary>
		/// Mirrors ExportInterpreterDataSet, but the open dialog gets no proposed file name.
		/// </summary>
		public void ImportInterpreterDataSet()
		{
			//1.4.2 ... with regard to external commands (and InterpreterDataSet/XML saving/loading...
			if (!this._sessionInfrastructure.InterpreterInfrastructure.MessageService.CanOpenPrivateDialog)
			{
				return;
			}
			//...1.4.2

			IDeviceIdentificationInfo deviceIdentificationInfo = this._presentationProvider.DeviceIdentificationInfo;
			string ddFileName = deviceIdentificationInfo.DDFileName;
			string vendorId = deviceIdentificationInfo.VendorId.ToString(CultureInfo.InvariantCulture);
			string deviceId = deviceIdentificationInfo.DeviceId.ToString(CultureInfo.InvariantCulture);
			string productId = deviceIdentificationInfo.SelectedDeviceVariant != null
			                   	? deviceIdentificationInfo.SelectedDeviceVariant.ProductId
			                   	: string.Empty;

			// The identification values are sent along with the chosen file to the persistence
			// manager's import.
			if (this._fileOpenDialog.ShowDialog() == DialogResult.OK)
			{
				((DeviceFunction)this._device.DeviceFunction).PersistenceManager.ImportInterpreterDataSet(
					this._fileOpenDialog.FileName,
					vendorId,
					deviceId,
					productId,
					ddFileName
					);
				
				// The next import dialog opens in the folder just used.
				this._fileOpenDialog.InitialDirectory = Path.GetDirectoryName(this._fileOpenDialog.FileName);
			}
		}

		/// <summary>
		/// No dialog, no CanOpenPrivateDialog check and no catch. The persistence manager alone
		/// decides where the data set comes from.
		/// </summary>
		public void LoadInterpreterDataSet()
		{
			((DeviceFunction)this._device.DeviceFunction).PersistenceManager.LoadInterpreterDataSet();
		}

		public void SaveInterpreterDataSet()
		{
			((DeviceFunction)this._device.DeviceFunction).PersistenceManager.SaveInterpreterDataSet();
		}

		/// <summary>
		/// An unknown synchronization type throws ArgumentOutOfRangeException to the caller instead
		/// of showing a message.
		/// </summary>
		public void StartDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType)
		{
			switch (dataSynchronizationType)
			{
				case DataSynchronizationType.VariableRead:

					// The collection is read before the try block, so a failure here propagates
					// rather than being shown.
					IVariableCollection vars = this._device.DeviceFunction.CombinedScope.Variables;
					try
					{
						this._userInterfaceCommunicationTaskService.StartReadSynchronizingVariablesRequest(vars);
					}
					catch (Exception ex)
					{
						this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
							MessageBoxType.Stop,
							null,
							ex.Message
							);
					}
					break;
				case DataSynchronizationType.ProcessDataRead:

					// Read outside the try block, as in the variable case.
					IProcessDataCollection pdvs = this._device.DeviceFunction.CombinedScope.ProcessDatas;

					try
					{
						this._userInterfaceCommunicationTaskService.StartReadSynchronizingProcessDataItemsRequest(
							pdvs
							);
					}
					catch (Exception ex)
					{
						this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
							MessageBoxType.Stop,
							null,
							ex.Message
							);
					}
					break;
				default:

					throw new ArgumentOutOfRangeException("dataSynchronizationType");
			}
		}

		/// <summary>
		/// Stopping needs no collection, so each branch only wraps the service call.
		/// </summary>
		public void StopDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType)
		{
			switch (dataSynchronizationType)
			{
				case DataSynchronizationType.VariableRead:
					
					try
					{
						this._userInterfaceCommunicationTaskService.StopReadSynchronizingVariablesRequest();
					}
					catch (Exception ex)
					{
						this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
							MessageBoxType.Stop,
							null,
							ex.Message
							);
					}
					break;
				case DataSynchronizationType.ProcessDataRead:
					
					try
					{
						this._userInterfaceCommunicationTaskService.StopReadSynchronizingProcessDataItemsRequest();
					}
					catch (Exception ex)
					{
						this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
							MessageBoxType.Stop,
							null,
							ex.Message
							);
					}
					break;
				default:

					throw new ArgumentOutOfRangeException("dataSynchronizationType");
			}
		}

		public void UploadRequest()
		{
			try
			{
				IVariableCollection vars = this._device.DeviceFunction.CombinedScope.Variables;
				IProcessDataCollection pdvs = this._device.DeviceFunction.CombinedScope.ProcessDatas;

				// Variables and process data are uploaded in one request. A status notification
				// follows regardless of the outcome.
				this._userInterfaceCommunicationTaskService.UploadRequest(vars, pdvs);
			}
			catch (Exception ex)
			{
				this._sessionInfrastructure.InterpreterInfrastructure.MessageService.ShowMessageBox(
					MessageBoxType.Stop,
					null,
					ex.Message
					);
			}

			//1.4.2 Enable and disable control elements...
			this.SignalStatusChanged(StatusChangeKind.Other, string.Empty);
		}

		public void Dispose()
		{
			this.Dispose(true);
			// Finalization is suppressed because Dispose(true) has already released the dialogs
			// and the subscriptions.
			GC.SuppressFinalize(this);
		}

		internal CommandSink(
			IDevice device,
			ISessionInfrastructure sessionInfrastructure,
			IUserInterfaceCommunicationTaskService userInterfaceCommunicationTaskService,
			IUserInterface managedUserInterface,
			IPresentationProvider presentationProvider
			)
		{
			this._device = device;
			this._sessionInfrastructure = sessionInfrastructure;
			// The logging service is cached here, so sessionInfrastructure and its
			// InterpreterInfrastructure must be non-null at construction.
			this._loggingService = sessionInfrastructure.InterpreterInfrastructure.LoggingService;
			this._userInterfaceCommunicationTaskService = userInterfaceCommunicationTaskService;
			this._managedUserInterface = managedUserInterface;
			this._presentationProvider = presentationProvider;

			// Both dialogs accept only .xml files and start in the user's Personal folder until a
			// file has been chosen.
			this._saveFileDialog = new SaveFileDialog
				{
					DefaultExt = "xml",
					Filter = "XML (*.xml)|*.xml",
					AddExtension = true,
					CheckPathExists = true,
					InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
				};

			this._fileOpenDialog = new OpenFileDialog
				{
					DefaultExt = "xml",
					Filter = "XML (*.xml)|*.xml",
					AddExtension = true,
					CheckPathExists = true,
					InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
				};

			//1.4.2: Enable and disable control elements...NotifyProcess FunctionblockCommunication: Do not access closed file...
			this._userInterfaceCommunicationTaskService.ReadSynchronizingVariablesStarted +=
				this.OnReadSynchronizationVariablesStarted;

			// Each of the four subscriptions made here is removed again in Dispose(bool). Until
			// then, the service keeps a reference to this object.
			this._userInterfaceCommunicationTaskService.ReadSynchronizingVariablesStopped +=
				this.OnReadSynchronizationVariablesStopped;

			this._userInterfaceCommunicationTaskService.ReadSynchronizingProcessDataItemsStarted +=
				this.OnReadSynchronizationProcessDataItemsStarted;

			this._userInterfaceCommunicationTaskService.ReadSynchronizingProcessDataItemsStopped +=
				this.OnReadSynchronizationProcessDataItemsStopped;
			//...1.4.2

		}

		/// <summary>
		/// The finalizer path leaves the dialogs alone but still unsubscribes from the service.
		/// </summary>
		~CommandSink()
		{
			this.Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag makes repeated Dispose calls no-ops, so the dialogs are not disposed twice.
			if (!this._disposed)
			{
				// Dialogs are released only on the explicit Dispose path, not from the finalizer.
				if (disposing)
				{
					this._saveFileDialog.Dispose();
					this._fileOpenDialog.Dispose();
				}

				//1.4.2: Enable and disable control elements...NotifyProcess FunctionblockCommunication: Do not access closed file...
				this._userInterfaceCommunicationTaskService.ReadSynchronizingVariablesStarted -=
					this.OnReadSynchronizationVariablesStarted;

				this._userInterfaceCommunicationTaskService.ReadSynchronizingVariablesStopped -=
					this.OnReadSynchronizationVariablesStopped;

				this._userInterfaceCommunicationTaskService.ReadSynchronizingProcessDataItemsStarted -=
					this.OnReadSynchronizationProcessDataItemsStarted;

				this._userInterfaceCommunicationTaskService.ReadSynchronizingProcessDataItemsStopped -=
					this.OnReadSynchronizationProcessDataItemsStopped;
				//...1.4.2

				this._disposed = true;
			}
		}

		#region Fields

		private readonly IDevice _device;

		/// <summary>
		/// Used only to log exceptions thrown by the user interface's status notification.
		/// </summary>
		private readonly ILoggingService _loggingService;
		private readonly IUserInterface _managedUserInterface;
		private readonly IPresentationProvider _presentationProvider;
		private readonly ISessionInfrastructure _sessionInfrastructure;
		private readonly IUserInterfaceCommunicationTaskService _userInterfaceCommunicationTaskService;
		private readonly OpenFileDialog _fileOpenDialog;
		private readonly SaveFileDialog _saveFileDialog;
		private bool _disposed;

		#endregion

		#region "Notification support"

		//1.4.2 Enable and disable control elements...

		private void OnReadSynchronizationProcessDataItemsStarted(object sender, EventArgs e)
		{
			//1.4.2 Enable and disable control elements...
			this.SignalStatusChanged(StatusChangeKind.Other, string.Empty);
		}

		/// <summary>
		/// All four synchronization handlers do the same thing: they tell the user interface that
		/// its status changed, with no details.
		/// </summary>
		private void OnReadSynchronizationProcessDataItemsStopped(object sender, EventArgs e)
		{
			//1.4.2 Enable and disable control elements...
			this.SignalStatusChanged(StatusChangeKind.Other, string.Empty);
		}

		private void OnReadSynchronizationVariablesStarted(object sender, EventArgs e)
		{
			//1.4.2 Enable and disable control elements...
			this.SignalStatusChanged(StatusChangeKind.Other, string.Empty);
		}

		private void OnReadSynchronizationVariablesStopped(object sender, EventArgs e)
		{
			//1.4.2 Enable and disable control elements...
			this.SignalStatusChanged(StatusChangeKind.Other, string.Empty);
		}

		/// <summary>
		/// Does nothing when there is no managed user interface or it has no Notification sink.
		/// Exceptions from the sink are logged under this type's full name and swallowed.
		/// </summary>
		private void SignalStatusChanged(StatusChangeKind kindOfChange, string details)
		{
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

		#endregion
	}
}
