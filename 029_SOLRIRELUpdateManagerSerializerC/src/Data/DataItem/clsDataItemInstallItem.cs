/*
 * Groups what is known about one installable update into an XML element: Caption and Vendor
 * attributes plus children for description, version, update check, install instructions and
 * component. Each child is looked up through the base class on first access of its property and
 * cached in a field under LockObject. ResetData clears all five caches at once, while
 * OnItemDeleted clears only the one matching the removed item, so later reads fetch from the base
 * class again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemInstallItem : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "INSTALLITEM";

		#endregion
		#region Supported contained types

		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		/// <summary>
		/// Five child element names are allowed; each is keyed by its class's CELEMENT_NAME, so the
		/// XML names and the class constants stay in step.
		/// </summary>
		static clsDataItemInstallItem()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add(clsDataItemDescription.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemDescription)));
			m_SupportedTypeList.Add(clsDataItemVersion.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemVersion)));
			m_SupportedTypeList.Add(clsDataItemUpdateCheck.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemUpdateCheck)));
			m_SupportedTypeList.Add(clsDataItemInstall.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstall)));
			m_SupportedTypeList.Add(clsDataItemComponent.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemComponent)));
		}

		#endregion
		#region Constructors

		public clsDataItemInstallItem()
			: base(m_SupportedTypeList)
		{
		}
		#endregion
		#region Protected methods

		/// <summary>
		/// The base reset runs first, then all five cached children are dropped together under the
		/// lock.
		/// </summary>
		protected override void ResetData()
		{
			base.ResetData();
			lock (this.LockObject)
			{
				this.m_Version = null;
				this.m_Component = null;
				this.m_Description = null;
				this.m_UpdateCheck = null;
				this.m_Install = null;
			}
		}

		/// <summary>
		/// Checks go by reference in a fixed order and stop at the first match; an item that
		/// matches none leaves every cache as it was.
		/// </summary>
		protected override void OnItemDeleted(clsDataItemBase item)
		{
			base.OnItemDeleted(item);
			lock (this.LockObject)
			{
				if (ReferenceEquals(item, m_Description))
				{
					this.m_Description = null;
					return;
				}
				if (ReferenceEquals(item, m_Version))
				{
					this.m_Version = null;
					return;
				}
				if (ReferenceEquals(item, m_Component))
				{
					this.m_Component = null;
					return;
				}
				if (ReferenceEquals(item, m_UpdateCheck))
				{
					this.m_UpdateCheck = null;
					return;
				}
				if (ReferenceEquals(item, m_Install))
				{
					this.m_Install = null;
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

		/// <summary>
		/// Der Inhaber des Dokumentes
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		public string Vendor { get; set; }
		#endregion
		#region Public properties
		[XmlIgnore]
		private clsDataItemDescription m_Description;

		[XmlIgnore]
		public clsDataItemDescription Description
		{
			get
			{
				// Lazy lookup: the first read calls GetItem with true and keeps the result; a read
				// after a reset or a matching deletion repeats the lookup.
				lock (this.LockObject)
				{
					if (this.m_Description == null)
					{
						this.m_Description = GetItem<clsDataItemDescription>(true);
					}
				}
				return this.m_Description;
			}
		}

		[XmlIgnore]
		private clsDataItemInstall m_Install;

		[XmlIgnore]
		public clsDataItemInstall Install
		{
			get
			{
				lock (this.LockObject)
				{
					// Same caching pattern as Description, cleared by ResetData or by deleting
					// this install child.
					if (this.m_Install == null)
					{
						this.m_Install = GetItem<clsDataItemInstall>(true);
					}
				}
				return this.m_Install;
			}
		}
		#endregion
		#region Public properties
		[XmlIgnore]
		private clsDataItemVersion m_Version;

		[XmlIgnore]
		public clsDataItemVersion Version
		{
			get
			{
				lock (this.LockObject)
				{
					// Cached version child; ResetData and OnItemDeleted null this field so the
					// next read looks it up again.
					if (this.m_Version == null)
					{
						this.m_Version = GetItem<clsDataItemVersion>(true);
					}
				}
				return this.m_Version;
			}
		}
		#endregion
		#region Public properties
		[XmlIgnore]
		private clsDataItemComponent m_Component;

		[XmlIgnore]
		public clsDataItemComponent Component
		{
			get
			{
				lock (this.LockObject)
				{
					if (this.m_Component == null)
					{
						this.m_Component = GetItem<clsDataItemComponent>(true);
					}
				}
				return this.m_Component;
			}
		}
		#endregion
		#region Public properties
		[XmlIgnore]
		private clsDataItemUpdateCheck m_UpdateCheck;

		[XmlIgnore]
		public clsDataItemUpdateCheck UpdateCheck
		{
			get
			{
				lock (this.LockObject)
				{
					if (this.m_UpdateCheck == null)
					{
						this.m_UpdateCheck = GetItem<clsDataItemUpdateCheck>(true);
					}
				}
				return this.m_UpdateCheck;
			}
		}
		#endregion
	}
}
