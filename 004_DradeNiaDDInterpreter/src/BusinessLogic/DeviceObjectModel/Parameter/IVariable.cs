/*
 * A variable adds a 16-bit Index, 0 to 65535, to the shared variable metadata of
 * IAbstractVariable.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("AB647B59-32C6-4680-BC77-0C3545AE28A3")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IVariable : IAbstractVariable,IDataItem
  {
    UInt16 Index { get; }
  }
}
