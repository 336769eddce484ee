using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.Constants.AdditionalSettings;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
   /// <summary>
   /// Central service that monitors the event queue as well as IODD and device validity
   /// </summary>
   internal interface ICommunicationManager
   {
      /// <summary>
      /// Gets the EventMonitoringService singleton
      /// </summary>
      IEventMonitorService EventMonitorService { get; }

      /// <summary>
      /// Gets the UserInterfaceCommunicationTaskService instance
      /// </summary>
      IUserInterfaceCommunicationTaskService UserInterfaceCommunicationTaskService { get; }

      /// <summary>
      /// Gets the UserInterfaceCommunicationTaskStatusProvider instance
      /// </summary>
      IUserInterfaceCommunicationTaskStatusProvider UserInterfaceCommunicationTaskStatusProvider { get; }

      /// <summary>
      /// Called to restart event monitoring and device validation tasks
      /// </summary>
      void Restart();

      /// <summary>
      /// Called for startup
      /// </summary>
      void Start();

      /// <summary>
      /// Called for shutdown
      /// </summary>
      void Stop();
   }
}
