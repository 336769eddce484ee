/*
 * One field of a record type. It is placed by a bit offset and a byte subindex, and has a name, a
 * back link to its record and an access right restriction.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("975CA008-CA27-495c-98F6-7844B9C625E9")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IRecordItem : IDataItem
  {
    AccessRight AccessRightRestriction { get; }
    uint BitOffset { get; }
    string NameTxt { get; }
    IRecordType Parent { get; }
    byte SubIndex { get; }
  }
}
