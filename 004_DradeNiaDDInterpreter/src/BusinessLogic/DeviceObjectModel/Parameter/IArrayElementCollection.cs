/*
 * Enumerable set of array elements that can also be looked up by string id instead of by subindex.
 */
using System.Collections;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  public interface IArrayElementCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IArrayElement this[string id]
    {
      get;
    }
  }
}
