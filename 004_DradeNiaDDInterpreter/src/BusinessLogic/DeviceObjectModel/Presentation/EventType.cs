/*
 * Kind of event, with five members numbered 0 to 4 and no aliases.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("BAAD1E84-8364-489f-B312-6D2C7204D45F")]
  [ComVisible(true)]
  public enum EventType
  {
    Error,
    Warning,
    Message,
    Notification,
    Appears
  }
}
