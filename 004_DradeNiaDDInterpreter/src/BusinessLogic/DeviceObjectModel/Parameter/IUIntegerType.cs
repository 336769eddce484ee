/*
 * Unsigned counterpart of IIntegerType. Its values are ulong, spanning 0 to 18446744073709551615,
 * and it has a ushort BitLength. Named ranges and discrete values are given generically and as
 * untyped twins for COM.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("520527EA-081A-45fc-9C92-C7681D0F2C23")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IUIntegerType : ISimpleType, IType
  {
    ulong Value { get; set; }
    ulong DeviceReplicationValue { get; set; }
    ulong DefaultValue { get; }
    ushort BitLength { get; }
    [ComVisible(false)]
    ICollection<DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IUIntegerValueRange> AllowedValueRanges
    {
      get;
    }
    /// <summary>
    /// Untyped copy of AllowedValueRanges for COM, where the generic list above is hidden.
    /// </summary>
    ICollection AllowedValueRangesUntyped
    {
      get;
    }
    [ComVisible(false)]
    ICollection<DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IUIntegerDiscreteValue> AllowedDiscreteValues
    {
      get;
    }
    ICollection AllowedDiscreteValuesUntyped
    {
      get;
    }
    bool IsAllowedValue(ulong value);
  }
}
