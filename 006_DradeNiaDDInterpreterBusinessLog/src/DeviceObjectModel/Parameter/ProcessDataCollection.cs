namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Allows to handle a collection of process data items.
	/// </summary>
	/// <remarks>
	/// XSD type: ProcessDataCollectionT
	/// </remarks>
	public class ProcessDataCollection : DictionaryBase<string, IProcessData, IProcessData, IProcessDataCollection>, IProcessDataCollection
	{
	}
}
