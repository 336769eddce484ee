using System.ComponentModel;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	/// <summary>
	/// Dataitem for UpdateCheck by regkey
	/// </summary>
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemCheckRegKey : clsDataItemRegKey
	{
		/// <summary>
		/// Recordname
		/// </summary>
		public const string CELEMENT_NAME = "CHECK_REGKEY";

		/// <summary>
		/// Kontruktor
		/// </summary>
		public clsDataItemCheckRegKey()
		{
			// Starts with no comparison type; a loaded CompareType attribute replaces this value.
			CompareType = enumCompareType.NONE;
		}

		/// <summary>
		/// Vergleichstyp
		/// </summary>
		[XmlAttribute]
		public enumCompareType CompareType { get; set; }

		/// <summary>
		/// Regkeywert
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		public string Value { get; set; }
	}
}
