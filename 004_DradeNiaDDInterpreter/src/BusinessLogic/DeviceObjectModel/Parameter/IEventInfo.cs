/*
 * Describes one device event: a numeric code, name and description texts, and mode and type
 * values, each paired with a Has flag.
 */
using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{

  [Guid("0AAACDC1-0484-404f-AFE2-B398EC451C7B")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IEventInfo
  {
    /// <summary>
    /// IEventInfoCollection.GetEventInfo takes a ushort, so codes above 65535 cannot be passed to
    /// that lookup.
    /// </summary>
    uint Code { get; }
    string DescriptionTxt { get; }
    bool HasEventMode { get; }
    bool HasEventType { get; }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.EventMode Mode { get; }
    string NameTxt { get; }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation.EventType Type { get; }
  }

}
