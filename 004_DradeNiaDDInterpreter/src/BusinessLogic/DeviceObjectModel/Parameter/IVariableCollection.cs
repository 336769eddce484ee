/*
 * Enumerable set of variables, each retrievable by string id.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  [Guid("1C5CE2E9-2588-488c-A32E-760F1E8959DA")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComVisible(true)]
  public interface IVariableCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IVariable this[string id]
    {
      get;
    }

    /// <summary>
    /// Contains takes an object, unlike the string-typed indexer, so any value compiles as a key.
    /// </summary>
    bool Contains(object id);
  }
}
