/*
 * String parameter type with current, device replication and default values, a settable Encoding,
 * a FixedLength and a check for candidate strings.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("253B04C5-3F38-477c-9A30-80098345001B")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IStringType : ISimpleType, IType
  {
    string Value { get; set; }
    string DeviceReplicationValue { get; set; }
    string DefaultValue { get; }
    Encoding Encoding { get; set; }
    uint FixedLength { get; }
    bool IsAllowedValue(string value);
  }
}
