/*
 * Serves as the entry object for COM and .NET clients. It owns one InterpreterInfrastructure and
 * shares it with a device catalogue service and a session service. Each service is created on
 * first access to its property and bound to that infrastructure. Init fills the infrastructure
 * with settings, logging and messaging, but the service getters do not check whether Init has run.
 * Terminate shuts down the infrastructure first and then whichever services were created.
 */
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;

namespace DradeNia.DDInterpreter
{
    [Guid("2C01A619-B026-4B95-BB6B-5A0BD0386E63")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("DradeNia.DDInterpreter.Interpreter")]
    public class Interpreter : IInterpreter
    {
        public Interpreter()
        {
            // The infrastructure exists from construction but stays empty until Init supplies its
            // services and settings.
            _infrastructure = new InterpreterInfrastructure();
        }

        /// <summary>
        /// Return the device catalogue service.
        /// Needed by COM.
        /// </summary>
        public IDeviceCatalogueService DeviceCatalogueService
        {
            get
            {
                // The service is built and initialised on first access only; later calls return
                // that same instance.
                if (_deviceCatalogueService == null)
                {
                    _deviceCatalogueService = new DeviceCatalogueService();
                    _deviceCatalogueService.Init(_infrastructure);
                }
                return _deviceCatalogueService;
            }
        }

        /// <summary>
        /// Needed by COM.
        /// </summary>
        public void Init(string defaultDdFolderPath,
                         string defaultDdSchemaFolderPath,
                         uint defaultLanguageCode,
                         IInterpreterEnvironment environment,
                         InterpreterScenario scenario)
        {
            // Only environment is checked here; the folder paths may be null, while null logging
            // or message services are rejected by InterpreterInfrastructure.Initialize.
            if (environment == null)
            {
                throw new System.ArgumentNullException("environment");
            }

            // The DD folder paths, language code and scenario come from the arguments, while the
            // config folder comes from the environment.
            var defaultSettings = new Settings
                                  {
                                      DDFolderPath = defaultDdFolderPath,
                                      LanguageCode = defaultLanguageCode,
                                      DDSchemaFolderPath = defaultDdSchemaFolderPath,
                                      ConfigFolderPath = environment.ConfigFolderPath,
                                      InterpreterScenario = scenario
                                  };

            // Nothing is stored here if Initialize throws, so a failed Init leaves the
            // infrastructure empty.
            _infrastructure.Initialize(environment.LoggingService, defaultSettings, environment.MessageService);
        }

        /// <summary>
        /// Return the session service.
        /// Needed by COM.
        /// </summary>
        public ISessionService SessionService
        {
            get
            {
                if (_sessionService == null)
                {
                    _sessionService = new SessionService();
                    _sessionService.Init(_infrastructure);
                }
                return _sessionService;
            }
        }

        /// <summary>
        /// Needed only by COM.
        /// </summary>
        public void Terminate()
        {
            // Requires Init to have run, because InterpreterInfrastructure.Terminate calls into
            // the logging proxy that Initialize creates.
            _infrastructure.Terminate();

            _infrastructure = null;

            // Each service is terminated only if its getter was used, and its field is then
            // cleared.
            if (_deviceCatalogueService != null)
            {
                _deviceCatalogueService.Terminate();
                _deviceCatalogueService = null;
            }

            if (_sessionService != null)
            {
                _sessionService.Terminate();
                _sessionService = null;
            }
        }

        SessionService _sessionService;
        InterpreterInfrastructure _infrastructure;
        DeviceCatalogueService _deviceCatalogueService;
    }
}
