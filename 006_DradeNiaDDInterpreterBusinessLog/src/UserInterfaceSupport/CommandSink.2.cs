using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
   /// <summary>
   /// This class implements the service which invokes commands on a given IODD interpreter instance.
   ///
   /// Implementation of CommandSink proxy for user interface presentation (device tools).
   /// The CommandSink allows the presentation to perform commands that involve communication with a device.
   /// This proxy implementation invokes the command methods on the received CommunicationManager.
   ///
   /// Methods are documented in CommandSink interface, see there.
   /// </summary>
   internal class CommandSink : BasicComponents.BasicDeviceModel.Communication.CommandSink
   {
      #region Private data

      private readonly ITransactionService _communicationTaskService;

      #endregion Private data

      #region Internal methods

      /// <summary>
      /// The task service is passed to the base class and also kept in a field.
      /// </summary>
      internal CommandSink (BasicComponents.BasicDeviceModel.Presentation.IDevice device, ITransactionLogService transactionLogService, ITransactionService communicationTaskService,
                            BasicComponents.BasicDeviceModel.Presentation.IUserInterface userInterface, IPresentationProvider presentationProvider) : base (device, transactionLogService, communicationTaskService, userInterface, presentationProvider)
      {
         _communicationTaskService = communicationTaskService;
      }

      #endregion Internal methods
   }
}
