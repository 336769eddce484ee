using BasicComponents.BaseServices;

namespace BasicComponents.BasicDeviceModel
{
    /// <summary>
    /// This interface offers language, logging and persistence, but no message or unit service,
    /// unlike IDeviceModelInfrastructure.
    /// </summary>
    public interface IDeviceModelEnvironment
    {
        /// <summary>
        /// Gets the service that determines which language should be presented to clients
        /// </summary>
        ILanguageService LanguageService { get; }

        /// <summary>
        /// Gets the service that handles logging of user information
        /// </summary>
        ILoggingService LoggingService { get; }


        /// <summary>
        /// Gets the service that loads and saves presentable objects from/to persistent media
        /// </summary>
        IPersistenceService PersistenceService { get; }
    }
}
