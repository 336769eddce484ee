/*
 * Presents an existing parameter as a process-data item. Access rights, the active flag and the
 * name are read from and written to the wrapped ParameterBase. Bit offset, bit length and
 * direction are kept only in this object, and direction starts as In. Id and Type both return
 * null, so callers get no identifier or type description from this item.
 */
using BasicComponents.BasicDeviceModel.Parameter;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents a process data item.
	/// </summary>
	public class ProcessDataItem : IProcessDataItem
	{
		private readonly ParameterBase _parameterBase;

		public ProcessDataItem (ParameterBase parameterBase)
		{
			_parameterBase = parameterBase;
			Direction = ProcessDataDirection.In;
		}

		#region IProcessDataItem Members

		public AccessRight AccessRight
		{
			get
			{
				ParameterAccessRights rights = _parameterBase.AccessRights;
				// Any stored access-right value outside the three mapped cases reads as ReadOnly.
				AccessRight result = AccessRight.ReadOnly;
				switch (rights)
				{
					case ParameterAccessRights.ReadOnly:
						result = AccessRight.ReadOnly;
						break;
					case ParameterAccessRights.ReadWrite:
						result = AccessRight.ReadWrite;
						break;
					case ParameterAccessRights.WriteOnly:
						result = AccessRight.WriteOnly;
						break;
				}
				return result;
			}
			set
			{
				// A value outside the three cases falls through the switch and leaves the wrapped
				// parameter's rights unchanged.
				switch (value)
				{
					case AccessRight.ReadOnly:
						_parameterBase.AccessRights = ParameterAccessRights.ReadOnly;
						break;
					case AccessRight.ReadWrite:
						_parameterBase.AccessRights = ParameterAccessRights.ReadWrite;
						break;
					case AccessRight.WriteOnly:
						_parameterBase.AccessRights = ParameterAccessRights.WriteOnly;
						break;
				}
			}
		}

		/// <summary>
		/// This offset is held locally and never written to the wrapped parameter, unlike
		/// AccessRight and Active.
		/// </summary>
		public ushort BitOffset
		{
			get;
			set;
		}

		public bool Active
		{
			get
			{
				return _parameterBase.Active;
			}
			set
			{
				_parameterBase.Active = value;
			}
		}

		public ProcessDataDirection Direction
		{
			get;
			set;
		}

		string IDataItem.Id
		{
			get
			{
				// not used here (no defined name and no defined reference)
				return null;
			}
		}

		public string NameTxt
		{
			get
			{
				return _parameterBase.Name;
			}
		}

		public ushort ProcessDataBitLength
		{
			get;
			set;
		}

		IType IDataItem.Type
		{
			get
			{
				return null;
			}
		}

		#endregion

	}
}
