/*
 * Holds the five services a device model uses. Init sets all five together, and until it runs
 * every property is null.
 */
using BasicComponents.BaseServices;

namespace BasicComponents.BasicDeviceModel
{
    /// <summary>
    /// Holds the services the framework hands to the device model.
    /// </summary>
    public class DeviceModelInfrastructure : IDeviceModelInfrastructure
    {
        public ILanguageService LanguageService { get; private set; }

        public ILoggingService LoggingService { get; private set; }

        public IMessageService MessageService { get; private set; }

        public IPersistenceService PersistenceService { get; private set; }

        public IUnitService UnitService { get; private set; }

        /// <summary>
        /// The setters are private, so Init is the only way to set the services. Each call replaces
        /// all five, including with null arguments.
        /// </summary>
        public void Init(ILanguageService languageService, ILoggingService loggingService, IUnitService unitService, IMessageService messageService, IPersistenceService persistenceService)
        {
            LanguageService = languageService;
            LoggingService = loggingService;
            UnitService = unitService;
            MessageService = messageService;
            PersistenceService = persistenceService;
        }
    }
}
