/*
 * Float parameter type with current, device replication and default values. It has two constraint
 * lists, named value ranges and named discrete values, each given as a generic collection to .NET
 * and as an untyped collection to COM.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("92EB1AC3-A4ED-47cb-BF35-F40B75C17439")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IFloatType : ISimpleType, IType
  {
    float Value { get; set;}
    float DeviceReplicationValue { get; set; }
    float DefaultValue { get; }
    [ComVisible(false)]
    ICollection<DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IFloatValueRange> AllowedValueRanges
    {
      get;
    }
    /// <summary>
    /// Untyped twin of AllowedValueRanges, since generic collections cannot be exposed through COM.
    /// </summary>
    ICollection AllowedValueRangesUntyped
    {
      get;
    }
    [ComVisible(false)]
    ICollection<DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IFloatDiscreteValue> AllowedDiscreteValues
    {
      get;
    }
    ICollection AllowedDiscreteValuesUntyped
    {
      get;
    }
    bool IsAllowedValue(float value);
  }
}
