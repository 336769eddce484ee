namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{

    /// <summary>
    /// This class holds an instance of the base infrastructure.
    /// </summary>
    public class DeviceCatalogueService : IDeviceCatalogueService
    {
        /// <summary>
        /// Static, so all instances of the service share one infrastructure. Init on any instance
        /// replaces it for all, and Terminate clears it for all.
        /// </summary>
        private static IInterpreterInfrastructure _infrastructure;

        internal static IInterpreterInfrastructure Infrastructure { get { return _infrastructure; } }

        #region IDeviceCatalogueService Members

        /// <summary>
        /// Initializes the service.
        /// </summary>
        public void Init(IInterpreterInfrastructure interpreterInfrastructure)
        {
            _infrastructure = interpreterInfrastructure;
        }

        /// <summary>
        /// Terminates the service.
        /// </summary>
        public void Terminate()
        {
            // After this call, the catalogue-creating methods throw NullReferenceException until
            // Init is called again.
            _infrastructure = null;
        }

        /// <summary>
        /// Scan whole repository after valid DDs with the specified language code.
        /// </summary>
        /// <param name="ddFolderPath">path to the folder of the DD repository which contains the DD files</param>
        /// <param name="ddSchema">path to the folder of the used DD-Schema</param>
        /// <param name="languageCode">language code which should be used to load texts for GUI at the beginning</param>
        public IDeviceCatalogue CreateCatalogue(string ddFolderPath, string ddSchema, uint languageCode)
        {
            // Requires Init to have been called. Each call rescans and reparses the whole folder;
            // nothing is cached between catalogues.
            DeviceCatalogue catalogue = new DeviceCatalogue(ddFolderPath, ddSchema, languageCode, _infrastructure.LoggingService);
            catalogue.Init();
            return catalogue;
        }

        /// <summary>
        /// Scan whole repository after valid DDs with default language code and default schema folder path.
        /// </summary>
        /// <returns>the newly created device repository</returns>
        public IDeviceCatalogue CreateCatalogueWithDefaults()
        {
            DeviceCatalogue catalogue = new DeviceCatalogue(_infrastructure.DefaultSettings.DDFolderPath,
                                                            _infrastructure.DefaultSettings.DDSchemaFolderPath,
                                                            _infrastructure.DefaultSettings.LanguageCode,
                                                            _infrastructure.LoggingService);
            catalogue.Init();
            return catalogue;
        }

        /// <summary>
        /// Verify the valid stamp
        /// </summary>
        /// <param name="ddFilePath">DD file path and file name</param>
        /// <returns>true if device is valid otherwise false</returns>
        public bool IsStampValid(string ddFilePath)
        {
            // Checks only the stamp; the file is not parsed or validated against a schema.
            return DeviceCatalogue.IsStampValid(ddFilePath);
        }

        /// <summary>
        /// Find the device infos like vendor id, device id and device name. This is done by using a DeviceCatalogue repository.
        /// The DeviceCatalogue repository will be created by using default language code and default schema folder path.
        /// </summary>
        /// <param name="ddFolderPath">path to the folder of the DD repository which contains the DD files</param>
        /// <param name="vendorId">vendor id which should be searched</param>
        /// <param name="deviceId">device id which should be searched</param>
        /// <param name="productId">product id which should be searched</param>
        /// <returns>description object which contains the device infos if found, otherwise null</returns>
        public IDeviceVariantEntry SearchDeviceVariantEntry(string ddFolderPath, ushort vendorId, uint deviceId, string productId)
        {
            // Builds a full catalogue of the given folder just to answer one lookup, so the cost
            // grows with the repository size. Returns null when no variant matches.
            DeviceCatalogue catalogue = new DeviceCatalogue(ddFolderPath,
                                                            _infrastructure.DefaultSettings.DDSchemaFolderPath,
                                                            _infrastructure.DefaultSettings.LanguageCode,
                                                            _infrastructure.LoggingService);
            catalogue.Init();
            return catalogue.FindDeviceTypeVariant(vendorId, deviceId, productId);
        }
        #endregion
    }
}
