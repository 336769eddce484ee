/*
 * A string-keyed store of ConnectionInfo entries exposed as IConnectionInfo; all behaviour comes
 * from the base dictionary class.
 */
using BasicComponents.BasicDeviceModel.Parameter;
using static DradeNia.DDInterpreter.Constants;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel
{
   internal class ConnectionInfoCollection : BasicComponents.BasicDeviceModel.DictionaryBase<string, ConnectionInfo, IConnectionInfo, IConnectionInfoCollection>, IConnectionInfoCollection
   {
   }
}
