/*
 * Signed integer parameter type. Its current, device replication and default values are held as
 * long whatever the ushort BitLength says. Named value ranges and discrete values act as
 * constraints, and each is given generically and as an untyped COM-visible twin.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("17D00B33-1A53-48df-B93A-E4DD7EC250AC")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IIntegerType : ISimpleType, IType
  {
    long Value { get; set; }
    long DeviceReplicationValue { get; set; }
    long DefaultValue { get; }
    ushort BitLength { get; }
    [ComVisible(false)]
    ICollection<DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IIntegerValueRange> AllowedValueRanges
    {
      get;
    }
    ICollection AllowedValueRangesUntyped
    {
      get;
    }
    [ComVisible(false)]
    ICollection<DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IIntegerDiscreteValue> AllowedDiscreteValues
    {
      get;
    }
    ICollection AllowedDiscreteValuesUntyped
    {
      get;
    }
    bool IsAllowedValue(long value);
  }
}
