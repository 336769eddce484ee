/*
 * Makes a timespan parameter usable as a variable by forwarding every IVariable member to a
 * Variable helper created over this instance. Only the name and description texts are read-only.
 * Access right, index, dynamic flag and data-storage exclusion pass through the helper.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents a variable of the TimeSpan datatype.
	/// </summary>
	public class TimeSpanVariable : TimeSpanType, IVariable
	{

		#region Construction

		private readonly Variable _variable;

		public TimeSpanVariable ()
		{
			// The helper is bound to this object here, so all forwarded members act on this
			// timespan parameter.
			_variable = new Variable (this);
		}

		#endregion

		#region IVariable Members

		public AccessRight AccessRight
		{
			get
			{
				return _variable.AccessRight;
			}
			set
			{
				_variable.AccessRight = value;
			}
		}

		public string DescriptionTxt
		{
			get
			{
				return _variable.DescriptionTxt;
			}
		}

		public ushort Index
		{
			get
			{
				return _variable.Index;
			}
			set
			{
				_variable.Index = value;
			}
		}

		public bool IsDynamic
		{
			get
			{
				return _variable.IsDynamic;
			}
			set
			{
				_variable.IsDynamic = value;
			}
		}

		public IsExcludedFromDataStorage IsExcludedFromDataStorage
		{
			get
			{
				return _variable.IsExcludedFromDataStorage;
			}
			set
			{
				_variable.IsExcludedFromDataStorage = value;
			}
		}

		public string NameTxt
		{
			get
			{
				return _variable.NameTxt;
			}
		}

		#endregion

	}
}
