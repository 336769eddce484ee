/*
 * Turns a timespan parameter into a record item by delegating to a RecordItem helper built over
 * this object and its parent record. Name and NameTxt return the same helper text. Unlike the
 * other record items shown, its BitOffset can be set only from within the same assembly.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents a timespan record item.
	/// </summary>
	public class TimeSpanRecordItem : TimeSpanType, IRecordItem
	{
		private readonly RecordItem _recordItem;

		public TimeSpanRecordItem (IRecordType parent)
		{
			_recordItem = new RecordItem (this, parent);
			Parent = parent;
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
			internal set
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
