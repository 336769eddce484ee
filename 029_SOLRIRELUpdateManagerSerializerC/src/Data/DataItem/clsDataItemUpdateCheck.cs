/*
 * Describes how to test whether an update is already installed: an XML element with a CheckType
 * attribute and a CHECK_REGKEY child. GetInstallState reads the registry value named by that child
 * through clsDataItemRegKey.TryReadRegistryItem and compares it as a System.Version with the
 * child's Value. The child is cached lazily under LockObject and the cache is dropped by ResetData
 * or when the child is deleted.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using PWID.Enumerations;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem
{
	[XmlRoot(ElementName = CELEMENT_NAME)]
	public class clsDataItemUpdateCheck : clsDataItemBase
	{
		#region Recordname

		public const string CELEMENT_NAME = "UPDATECHECK";

		#endregion

		#region Supported contained types

		private static Dictionary<string, clsSupportedType> m_SupportedTypeList;

		static clsDataItemUpdateCheck()
		{
			m_SupportedTypeList = new Dictionary<string, clsSupportedType>();
			m_SupportedTypeList.Add(clsDataItemCheckRegKey.CELEMENT_NAME, new clsSupportedType(typeof(clsDataItemCheckRegKey)));
		}
		#endregion
		#region Public static functions
		/// <summary>
		/// Only a REGKEY check is evaluated; any other CheckType returns UNDEFINED, as does any
		/// exception, which is reported through PWDebug.ShowError instead of being thrown.
		/// </summary>
		static public QuaneVelEnumUpdateInfoInstallState GetInstallState(clsDataItemUpdateCheck updatecheck)
		{
			QuaneVelEnumUpdateInfoInstallState enumState = QuaneVelEnumUpdateInfoInstallState.UNDEFINED;

			try
			{
				if (updatecheck.CheckType == enumCheckType.REGKEY)
				{
					// nach der installierten Version fragen
					clsDataItemCheckRegKey objCheckRegKey;
					objCheckRegKey = updatecheck.GetItem<clsDataItemCheckRegKey>(true);
					object objValueInstalled = clsDataItemRegKey.TryReadRegistryItem(objCheckRegKey, null);
					// ist etwas installiert?
					if (objValueInstalled != null)
					{
						System.Version vInstalled = new System.Version(objValueInstalled.ToString());
						System.Version vCheckValue = new System.Version(objCheckRegKey.Value);
						// Compared field by field: installed "1.2.0" against Value "1.10" gives
						// OLDERVERSION because minor 2 is below 10.
						if (vInstalled == vCheckValue)
						{
							enumState = QuaneVelEnumUpdateInfoInstallState.EQUALVERSION;
						}
						// ist eine neuere Komponente installiert ( nicht zurueckstufen )
						else if (vInstalled > vCheckValue)
						{
							enumState = QuaneVelEnumUpdateInfoInstallState.NEWERVERSION;
						}
						else
						{
							enumState = QuaneVelEnumUpdateInfoInstallState.OLDERVERSION;
						}
					}
					else
					{
						enumState = QuaneVelEnumUpdateInfoInstallState.NOTSINSTALLED;
					}
				}
			}
			catch (Exception ex)
			{
				PWDebug.ShowError(null, ex.Message);
			}

			return enumState;
		}
		#endregion
		#region Constructors

		public clsDataItemUpdateCheck()
			: base(m_SupportedTypeList)
		{
			this.CheckType = enumCheckType.NONE;
		}
		#endregion
		#region Public properties
		/// <summary>
		/// Shows only the check type name, such as REGKEY or NONE.
		/// </summary>
		public override string ToString()
		{
			return this.CheckType.ToString();
		}
		#endregion
		#region Protected methods

		protected override void ResetData()
		{
			base.ResetData();
			lock (this.LockObject)
			{
				this.m_CheckRegKey = null;
			}
		}
		protected override void OnItemDeleted(clsDataItemBase item)
		{
			base.OnItemDeleted(item);
			lock (this.LockObject)
			{
				if (ReferenceEquals(item, m_CheckRegKey))
				{
					this.m_CheckRegKey = null;
					return;
				}
			}
		}
		#endregion

		#region Public properties

		[XmlAttribute]
		public enumCheckType CheckType { get; set; }
		#endregion

		#region Public properties
		// member
		[XmlIgnore]
		private clsDataItemCheckRegKey m_CheckRegKey;

		[XmlIgnore]
		public clsDataItemCheckRegKey CheckRegKey
		{
			get
			{
				lock (this.LockObject)
				{
					if (this.m_CheckRegKey == null)
					{
						this.m_CheckRegKey = GetItem<clsDataItemCheckRegKey>(true);
					}
				}
				return this.m_CheckRegKey;
			}
		}
		#endregion
	}
}
