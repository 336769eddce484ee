namespace BasicComponents.BasicDeviceModel
{
    /// <summary>
    /// Base of a device model: its combined scope, whose data package is registered with the
    /// persistence service, and the persistence tasks on that data package.
    /// </summary>
    public class DeviceModel : IDeviceModel
    {
        private PersistenceManager _persistenceManager;

        public DeviceModel(IDeviceModelInfrastructure infrastructure)
        {
            Infrastructure = infrastructure;
        }

        public IDeviceModelInfrastructure Infrastructure { get; private set; }

        public DeviceModelScope CombinedScope { get; protected set; }

        /// <summary>
        /// Works on the data package of the combined scope as it is when first read.
        /// </summary>
        public IPersistenceTaskService PersistenceManager
        {
            get
            {
                if (_persistenceManager == null)
                {
                    _persistenceManager = new PersistenceManager(Infrastructure, CombinedScope.ParameterManager.DataPackage);
                }
                return _persistenceManager;
            }
        }

        public void RegisterCombinedScopeForPersistence()
        {
            Infrastructure.PersistenceService.RegisterPersistableItem(CombinedScope.ParameterManager.DataPackage);
        }

        public void UnregisterCombinedScopeForPersistence()
        {
            if (CombinedScope != null)
            {
                Infrastructure.PersistenceService.UnregisterPersistableItem(CombinedScope.ParameterManager.DataPackage);
            }
        }
    }
}
