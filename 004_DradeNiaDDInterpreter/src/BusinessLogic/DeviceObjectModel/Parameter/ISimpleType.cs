/*
 * Common base of single-valued parameter types, adding a flag for whether a default value is
 * defined.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("47BCDD09-4653-47ba-A5C4-3C25669A7877")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface ISimpleType : IType, IDataItem
  {
    bool HasDefaultValue { get; }
  }
}
