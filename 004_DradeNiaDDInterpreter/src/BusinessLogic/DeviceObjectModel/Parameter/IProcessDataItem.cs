/*
 * One direction of process data as a data item. It carries an active flag, the direction, a name
 * text and its bit length as a ushort.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("3B1AA721-4496-48bf-BE7D-897485429452")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IProcessDataItem : IDataItem
  {
    bool Active { get; }
    ProcessDataDirection Direction { get; }
    string NameTxt { get; }
    ushort ProcessDataBitLength { get; }
  }
}
