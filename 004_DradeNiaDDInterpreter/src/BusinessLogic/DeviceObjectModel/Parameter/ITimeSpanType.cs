/*
 * Time span parameter type whose default, current and device replication values are held as
 * IHighGranularityTimeSpan objects. The latter two are settable, and there is a check for allowed
 * values.
 */
using BasicComponents.BasicDeviceModel.Datatypes;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("638FFE03-B304-40e9-89BC-3C85D437BE31")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface ITimeSpanType : ISimpleType, IType
  {
    IHighGranularityTimeSpan DefaultValueRef { get; }
    bool IsAllowedValue(IHighGranularityTimeSpan value);
    IHighGranularityTimeSpan ValueRef { get; set; }
    IHighGranularityTimeSpan DeviceReplicationValueRef { get; set; }
  }
}
