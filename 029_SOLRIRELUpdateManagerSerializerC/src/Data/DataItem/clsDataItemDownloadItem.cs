/*
 * Models a downloadable entry as an XML element with Caption, Vendor and LocalFileId attributes
 * and child items for file, local state, text and install item. The file and install-item children
 * are fetched lazily from the base class on first access and cached; ResetData and OnItemDeleted
 * clear those caches so a later access fetches again. Subclasses can pass their own supported-type
 * list, or copy another item, through the protected constructors.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	/// <summary>
	/// Element <DOWNLOADITEM>
	/// </summary>
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemDownloadItem : clsDataItemBase
	{
		#region Recordnames

		/// <summary>
		/// Recordname {DOWNLOADITEM}
		/// </summary>
		public const string CELEMENT_NAME = "DOWNLOADITEM";

		#endregion

		#region Supported contained types

		/// <summary>
		/// List of supported types
		/// </summary>
		protected static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		/// <summary>
		/// Runs once before first use of the type and fills the shared list that the public
		/// constructor passes to the base class; a duplicate key here would make Dictionary.Add
		/// throw.
		/// </summary>
		static clsDataItemDownloadItem()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add(clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)));
			m_SupportedTypeList.Add(clsDataItemLocalState.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemLocalState)));
			m_SupportedTypeList.Add(clsDataItemText.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemText)));
			m_SupportedTypeList.Add(clsDataItemInstallItem.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstallItem)));
		}

		#endregion
		#region Constructors

		private const string CCAPTION = "Caption";
		private const string CVENDOR = "Vendor";
		private const string CLASTUPDATE = "LastUpdate";

		/// <summary>
		/// Konstruktor
		/// </summary>
		public clsDataItemDownloadItem()
			: base(m_SupportedTypeList)
		{
		}
		protected clsDataItemDownloadItem(Dictionary<string, clsSupportedType> supportedtypelist)
			: base(supportedtypelist)
		{
		}
		/// <summary>
		/// Copy constructor: the base class receives the source item, and only Caption and Vendor
		/// are copied here; LocalFileId is not set by this constructor.
		/// </summary>
		protected clsDataItemDownloadItem(Dictionary<string, clsSupportedType> supportedtypelist, clsDataItemDownloadItem item)
			: base(supportedtypelist, item)
		{
			this.Caption = item.Caption;
			this.Vendor = item.Vendor;
		}
		#endregion
		#region Protected methods

		protected override void ResetData()
		{
			base.ResetData();
			lock (this.LockObject)
			{
				this.m_File = null;
				this.m_InstallItem = null;
			}
		}
		/// <summary>
		/// The base handler runs first, then at most one cached child is cleared, matched by
		/// reference, because each check returns after a hit.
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
				if (ReferenceEquals(item, m_InstallItem))
				{
					this.m_InstallItem = null;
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

		[XmlIgnore]
		private clsDataItemInstallItem m_InstallItem;

		[XmlIgnore]
		public clsDataItemInstallItem InstallItem
		{
			get
			{
				// Fetched and cached under LockObject so concurrent callers share one lookup; the
				// field is cleared by ResetData or when this install item is deleted.
				lock (this.LockObject)
				{
					if (this.m_InstallItem == null)
					{
						this.m_InstallItem = GetItem<clsDataItemInstallItem>(true);
					}
				}
				return this.m_InstallItem;
			}
		}

		/// <summary>
		/// LocalFileId
		/// </summary>
		[XmlAttribute]
		[DefaultValue(null)]
		public string LocalFileId { get; set; }
		#endregion
	}
}
