/*
 * Adds the metadata that variables share to a data item: an access right, name and description
 * texts, a dynamic flag and a three-state marker for exclusion from data storage.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("378E8333-9931-48de-839D-AC2F7A5170D8")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IAbstractVariable : IDataItem
  {
    AccessRight AccessRight { get; }
    string DescriptionTxt { get; }
    bool IsDynamic { get; }
    IsExcludedFromDataStorage IsExcludedFromDataStorage { get; }
    string NameTxt { get; }
  }
}
