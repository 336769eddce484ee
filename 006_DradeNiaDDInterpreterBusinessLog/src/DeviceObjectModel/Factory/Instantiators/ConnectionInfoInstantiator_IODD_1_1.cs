/*
 * Flattens the physical-layer connections of an IODD 1.1 device into one ConnectionInfo per
 * product reference, keyed by product id. A connection that lists three product refs yields three
 * entries. They share its connection symbol file name and description key but differ in ProductId.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    internal class ConnectionInfoInstantiator_IODD_1_1
    {
        private readonly ISessionInfrastructure _sessionInfrastructure;

        public ConnectionInfoInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }

        public IConnectionInfoCollection InstantiateConnectionInfos(IODevice device)
        {
            var productRefsAndConnectionSymbols = new ConnectionInfoCollection();
            CommNetworkProfileT commNetworkProfile = device.CommNetworkProfile;
            // The loop below reads TransportLayers straight from the result of this cast, so the
            // profile must be a DradeNiaCommNetworkProfileT.
            DradeNiaCommNetworkProfileT dradeNiaCommNetworkProfile = commNetworkProfile as DradeNiaCommNetworkProfileT;

            foreach (ConnectionT connection in dradeNiaCommNetworkProfile.TransportLayers.PhysicalLayer.Connection)
            {
                foreach (ProductRefT productRef in connection.ProductRef)
                {
                    var connectionInfo = new ConnectionInfo(_sessionInfrastructure);
                    connectionInfo.ConnectionSymbolFileName = connection.connectionSymbol;
                    
                    // Description is optional; when it is absent, DescriptionKey keeps whatever
                    // value ConnectionInfo starts with.
                    if (connection.Description != null)
                        connectionInfo.DescriptionKey = connection.Description.textId;

                    connectionInfo.ProductId = productRef.productId;

                    productRefsAndConnectionSymbols.Add(connectionInfo.ProductId, connectionInfo);
                }
            }

            return productRefsAndConnectionSymbols;
        }
    }
}
