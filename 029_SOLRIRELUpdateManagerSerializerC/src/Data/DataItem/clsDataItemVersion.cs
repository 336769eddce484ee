/*
 * Holds version information for an update: a Version string and a Date attribute, plus optional
 * children that say how to read the installed version and date. GetLocalVersionInfo joins what
 * those children report into one string, ToString builds a readable summary from the attributes
 * and children, and the two child properties cache their lookups until ResetData or a matching
 * deletion clears them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using PWID.Interfaces;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemVersion : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "VERSION";

		#endregion
		#region Supported contained types

		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		static clsDataItemVersion()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			// The version-reading child is registered under a literal key, while the date child
			// uses its class constant.
			m_SupportedTypeList.Add("VERSIONINFO_VERSION", new clsSupportedType(typeof(clsDataItemVersionInfoVersion)));
			m_SupportedTypeList.Add(clsDataItemVersionInfoDate.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemVersionInfoDate)));
		}
		#endregion

		#region Constructors
		public clsDataItemVersion()
			: base(m_SupportedTypeList)
		{
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Starts empty; the version part comes first, then the date part joined with " / ", so
		/// only a date gives just the date and neither gives "". The date child is passed to the
		/// version class's method, which accepts it because clsDataItemVersionInfoDate derives from
		/// clsDataItemVersionInfoVersion.
		/// </summary>
		static public string GetLocalVersionInfo (IQuaneVelKernel kernel, clsDataItemVersion versiondataitem)
		{
			string info = "";	// assume Error
			if (versiondataitem.IsItemAvailable<clsDataItemVersionInfoVersion> ( ) )
			{
				info = clsDataItemVersionInfoVersion.GetLocalVersionInfo ( kernel, versiondataitem.VersionInfoVersion );
			}

			if ( versiondataitem.IsItemAvailable<clsDataItemVersionInfoDate> ( ) )
			{
				string datetime = clsDataItemVersionInfoVersion.GetLocalVersionInfo ( kernel, versiondataitem.VersionInfoDate );
				if ( datetime != "" )
				{
					if ( info != "" )
					{
						info += " / ";
					}
					info += datetime;
				}
			}
			return info;
		}

		protected override void ResetData()
		{
			base.ResetData();
			lock (this.LockObject)
			{
				this.m_VersionInfoDate = null;
				this.m_VersionInfoVersion = null;
			}
		}

		protected override void OnItemDeleted(clsDataItemBase item)
		{
			base.OnItemDeleted(item);
			lock (this.LockObject)
			{
				if (ReferenceEquals(item, m_VersionInfoVersion))
				{
					this.m_VersionInfoVersion = null;
					return;
				}
				if (ReferenceEquals(item, m_VersionInfoDate))
				{
					this.m_VersionInfoDate = null;
					return;
				}
			}
		}
		#endregion
		#region Public methods

		/// <summary>
		/// Example: Version "2.1", no DateString and a REGKEY version child give "2.1 / - Read
		/// installed version from registry"; with both children the sources are joined by "/".
		/// </summary>
		public override string ToString()
		{
			string str = "";
			string str2 = "";
			if (!string.IsNullOrEmpty(this.Version))
			{
				str = this.Version;
			}
			else
			{
				str = "-";
			}
			if (!string.IsNullOrEmpty(this.DateString))
			{
				str = str + " / " + this.DateString;
			}
			else
			{
				str = str + " / -";
			}
			if (base.IsItemAvailable<clsDataItemVersionInfoVersion>())
			{
				// Check types other than REGKEY and CATALOGUEENTRY add no source text.
				if (this.VersionInfoVersion.CheckType == enumCheckType.REGKEY)
				{
					str2 = "version from registry";
				}
				else if (this.VersionInfoVersion.CheckType == enumCheckType.CATALOGUEENTRY)
				{
					str2 = "version from DTM";
				}
			}
			if (base.IsItemAvailable<clsDataItemVersionInfoDate>())
			{
				if (this.VersionInfoDate.CheckType == enumCheckType.REGKEY)
				{
					str2 = str2 + ((str2 != "") ? "/" : "") + "date from registry";
				}
				else if (this.VersionInfoDate.CheckType == enumCheckType.CATALOGUEENTRY)
				{
					str2 = str2 + ((str2 != "") ? "/" : "") + "date from DTM";
				}
			}
			if (str2 != "")
			{
				str = str + " Read installed " + str2;
			}
			return str;
		}
		#endregion

		#region Public properties
		[XmlAttribute]
		[DefaultValue(null)]
		public string Version { get; set; }

		[XmlIgnore]
		public DateTime? Date
		{
			// Parsed anew on every read, so it follows changes to DateString; the result depends
			// on clsDataItemBase.ParseDate.
			get
			{
				return clsDataItemBase.ParseDate(this.DateString);
			}
		}

		[XmlAttribute("Date")]
		[DefaultValue("")]
		public string DateString { get; set; }
		#endregion

		#region Public properties
		// member
		[XmlIgnore]
		private clsDataItemVersionInfoVersion m_VersionInfoVersion;

		[XmlIgnore]
		public clsDataItemVersionInfoVersion VersionInfoVersion
		{
			get
			{
				// Cached under LockObject after the first GetItem call until cleared.
				lock (this.LockObject)
				{
					if (this.m_VersionInfoVersion == null)
					{
						this.m_VersionInfoVersion = GetItem<clsDataItemVersionInfoVersion>(true);
					}
				}
				return this.m_VersionInfoVersion;
			}
		}
		#endregion
		#region Public properties
		[XmlIgnore]
		private clsDataItemVersionInfoDate m_VersionInfoDate;

		[XmlIgnore]
		public clsDataItemVersionInfoDate VersionInfoDate
		{
			get
			{
				lock (this.LockObject)
				{
					if (this.m_VersionInfoDate == null)
					{
						this.m_VersionInfoDate = GetItem<clsDataItemVersionInfoDate>(true);
					}
				}
				return this.m_VersionInfoDate;
			}
		}
		#endregion
	}
}
