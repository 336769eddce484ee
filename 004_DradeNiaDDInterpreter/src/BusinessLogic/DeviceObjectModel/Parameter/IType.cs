/*
 * Smallest type contract: it reports a DataType, whose aliases all fold onto twelve base values.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("65C2E716-573F-46bd-8D7B-3F14EE446D0F")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IType
  {
    DataType Datatype { get; }
  }
}
