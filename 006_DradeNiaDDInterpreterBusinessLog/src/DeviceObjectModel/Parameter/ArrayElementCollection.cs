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

		/// <summary>
		/// The element with the given id; an unknown id throws KeyNotFoundException.
		/// </summary>
		public IArrayElement this[string id]
		{
			get
			{
				foreach (IArrayElement element in this)
				{
					if (element.Id == id)
					{
						return element;
					}
				}
				throw new System.Collections.Generic.KeyNotFoundException(id);
			}
		}
	}
}
