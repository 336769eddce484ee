/*
 * Boolean parameter type with a current value, a device replication value and a default, plus a
 * list of named allowed values and an IsAllowedValue check.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("5C488F39-FF83-4094-ADCB-021658C07E04")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IBoolType : ISimpleType, IType
  {
    bool Value { get; set; }
    bool DeviceReplicationValue { get; set; }
    bool DefaultValue { get; }
    [ComVisible(false)]
    ICollection<IBoolDiscreteValue> AllowedDiscreteValues
    {
      get;
    }
    /// <summary>
    /// COM-facing copy of AllowedDiscreteValues, because the generic version above is hidden from
    /// COM.
    /// </summary>
    ICollection AllowedDiscreteValuesUntyped
    {
      get;
    }
    bool IsAllowedValue(bool value);
  }
}
