/*
 * Holds an item's description as an XML element whose children may be text and file items, each
 * fetched lazily through the base class and cached in a field. ToString summarises whichever of
 * the two is present. ResetData and OnItemDeleted drop the cached references so the next property
 * access asks the base class again.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemDescription : clsDataItemBase
	{
		#region Recordname


		public const string CELEMENT_NAME = "DESCRIPTION";

		#endregion
		#region Supported contained types

		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		static clsDataItemDescription()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add(clsDataItemFile.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemFile)));
			m_SupportedTypeList.Add(clsDataItemText.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemText)));
		}
		#endregion

		#region Constructors
		public clsDataItemDescription()
			: base(m_SupportedTypeList)
		{
		}
		#endregion
		#region Public methods

		public override string ToString()
		{
			string str = "";
			// Checked in this order: both present gives a fixed note, then text alone gives its
			// Text, file alone gives its Address, and neither gives "-/-".
			if (IsItemAvailable<clsDataItemText>() && IsItemAvailable<clsDataItemFile>())
			{
				str = "<Description> and <Info URL> defined";
			}
			else if (IsItemAvailable<clsDataItemText>())
			{
				str = this.Text.Text;
			}
			else if (IsItemAvailable<clsDataItemFile>())
			{
				str = this.File.Address;
			}
			else
			{
				str = "-/-";
			}
			return str;
		}
		#endregion
		#region Protected methods

		protected override void ResetData()
		{
			base.ResetData();
			lock (this.LockObject)
			{
				this.m_File = null;
				this.m_Text = null;
			}
		}

		protected override void OnItemDeleted(clsDataItemBase item)
		{
			base.OnItemDeleted(item);
			lock (this.LockObject)
			{
				// Only the cache that matches the removed item by reference is cleared; the other
				// cached child stays.
				if (ReferenceEquals(item, m_File))
				{
					this.m_File = null;
					return;
				}
				if (ReferenceEquals(item, m_Text))
				{
					this.m_Text = null;
					return;
				}
			}
		}
		#endregion
		#region Public properties
		[XmlIgnore]
		private clsDataItemText m_Text;

		[XmlIgnore]
		public clsDataItemText Text
		{
			get
			{
				lock (this.LockObject)
				{
					// First access under the lock fetches the child with GetItem and keeps it
					// until a reset or a matching deletion clears the field.
					if (this.m_Text == null)
					{
						this.m_Text = GetItem<clsDataItemText>(true);
					}
				}
				return this.m_Text;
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
		#endregion
	}
}
