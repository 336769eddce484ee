/*
 * Reuses everything from clsDataItemVersionInfoVersion, including CheckType, under its own element
 * name VERSIONINFO_DATE.
 */
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemVersionInfoDate : clsDataItemVersionInfoVersion
	{
		#region Recordname

		public const string CELEMENT_NAME = "VERSIONINFO_DATE";

		#endregion
		#region Constructors

		public clsDataItemVersionInfoDate()
		{
		}
		#endregion
	}
}
