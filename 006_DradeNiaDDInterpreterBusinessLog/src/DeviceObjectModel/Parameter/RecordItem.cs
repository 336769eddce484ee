/*
 * Shared helper that record-item classes hold in order to implement IRecordItem for a given
 * ParameterBase and parent record. Access rights are mapped between the two enums on the wrapped
 * parameter, and bit offset and sub-index are stored here. The display name is built from
 * localized texts obtained through the wrapped parameter's language service.
 */
using System.Globalization;
using BasicComponents.BasicDeviceModel.Parameter;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
	/// <summary>
	/// Represents a record item.
	/// </summary>
	internal class RecordItem : IRecordItem
	{
		private readonly ParameterBase _parameterBase;

		public RecordItem (ParameterBase parameterBase, IRecordType parent)
		{
			_parameterBase = parameterBase;
			this.Parent = parent;
		}

		#region IRecordItem Members

		public AccessRight AccessRightRestriction
		{
			get
			{
				ParameterAccessRights rights = _parameterBase.AccessRights;
				// Stored access-right values outside the three mapped cases read as ReadOnly, and
				// the setter likewise ignores values outside them.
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

		public uint BitOffset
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
				// This reads NameKey rather than Name, so a wrapper that overrides Name to return
				// this property does not call back into itself.
				string name = _parameterBase.DeviceModelInfrastructure.LanguageService.GetText(_parameterBase.NameKey);
				// The parent's name is combined in only when the parent is itself a ParameterBase;
				// otherwise the item's own localized text is returned alone.
				ParameterBase parameterBase = this.Parent as ParameterBase;
				if (parameterBase != null)
				{
					string format = _parameterBase.DeviceModelInfrastructure.LanguageService.GetText ("RecordItem.StringFormat");
					// The localized format receives the parent's name as argument 0 and the item's
					// name as argument 1, and is formatted with the invariant culture.
					return string.Format (CultureInfo.InvariantCulture, format, parameterBase.Name, name);
				}
				return name;
			}
		}

		public IRecordType Parent
		{
			get;
			private set;
		}

		public byte SubIndex
		{
			get;
			set;
		}

		IType IDataItem.Type
		{
			get
			{
				// IRecordItem interface does not define accessor
				// and is therefore not known in this context.
				return null;
			}
		}

		#endregion

	}
}
