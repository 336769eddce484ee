/*
 * Describes a component record as an XML element that may hold child items of clsDataItemDtm,
 * registered under the key "DTM", plus a Type attribute that starts as UNDEFINED.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using PWID.Enumerations;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	/// <summary>
	/// Dataitem for Component informations
	/// </summary>
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemComponent : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "COMPONENT";

		#endregion

		#region Supported contained types

		/// <summary>
		/// Shared by all instances and handed to the base constructor, mapping each allowed child
		/// element name to the type created for it.
		/// </summary>
		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		static clsDataItemComponent()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add("DTM", new clsSupportedType(typeof(clsDataItemDtm)));
		}

		#endregion

		#region Constructors

		public clsDataItemComponent()
			: base(m_SupportedTypeList)
		{
			Type = QuaneVelEnumUpdateInfoType.UNDEFINED;
		}
		#endregion
		#region Public properties

		[XmlAttribute]
		public QuaneVelEnumUpdateInfoType Type { get; set; }

		#endregion
	}
}
