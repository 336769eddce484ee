/*
 * Builds a Device from an IODD 1.1 XSD object model in three steps, each run by a per-call
 * instantiator that shares the same session infrastructure: identity, function, and connection
 * infos taken from the communication network profile. All three results go to Device.Init
 * together, so an exception in any step means no Device is returned.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory
{
    internal class Instantiator_IODD_1_1
    {
        private readonly ISessionInfrastructure _sessionInfrastructure;

        public Instantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }

        /// <summary>
        /// Instantiates the device.
        /// </summary>
        /// <param name="xsdObjectModel">The XSD object model.</param>
        /// <param name="standardDefinitions">The standard definitions.</param>
        /// <returns></returns>
        public Device Instantiate(IODevice xsdObjectModel, IODDStandardDefinitionsT standardDefinitions)
        {
            var deviceToInstantiate = new Device();

            var deviceIdentityInstantiator = new DeviceIdentityInstantiator_IODD_1_1(_sessionInfrastructure);
            DeviceIdentity deviceIdentity = deviceIdentityInstantiator.Instantiate(xsdObjectModel);

            var deviceFunctionInstantiator = new DeviceFunctionInstantiator_IODD_1_1(_sessionInfrastructure);
            // The standard definitions go only to the function instantiator; identity and
            // connection infos read the device model alone.
            DeviceFunction deviceFunction = deviceFunctionInstantiator.Instantiate(xsdObjectModel, standardDefinitions);

            var connectionInfoInstantiator = new ConnectionInfoInstantiator_IODD_1_1(_sessionInfrastructure);
            // Unlike the 1.0.1 path, connection infos are built here, keyed by product id.
            IConnectionInfoCollection connectionInfos = connectionInfoInstantiator.InstantiateConnectionInfos(xsdObjectModel);
            

            deviceToInstantiate.Init(deviceIdentity, deviceFunction, connectionInfos);

            return deviceToInstantiate;
        }
    }
}
