/*
 * One element of an array type, addressed by a byte subindex and linked back to the array type
 * that holds it.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("0C459A82-EAAB-4b13-B08B-BFC9C2027AAF")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IArrayElement : IDataItem
  {
    byte SubIndex { get; }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IArrayType Parent { get; }
  }
}
