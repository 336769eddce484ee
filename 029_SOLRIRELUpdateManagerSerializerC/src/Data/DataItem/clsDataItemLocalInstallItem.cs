/*
 * Tracks one update in the local download cache: the cached file name and expected size, the
 * download state, and the last error with its time. It saves itself to a data file of its own,
 * built on the first SaveChanges, and derives download progress by measuring the cached file on
 * disk under Statics.LocalCachePath. Only INSTALL children are allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile;
using PWID.Enumerations;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	/// <summary>
	/// Dataitem for local update cache informations
	/// </summary>
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemLocalInstallItem : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "LOCALINSTALLITEM";

		#endregion
		#region Supported contained types

		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		static clsDataItemLocalInstallItem()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add(clsDataItemInstall.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemInstall)));
		}

		#endregion
		#region Data Members

		private clsDataFileLocalInstallItem m_File;

		#endregion
		#region Constructors

		public clsDataItemLocalInstallItem()
			: base(m_SupportedTypeList)
		{
		}
		#endregion
		#region Public Methods

		/// <summary>
		/// The first call creates the data file named from Id with the ".pwupd" extension, so Id
		/// "abc" gives "abc.pwupd", and adds this item to it; later calls reuse that file and only
		/// save, all under LockObject.
		/// </summary>
		public void SaveChanges()
		{
			lock (this.LockObject)
			{
				if (this.m_File == null)
				{
					this.m_File = new clsDataFileLocalInstallItem();
					this.m_File.Filename = this.Id + ".pwupd";
					this.m_File.AddItem(this);
				}
				this.m_File.SaveDataToFile(true, null);
			}
		}
		/// <summary>
		/// Also stamps LastUpdate with the current time; filesize defaults to 0, which makes
		/// Progress report 0.
		/// </summary>
		public void SetLocalFile(string filename, long filesize = 0)
		{
			this.LocalFile = filename;
			this.LocalFileSize = filesize;
			this.LastUpdate = DateTime.Now;
		}
		/// <summary>
		/// Nothing changes when the state already equals value. Otherwise LastUpdate is stamped
		/// and, unless reseterror is false, Error is set to empty, which also clears ErrorDate.
		/// </summary>
		public void SetState(QuaneVelEnumUpdateInfoDownloadState value, bool reseterror = true)
		{
			if (this.State != value)
			{
				this.State = value;
				this.LastUpdate = DateTime.Now;
				if (reseterror)
				{
					this.Error = "";
				}
			}
		}
		#endregion
		#region Public properties

		[XmlAttribute]
		[DefaultValue("")]
		public string Caption { get; set; }

		[XmlAttribute]
		[DefaultValue("")]
		public string LocalFile { get; set; }

		[XmlIgnore]
		public string LocalFileWithPath
		{
			get
			{
				string path1 = null;
				// Returns null unless both the file name and the cache path are non-empty;
				// Progress and DonwloadSize rely on that null.
				if ((!string.IsNullOrEmpty(this.LocalFile)) && (!string.IsNullOrEmpty(Statics.LocalCachePath)))
				{
					path1 = System.IO.Path.Combine(Statics.LocalCachePath, this.LocalFile);
				}
				return path1;
			}
		}

		[XmlAttribute]
		[DefaultValue(0)]
		public long LocalFileSize { get; set; }
		#endregion
		#region Public properties
		[XmlIgnore, DefaultValue(null)]
		private DateTime? m_ErrorDate;

		[XmlIgnore, DefaultValue(null)]
		public DateTime? ErrorDate
		{
			get
			{
				return this.m_ErrorDate;
			}
			set
			{
				this.m_ErrorDate = value;
			}
		}

		/// <summary>
		/// Serialised form of ErrorDate as "yyyy-MM-dd HH:mm:ss", null when there is no date; the
		/// setter parses back through clsDataItemBase.ParseDate.
		/// </summary>
		[XmlAttribute("ErrorDate")]
		public string ErrorDateString
		{
			get
			{
				string str = null;
                if (this.ErrorDate.HasValue)
                    str = this.ErrorDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
				return str;
			}
			set
			{
				this.ErrorDate = clsDataItemBase.ParseDate(value);
			}
		}
		#endregion
		#region Data Members
		[XmlAttribute]
		private string m_Error = "";

		[XmlAttribute]
		public string Error
		{
			get
			{
				return this.m_Error;
			}
			// Setting a non-empty message stamps ErrorDate with the current time; setting null or
			// empty clears ErrorDate.
			set
			{
				this.m_Error = value;
				if (!string.IsNullOrEmpty(this.m_Error))
				{
					this.ErrorDate = DateTime.Now;
				}
				else
				{
					this.ErrorDate = null;
				}
			}
		}
		#endregion
		#region Public properties

		[XmlIgnore]
		public float Progress
		{
			get
			{
				float num = 0;
				// Bytes on disk divided by the expected size, as a percentage: 512 bytes of 2048
				// gives 25. Zero when no size is known or no path can be built.
				if ((this.LocalFileSize > 0) && (this.LocalFileWithPath != null))
				{
					num = (this.DonwloadSize / ((float)this.LocalFileSize)) * 100;
				}
				return num;
			}
		}

		[XmlIgnore]
		public long DonwloadSize
		{
			get
			{
				long lngSize = 0L;
				if (this.LocalFileWithPath != null)
				{
					// Any failure while checking or measuring the file is swallowed, leaving the
					// size at 0.
					try
					{
						string file = this.LocalFileWithPath;
						if (System.IO.File.Exists(file))
						{
							lngSize = new FileInfo(file).Length;
						}
					}
					catch
					{
					}
				}
				return lngSize;
			}
		}

		[XmlIgnore]
		public bool IsErrorPending
		{
			get
			{
				bool blnIsErrorPending = false;
				if (!string.IsNullOrEmpty(this.m_Error))
				{
					blnIsErrorPending = true;
				}
				return blnIsErrorPending;
			}
		}
		#endregion
		#region Public properties

		[XmlAttribute]
		[DefaultValue(QuaneVelEnumUpdateInfoDownloadState.UNDEFINED)]
		public QuaneVelEnumUpdateInfoDownloadState State { get; set; }
		#endregion
	}
}
