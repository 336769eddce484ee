/*
 * Mode of an event, with four base members valued 0 to 3. Single aliases SingleShot, and
 * MultipleAppearDisappear and Repeat both alias AppearDisappear.
 */
using System;
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
  [Guid("B6A719CB-A6D6-4353-8CEB-F71E4869DF4C")]
  [ComVisible(true)]
  public enum EventMode
  {
    SingleShot,
    AppearDisappear,
    Appears,
    Disappears,
    // Other spellings of the members above.
    Single = SingleShot,
    MultipleAppearDisappear = AppearDisappear,
    Repeat = AppearDisappear
  }
}
