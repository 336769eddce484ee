/*
 * Overall event state with five base values, 0 to 4. Aliases fold several spellings together: OK
 * and Disappears both equal NoEvents, and Init, Undefined and Unknown all equal NoStateAvailable.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("86CB6589-D615-401d-9E54-2B751942FC7D")]
  [ComVisible(true)]
  public enum EventsState
  {
    NoEvents,
    ActiveMessages,
    ActiveWarnings,
    ActiveErrors,
    NoStateAvailable,
    // Other spellings of the members above.
    Disappears = NoEvents,
    Error = ActiveErrors,
    Init = NoStateAvailable,
    Notification = ActiveMessages,
    OK = NoEvents,
    Undefined = NoStateAvailable,
    Unknown = NoStateAvailable,
    Warning = ActiveWarnings
  }
}
