/*
 * Point-in-time counterpart of ITimeSpanType. Its default, current and device replication values
 * are IHighGranularityDateTime objects, again with a check for allowed values.
 */
using BasicComponents.BasicDeviceModel.Datatypes;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("7A22D47E-39A5-41fb-919E-EAA48B65C81F")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface ITimeType : ISimpleType, IType
  {
    IHighGranularityDateTime DefaultValueRef { get; }
    bool IsAllowedValue(IHighGranularityDateTime value);
    IHighGranularityDateTime ValueRef { get; set; }
    IHighGranularityDateTime DeviceReplicationValueRef { get; set; }
  }
}
