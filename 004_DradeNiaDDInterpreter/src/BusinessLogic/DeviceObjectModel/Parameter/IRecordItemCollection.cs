using System.Collections;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
  /// <summary>
  /// The record items of a record type, indexed by position.
  /// </summary>
  public interface IRecordItemCollection : ICollection
  {
    DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter.IRecordItem this[int index]
    {
      get;
    }
  }
}
