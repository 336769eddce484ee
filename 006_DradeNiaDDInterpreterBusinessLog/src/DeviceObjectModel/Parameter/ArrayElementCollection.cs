namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents a collection of IArrayElement objects.
	/// </summary>
	public class ArrayElementCollection : ListBase<IArrayElement, IArrayElement, IArrayElementCollection>, IArrayElementCollection
	{
		/// <summary>
		/// Default constructor. Creates a new (empty) instance of the ArrayElementCollection class.
		/// </summary>
		public ArrayElementCollection()
			: base()
		{ }
	}
}
