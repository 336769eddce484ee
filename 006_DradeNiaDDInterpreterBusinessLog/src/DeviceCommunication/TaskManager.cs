/*
 * Groups the user interface communication task services in one internal type. Their members come
 * from TaskManagerBase or from the interfaces themselves, since TaskManager declares none.
 */
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	/// <summary>
	/// Adds no state or members, so all behaviour comes from TaskManagerBase.
	/// </summary>
	internal class TaskManager : TaskManagerBase, IUserInterfaceCommunicationTaskService, IUserInterfaceGeneralCommunicationTaskService, IUserInterfaceReadSynchronizationCommunicationTaskService, IUserInterfaceWriteSynchronizationCommunicationTaskService
	{
		#region constructors

		/// <summary>
		/// Does nothing beyond the base class constructor.
		/// </summary>
		public TaskManager ()
		{
		} // TaskManager()

		#endregion
	} // TaskManager
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
