/*
 * Array type whose elements can be enumerated or looked up by string id through ArrayElements.
 * GetElementAt picks an element by byte subindex, the same number IArrayElement.SubIndex reports.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("8DA311A9-F325-49c1-9A39-BA2A039E6C46")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IArrayType : IComplexType,IType
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IArrayElementCollection ArrayElements
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IArrayElement GetElementAt(byte theSubIndex);
  }
}
