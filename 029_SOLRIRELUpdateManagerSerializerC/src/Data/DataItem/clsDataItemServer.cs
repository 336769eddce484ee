/*
 * Describes an update server entry as an XML element with Caption and Vendor attributes, a
 * CERTIFICATE child element, and child items for local state, file, text and download items. Only
 * the file child is cached by a property, fetched from the base class on first access and cleared
 * again by ResetData or when that file item is deleted.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	/// <summary>
	/// Dataitem for serveritem informations
	/// </summary>
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemServer : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "SERVER";
		#endregion
		#region Supported contained types

		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		/// <summary>
		/// Download items appear here as children, and each download item may in turn hold an
		/// install item, giving the server-to-install nesting.
		/// </summary>
		static clsDataItemServer()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add(clsDataItemLocalState.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemLocalState)));
			m_SupportedTypeList.Add(clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)));
			m_SupportedTypeList.Add(clsDataItemText.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemText)));
			m_SupportedTypeList.Add(clsDataItemDownloadItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDownloadItem)));
		}

		#endregion
		#region Constructors
		public clsDataItemServer()
			: base(m_SupportedTypeList)
		{
		}
		#endregion

		#region Protected methods

		protected override void ResetData()
		{
			base.ResetData();
			lock (this.LockObject)
			{
				this.m_File = null;
			}
		}

		/// <summary>
		/// The base handler runs first; then the cached file is forgotten only when it is the
		/// removed item.
		/// </summary>
		protected override void OnItemDeleted(clsDataItemBase item)
		{
			base.OnItemDeleted(item);
			lock (this.LockObject)
			{
				if (ReferenceEquals(item, m_File))
				{
					this.m_File = null;
					return;
				}
			}
		}
		#endregion
		#region Public properties
		/// <summary>
		/// Captiontext
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		public string Caption { get; set; }

		[XmlIgnore]
		private clsDataItemFile m_File;

		/// <summary>
		/// FileInfo
		/// </summary>
		[XmlIgnore]
		public clsDataItemFile File
		{
			get
			{
				// Fetched once under LockObject and kept until cleared.
				lock (this.LockObject)
				{
					if (this.m_File == null)
					{
						this.m_File = GetItem<clsDataItemFile>(true);
					}
				}
				return this.m_File;
			}
		}

		/// <summary>
		/// Der Inhaber des Dokumentes
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		public string Vendor { get; set; }

		/// <summary>
		/// Bezeichner des Zertifikats im TrustCenter
		/// </summary>
		[XmlElement(ElementName = "CERTIFICATE")]
		[DefaultValue("")]
		public string Certificate { get; set; }
		#endregion
	}
}
