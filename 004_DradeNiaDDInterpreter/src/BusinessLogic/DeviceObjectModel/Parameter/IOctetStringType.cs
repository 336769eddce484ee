/*
 * Octet string parameter type with a FixedLength. .NET callers use the byte[] Value, DefaultValue
 * and IsAllowedValue, while COM callers use the ICollection-typed Untyped members. The device
 * replication value is reachable only through its Untyped member.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("A5A67498-E16D-45fc-82A5-1BE1DD2745C9")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IOctetStringType : ISimpleType, IType
  {
    ICollection ValueUntyped { get; set; }
    ICollection DeviceReplicationValueUntyped { get; set; }
    ICollection DefaultValueUntyped { get; }
    uint FixedLength { get; }
    [ComVisible(false)]
    byte[] Value { get; set; }
    [ComVisible(false)]
    byte[] DefaultValue { get; }
    bool IsAllowedValueUntyped(ICollection valueUntyped);
    [ComVisible(false)]
    bool IsAllowedValue(byte[] value);
  }
}
