/*
 * Represents the install instructions of an update as an XML element with attributes for file
 * type, stub, command line and two yes/no requirements, plus a file child read lazily from the
 * base class. New instances default to an empty stub, ZIP, and YES for both requirements, and
 * ToString yields the file's Address.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemInstall : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "INSTALL";

		#endregion
		#region Supported contained types

		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		static clsDataItemInstall()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add(clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)));
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The shared list allows only FILE children; it is built once by the static constructor.
		/// </summary>
		public clsDataItemInstall() : base(m_SupportedTypeList)
		{
			this.Stub = "";
			this.InstallFileType = enumInstallFileType.ZIP;
			this.RequiresAdminRights = enumYesNo.YES;
			this.RequiresQuaneVelClose = enumYesNo.YES;
		}
		#endregion
		#region Public methods

		public override string ToString()
		{
			return this.File.Address;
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
		/// After the base handler, the cached file is cleared if it is the deleted item, so File
		/// looks it up again next time.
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
		[XmlIgnore]
		private clsDataItemFile m_File;

		[XmlIgnore]
		public clsDataItemFile File
		{
			get
			{
				// Looked up with GetItem on first access under the lock, then reused until
				// ResetData or OnItemDeleted clears it.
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

		[XmlAttribute]
		public enumInstallFileType InstallFileType { get; set; }

		/// <summary>
		/// Setup.exe
		/// </summary>
		[XmlAttribute]
		public string Stub { get; set; }

		/// <summary>
		/// Commandozeile
		/// </summary>
		[XmlAttribute]
		public string CmdLine { get; set; }

		[XmlAttribute]
		public enumYesNo RequiresAdminRights { get; set; }

		[XmlAttribute]
		public enumYesNo RequiresQuaneVelClose { get; set; }
		#endregion
	}
}
