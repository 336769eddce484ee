/*
 * Record type whose items are listed in RecordItems, and which reports a ushort BitLength. Each
 * item locates itself by bit offset and subindex.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("96817C75-AF03-4281-B655-94AB5509A970")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IRecordType : IComplexType, IType
  {
    ushort BitLength { get; }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IRecordItemCollection RecordItems
    {
      get;
    }
  }
}
