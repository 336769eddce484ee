/*
 * Groups one process data entry under a string id: an input item, an output item and a condition,
 * each exposed read-only.
 */
using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("3B6C4B2C-99EE-4b00-8273-6BD6F0829746")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IProcessData
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.ICondition Condition
    {
      get;
    }
    string Id { get; }
    /// <summary>
    /// Each of the two items also reports its own Direction.
    /// </summary>
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IProcessDataItem InputProcessData
    {
      get;
    }
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IProcessDataItem OutputProcessData
    {
      get;
    }
  }
}
