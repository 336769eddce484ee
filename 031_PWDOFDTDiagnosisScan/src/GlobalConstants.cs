using System;
using Microsoft.Win32;
using PWID.Interfaces;
using IxmeLix5;

namespace PWDO_FDT.DiagnosisScan
{
	/// <summary>
	/// Summary description for GlobalConstants.
	/// </summary>
	public class GlobalConstants
	{
		/// <summary>
		/// Holds only constants and static registry lookups; creating an instance adds nothing.
		/// </summary>
		public GlobalConstants()
		{
		}

		// for correct indexes for XmlNodes
		public const int ONE_BASED_INDEX = 1;

		//
		// ProtocolObject ObjectId of some known protocols
		//
		// do not change. Used for identification of FDT (V1.2.1) devices!
		public const string FDT_OBJECT_ID = "{000B4E73-6DAD-463d-83C2-5E9F886A113E}";
		// do not change. Used for determination of HART DTMs
		public const string HART_OBJECT_ID = "{AE54421D-842D-4d50-9DF6-E1CBA1AA5D8C}";
		// do not change. Used for determination of HART Protocol ID's of HART DTMs
		public const string HART_PROTOCOL_ID = "036D1498-387B-11D4-86E1-00E0987270B9";
		// do not change. Used for identification of Profibus DTMs
		public const string PROFIBUS_OBJECT_ID = "{508EA11E-D921-48c9-8B96-C71921E88A18}";
		// do not change. Used for determination of Profibus Protocol ID's of Profibus DTMs
		public const string PROFIBUS_PROTOCOL_ID = "036D1499-387B-11D4-86E1-00E0987270B9";

		// do not change. Xpath string for Node 'SlaveAddress' is inside node BusInformation inside node FDT.DtmDevice
		public const string SLAVE_ADDRESS_XPATH = "x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress";
		// do not change. Attribute name of 'SlaveAddress' which indicates the slave address for certain protocols (normal for Profibus)
		public const string SLAVE_ADDRESS_ATTRIBUTE_NAME = "slaveAddress";
		// do not change. Sub node inside node BusInformation inside node FDT.DtmDevice
		public const string SLAVE_ADDRESS_MASTERSLAVEBUS_XPATH = "x:FDT/x:DtmDevice/x:BusInformation/x:MasterSlaveBus";
		// do not change. Attribute name of busAddress which indicates the slave address for certain protocols (normal for HART)
		public const string SLAVE_ADDRESS_MASTERSLAVEBUS_ATTR_NAME = "busAddress";

		// do not change. Xpath string for Node 'x:FDT/x:DtmDevice'. Node has tag attriobute specifying the tag (Tagname) of the instance of a DTM
		public const string FDT_TAG_XPATH = "x:FDT/x:DtmDevice";
		// do not change. The attribute of node 'x:FDT/x:DtmDevice' that contains the tag (Tagname) of the instance of a DTM
		public const string FDT_TAG_ATTRIBUTE_NAME = "fdt:tag";

		// do not change. Xpath string for Node 'x:FDT/x:ConnectResponse'. Node has communicationReference attriobute specifying the tag (Tagname) of the instance of a DTM
		public const string COMMUNICATION_REF_XPATH = "x:FDT/x:ConnectResponse";
		// do not change. The attribute of node 'x:FDT/x:ConnectResponse' that contains the tag (Tagname) of the instance of a DTM
		public const string COMMUNICATION_REF_ATTRIBUTE_NAME = "communicationReference";

		// do not change. Xpath string for Node 'HART Diagnosis value'. This node has a subnode 'x:Status' that contains the value of 'DEVICE STATUS'
		public const string HART_STATUS_XPATH = "x:FDT/x:DataExchangeResponse/x:Status";
		// do not change. The attribute of node 'HART Diagnosis value.Status' that contains the'DEVICE STATUS' value (hexadecimal)
		public const string DEVICE_STATUS_ATTRIBUTE_NAME = "deviceStatus";


		// the current QuaneVel installation path
		public const string CQUANEVEL_PATH_PLACEHOLDER = "$(QuaneVelPath)";
		// full filename to the logging file if logging has been enabled (via Windows registry key)
		public const string CLOGGING_FILE = "$(QuaneVelPath)\\ScanComponents.log";
		//
		//REGISTRY KEYS
		//
		//Registry key used for storing information about the flags of the DO-s
		public const string CREG_KEYNAME_IsLogEnabled = @"HKEY_LOCAL_MACHINE\SOFTWARE\QuaneVel\QuaneVel 4.0\DiagnosisScan";

		//Registry key used for storing information about the flags of the DO-s
		public const string CREG_DIAGNOSIS_SCAN = @"SOFTWARE\QuaneVel\QuaneVel 4.0\DiagnosisScan";
		//Value name for enabling logging
		public const string CREG_VALUENAME_ISLOGENABLED = "IsLogEnabled";

		public const string MESSAGE_CheckResponseLog = "Check response xml in above RESPONSE log entry.";
		public const string MESSAGE_CommunicationAlreadyCancelled = "The communication has been already cancelled! This response will not be processed any further!";

		/// <summary>
		/// Opened once and cached for the life of the process; stays null if the key does not
		/// exist, and then the key is opened again on the next access.
		/// </summary>
		private static RegistryKey mCREGKEY_DIAGNOSIS_SCAN = null;
		public static RegistryKey CREGKEY_DIAGNOSIS_SCAN
		{
			get
			{
				if (mCREGKEY_DIAGNOSIS_SCAN == null)
				{
					mCREGKEY_DIAGNOSIS_SCAN = Registry.LocalMachine.OpenSubKey(CREG_DIAGNOSIS_SCAN);
				}
				return mCREGKEY_DIAGNOSIS_SCAN;
			}
		}

		private static bool? mIsLogEnabled = null;
		public static bool IsLogEnabled
		{
			get
			{
				// Read from the registry once; changing the value later takes effect only after a
				// restart.
				if(!mIsLogEnabled.HasValue)
				{
					try
					{
						// Only a string value "1" turns logging on; a missing key, a missing value
						// or a non-string value gives false, and exceptions are swallowed here
						// too.
						string strIsLogEnabled = Registry.LocalMachine.OpenSubKey(CREG_DIAGNOSIS_SCAN, false).GetValue(CREG_VALUENAME_ISLOGENABLED) as string;
						if (string.IsNullOrEmpty(strIsLogEnabled))
						{
							mIsLogEnabled = false;
						}
						else
						{
							mIsLogEnabled = strIsLogEnabled == "1";
						}
					}
					catch
					{
						mIsLogEnabled = false;
					}
				}

				return (bool)mIsLogEnabled;
			}
		} //IsLogEnabled

		public const string DiagnosisScanErrorMessage = "An error occurred during diagnosis scan for a device! The device state for this device is regarded as not supported.";
		/// <summary>
		/// {0} is filled with the DTM caption through string.Format.
		/// </summary>
		public const string DiagnosisScanErrorMessageDTM = "An error occurred during diagnosis scan of DTM '{0}'! The device state for this DTM is regarded as not supported.";
	}
}
