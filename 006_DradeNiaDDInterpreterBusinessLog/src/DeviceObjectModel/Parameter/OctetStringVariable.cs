/*
 * Makes an octet-string parameter usable as a variable by forwarding every IVariable member to a
 * Variable helper built around this object. Name and description text are read-only here, while
 * access right, index, dynamic flag and data-storage exclusion are read and written through the
 * helper.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents a variable of the Octet Stream datatype.
	/// </summary>
	public class OctetStringVariable : OctetStringType, IVariable
	{

		#region Construction

		private readonly Variable _variable;

		public OctetStringVariable ()
		{
			// Passing this lets the helper act on this parameter's own data, and it must exist
			// before any IVariable member is used.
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
