using System;
using System.Globalization;
using DradeNia.DDInterpreter;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using DradeNia.GenericDeviceDTM.Configurator.Utilities;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    /// <summary>
    /// Makes the interpreter's device catalogue service and hands it the configurator's logging
    /// and message services.
    /// </summary>
    internal static class DeviceCatalogueServiceFactory
    {
        /// <summary>
        /// Returns null (and logs why) when the catalogue service cannot be made.
        /// </summary>
        internal static IDeviceCatalogueService Create(ILoggingService loggingService)
        {
            try
            {
                var service = new DeviceCatalogueService();
                service.Init(new Infrastructure(loggingService));
                return service;
            }
            catch (Exception exception)
            {
                loggingService.LogMessage(LoggingLevel.Error, "DTMConfigurator", string.Empty,
                    string.Format(CultureInfo.InvariantCulture, "Cannot create the device catalogue: {0}", exception.Message), typeof(DeviceCatalogueService).FullName);
                return null;
            }
        }

        private sealed class Infrastructure : IInterpreterInfrastructure
        {
            internal Infrastructure(ILoggingService loggingService)
            {
                LoggingService = loggingService;
            }

            public ILoggingService LoggingService { get; }

            /// <summary>
            /// The configurator passes every folder to CreateCatalogue, so it has no defaults.
            /// </summary>
            public ISettings DefaultSettings
            {
                get { return null; }
            }

            public IMessageService MessageService { get; } = new MessageService();
        }
    }
}
