/*
 * Holds the filter options that AddToFilteredList reads. Every state checkbox defaults to true and
 * both date bounds start disabled. Setting DeviceTag to a different value recompiles it as a
 * regular expression. An invalid pattern leaves the regex null and is reported, and the filter
 * then falls back to comparing the tag exactly.
 */
using System;
using System.Text.RegularExpressions;
using IxmeLix5;

namespace PWDiagnosisStateView.Classes
{
	public class FilterSettings
	{
		public Regex RegExDeviceName => m_RegExDeviceTag;

		public string DeviceTag
		{
			get { return m_DeviceTag; }
			set
			{
				if (m_DeviceTag != value)
				{
					m_DeviceTag = value;
					try
					{
						m_RegExDeviceTag = new Regex(m_DeviceTag);
					}
					catch (Exception ex)
					{
						m_RegExDeviceTag = null;
						PWDebug.ShowData(DiagSeverity.Info, "Invalid regular expression <" + m_DeviceTag + ">\nError: " + ex.Message);
					}
				}
			}
		}
		private string m_DeviceTag = "";
		private Regex m_RegExDeviceTag;
		public bool ShowLastState;
		public DateTime DateTimePickerFrom = DateTime.MinValue;
		public bool DateTimePickerFromChecked;
		public DateTime DateTimePickerTo = DateTime.MinValue;
		public bool DateTimePickerToChecked;
		public bool StateActiveChecked = true;
		public bool StatePassiveChecked = true;
		public bool StateCheckFunctionChecked = true;
		public bool StateOutOfSpecChecked = true;
		public bool StateMaintenanceChecked = true;
		public bool StateFailureChecked = true;
		public bool StateNotSupportedChecked = true;
	}
}
