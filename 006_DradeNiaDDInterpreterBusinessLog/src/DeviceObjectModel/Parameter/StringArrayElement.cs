/*
 * Gives a string parameter array-element behaviour by forwarding bit offset, sub-index and display
 * name to an ArrayElement helper that holds this object and its parent array. The parent is also
 * kept here to back the Parent property.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents a string array element.
	/// </summary>
	public class StringArrayElement : StringType, IArrayElement
	{
		private readonly ArrayElement _arrayElement;

		public StringArrayElement (IArrayType parent)
		{
			_arrayElement = new ArrayElement (this, parent);
			Parent = parent;
		}

		#region IArrayElement Members

		public uint BitOffset
		{
			get
			{
				return _arrayElement.BitOffset;
			}
			set
			{
				_arrayElement.BitOffset = value;
			}
		}

		public override string Name
		{
			get
			{
				return _arrayElement.NameTxt;
			}
		}

		public IArrayType Parent { get; private set; }

		public byte SubIndex
		{
			get
			{
				return _arrayElement.SubIndex;
			}
			set
			{
				_arrayElement.SubIndex = value;
			}
		}

		#endregion

	}
}
