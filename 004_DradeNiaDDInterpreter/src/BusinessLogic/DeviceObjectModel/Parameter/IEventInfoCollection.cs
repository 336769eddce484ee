/*
 * Collection of event descriptions with lookup by a 16-bit event code, where the ushort key covers
 * 0 to 65535.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{

  [Guid("81F061A9-BF09-4734-958D-07D2644ED1CC")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IEventInfoCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IEventInfo GetEventInfo(ushort code);
  }
}
