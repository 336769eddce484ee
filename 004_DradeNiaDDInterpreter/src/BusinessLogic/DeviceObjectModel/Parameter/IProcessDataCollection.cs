/*
 * Enumerable set of process data entries, each retrievable by its string id.
 */
using System.Collections;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  public interface IProcessDataCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IProcessData this[string id]
    {
      get;
    }
  }
}
