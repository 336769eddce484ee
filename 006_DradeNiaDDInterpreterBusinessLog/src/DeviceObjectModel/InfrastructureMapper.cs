/*
 * Builds a new DeviceModelInfrastructure for the basic device model from a session's
 * infrastructure. The logging, unit and message services are each wrapped in a newly created
 * facade, persistence in a facade built around the session's service, and all of them are passed
 * to Init. Each call yields separate facade instances.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   using BasicComponents.BasicDeviceModel;

   internal class InfrastructureMapper
   {
      internal static DeviceModelInfrastructure Map(ISessionInfrastructure sessionInfrastructure)
      {
         var deviceModelInfrastructure = new DeviceModelInfrastructure();

         var loggingServiceFacade = new LoggingServiceFacade();
         loggingServiceFacade.Init(sessionInfrastructure.InterpreterInfrastructure.LoggingService);

         var unitServiceFacade = new UnitServiceFacade();
         unitServiceFacade.Init(sessionInfrastructure.UnitService);

         var messageServiceFacade = new MessageServiceFacade();
         messageServiceFacade.Init(sessionInfrastructure.InterpreterInfrastructure.MessageService);

         var persistenceServiceFacade = new PersistenceServiceFacade(sessionInfrastructure.PersistenceService);
         
         deviceModelInfrastructure.Init(
            sessionInfrastructure.LanguageService as BasicComponents.BaseServices.ILanguageService /*ILanguageService*/,
            loggingServiceFacade /*ILoggingService*/,
            unitServiceFacade /*IUnitService*/,
            messageServiceFacade /*IMessageService*/,
            persistenceServiceFacade /*IPersistenceService*/
            );

         return deviceModelInfrastructure;
      }
   }
}
