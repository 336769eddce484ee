using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	/// <summary>
	/// Element <FILE>
	/// </summary>
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemFile : clsDataItemBase
	{
		#region Recordnames

		/// <summary>
		/// Recordname {FILE}
		/// No Subtypes
		/// </summary>
		public const string CELEMENT_NAME = "FILE";

		#endregion
		#region Constructors

		/// <summary>
		/// Konstructor
		/// </summary>
		public clsDataItemFile()
		{
			// Address starts empty, not null, so callers such as ToString get a string even before
			// loading.
			this.Address = "";
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Fileadress (Url)
		/// </summary>
		[XmlAttribute]
		public string Address { get; set; }

		/// <summary>
		/// Prueffolge fuer Haendler
		/// </summary>
		[XmlAttribute]
		public string FileHash { get; set; }
		#endregion
	}
}
