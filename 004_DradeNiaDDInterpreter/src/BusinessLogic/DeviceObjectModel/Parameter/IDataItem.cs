/*
 * Root of the parameter model: every data item carries a string id and an IType whose Datatype
 * names its kind.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("25277D80-1026-445a-ACA2-F311561F911D")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IDataItem
  {
    string Id { get; }
    IType Type { get; }
  }
}
