/*
 * Common base of structured types such as arrays and records, with a flag for whether their parts
 * can be reached by subindex.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("EFC1D910-A0A3-4554-AB2C-20D3C5519B54")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IComplexType : IType, IDataItem
  {
    bool SubIndexAccessSupported { get; }
  }
}
