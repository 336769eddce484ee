/*
 * Turns an unsigned-integer parameter into a record item by delegating to a RecordItem helper
 * built over this object and its parent record, so setting the access-right restriction changes
 * this parameter's own rights. Name and NameTxt return the same helper text.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents an unsigned integer record item.
	/// </summary>
	public class UIntegerRecordItem : UIntegerType, IRecordItem
	{
		private readonly RecordItem _recordItem;

		public UIntegerRecordItem (IRecordType parent)
		{
			_recordItem = new RecordItem (this, parent);
			Parent = parent;
			// Unlike the other record items shown, this one marks itself as having a default value
			// from construction.
			base.HasDefaultValue = true;
		}

		#region IRecordItem Members

		public override string Name
		{
			get
			{
				return _recordItem.NameTxt;
			}
		}

		public AccessRight AccessRightRestriction
		{
			get
			{
				return _recordItem.AccessRightRestriction;
			}
			set
			{
				_recordItem.AccessRightRestriction = value;
			}
		}

		public uint BitOffset
		{
			get
			{
				return _recordItem.BitOffset;
			}
			set
			{
				_recordItem.BitOffset = value;
			}
		}

		public string NameTxt
		{
			get
			{
				return _recordItem.NameTxt;
			}
		}

		public IRecordType Parent { get; private set; }

		public byte SubIndex
		{
			get
			{
				return _recordItem.SubIndex;
			}
			set
			{
				_recordItem.SubIndex = value;
			}
		}

		#endregion
	}
}
