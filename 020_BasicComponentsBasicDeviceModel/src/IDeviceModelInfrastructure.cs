using BasicComponents.BaseServices;

namespace BasicComponents.BasicDeviceModel
{
    /// <summary>
    /// The communication between the model and the surrounding framework is done through the infrastructure instance. It has to provide
    /// all services which may be called by model instances.
    /// </summary>
    public interface IDeviceModelInfrastructure
    {
        /// <summary>
        /// Gets the service which is used for language handling in the framework
        /// </summary>
        ILanguageService LanguageService { get; }

        /// <summary>
        /// Gets the service which is used for logging model events.
        /// </summary>
        ILoggingService LoggingService { get; }

        /// <summary>
        /// Gets the service which is used to handle presentable object messages.
        /// </summary>
        IMessageService MessageService { get; }

        /// <summary>
        /// Gets the service which is used to load/save the model from/to persistent media.
        /// </summary>
        IPersistenceService PersistenceService { get; }

        /// <summary>
        /// Gets the service which is used for unit conversion.
        /// </summary>
        IUnitService UnitService { get; }
    }
}
