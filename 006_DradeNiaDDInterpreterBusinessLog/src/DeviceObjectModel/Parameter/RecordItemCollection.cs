using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Collection of basic device model specific parameters.
    /// </summary>
    public sealed class RecordItemCollection :
        ListBase<IRecordItem, IRecordItem, IRecordItemCollection>, IRecordItemCollection
    {
    }
}
