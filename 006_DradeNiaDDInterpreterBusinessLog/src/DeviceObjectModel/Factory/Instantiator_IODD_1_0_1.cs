/*
 * Builds a Device from an IODD 1.0.1 XSD object model. A new Device receives a DeviceIdentity from
 * the identity instantiator and a DeviceFunction from the function instantiator, and Init then
 * binds them. Both instantiators are created on each call with the shared session infrastructure.
 * No connection information is produced for this format.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory
{
    internal class Instantiator_IODD_1_0_1
    {
        private readonly ISessionInfrastructure _sessionInfrastructure;
        
        public Instantiator_IODD_1_0_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }

        /// <summary>
        /// Instantiates the specified XSD object model.
        /// </summary>
        /// <param name="xsdObjectModel">The XSD object model.</param>
        /// <param name="standardDefinitions">The standard definitions.</param>
        /// <returns></returns>
        public Device Instantiate(IODevice xsdObjectModel, IODDStandardDefinitionsT standardDefinitions)
        {
            var deviceToInstantiate = new Device();

            var deviceIdentityInstantiator = new DeviceIdentityInstantiator_IODD_1_0_1(_sessionInfrastructure);
            DeviceIdentity deviceIdentity = deviceIdentityInstantiator.Instantiate(xsdObjectModel);

            var deviceFunctionInstantiator = new DeviceFunctionInstantiator_IODD_1_0_1(_sessionInfrastructure);
            DeviceFunction deviceFunction = deviceFunctionInstantiator.Instantiate(xsdObjectModel, standardDefinitions);

            // The third argument of Init is the connection-info collection; it is null here,
            // whereas the 1.1 instantiator supplies one.
            deviceToInstantiate.Init(deviceIdentity, deviceFunction, null);

            return deviceToInstantiate;
        }
    }
}
