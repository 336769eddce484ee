using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel
{
    /// <summary>
    /// A part of a device model whose parameters one ParameterManager (and its data package, named
    /// by the scope id) collects.
    /// </summary>
    public class DeviceModelScope
    {
        public DeviceModelScope(IDeviceModelInfrastructure infrastructure, string id)
        {
            Infrastructure = infrastructure;
            Id = id;
            ParameterManager = new ParameterManager(infrastructure, id);
        }

        public string Id { get; private set; }

        public IDeviceModelInfrastructure Infrastructure { get; private set; }

        public ParameterManager ParameterManager { get; private set; }
    }
}
