/*
 * Keeps a list of device diagnosis entries in arrival order, plus a filtered subset for display,
 * and pairs a live view with a history view. The live view subscribes to kernel diagnosis updates.
 * It appends an entry whenever a node's state changes, runs the entry through the current filter
 * and raises ListAddEvent when the entry is visible. The history view is filled by ImportFromCsv
 * instead. FilterList rebuilds the subset after the settings change. Both lists are guarded by
 * locking the full list, and events are raised after that lock is released.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace PWDiagnosisStateView.Classes
{
    public class DiagnosisDataView : clsBase
    {
		#region Properties
		/// <summary>
		/// True for a view that takes no live kernel updates and is filled from a CSV file.
		/// </summary>
		public bool HistoryViewFlag
		{
			get { return m_HistoryViewFlag; }
		}
		internal FilterSettings FilterSettings
		{
			get { return m_FilterSettings; }
			set { m_FilterSettings = value; }
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Wraps the live list instead of copying it, so later additions show through the returned
		/// collection.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<DiagnosisDataItem> AllItems
		{
			get { return m_List.AsReadOnly(); }
		}
		public System.Collections.ObjectModel.ReadOnlyCollection<DiagnosisDataItem> FilteredItems
		{
			get { return m_FilteredList.AsReadOnly(); }
		}
		/// <summary>
		/// Returns the timestamp of the first entry in list order, or the current time when the
		/// list is empty.
		/// </summary>
		public DateTime OldestTimeStamp
		{
			get
			{
				DateTime oldesttimestamp = DateTime.Now;
				lock (m_List)
				{
					if (m_List.Count > 0)
					{
						oldesttimestamp = m_List[0].TimeStamp;
					}
				}
				return oldesttimestamp;
			}
		}
		/// <summary>
		/// Returns the timestamp of the last entry in list order, or the current time when the list
		/// is empty.
		/// </summary>
		public DateTime NewestTimeStamp
		{
			get
			{
				DateTime newesttimestamp = DateTime.Now;
				lock (m_List)
				{
					if (m_List.Count > 0)
					{
						newesttimestamp = m_List[(m_List.Count - 1)].TimeStamp;
					}
				}
				return newesttimestamp;
			}
		}
		/// <summary>
		/// Stores the new settings and re-runs every entry through AddToFilteredList, so
		/// ShowLastState pruning is applied again in arrival order. Handlers then redraw from
		/// FilteredItems on ListRefreshEvent.
		/// </summary>
		public void FilterList(FilterSettings filtersettings)
		{
			m_FilterSettings = filtersettings;
			lock (m_List)
			{
				m_FilteredList.Clear();
				foreach (DiagnosisDataItem item in m_List)
				{
					AddToFilteredList(item);
				}
			}
			if (ListRefreshEvent != null)
			{
				ListRefreshEvent(this, new EventArgs());
			}
		}
		/// <summary>
		/// Empties both lists under the lock, then raises ListClearEvent outside it.
		/// </summary>
		public void Clear()
		{
			lock (m_List)
			{
				m_List.Clear();
				m_FilteredList.Clear();
			}
			if (ListClearEvent != null)
			{
				ListClearEvent(this, new EventArgs());
			}
		}
		/// <summary>
		/// Writes one CSV row per entry in the column order that ImportFromCsv expects. I/O errors
		/// are shown to the user rather than thrown.
		/// </summary>
		internal void ExportToCsv(string fullFileName)
		{
			try
			{
				// open the file
				using (StreamWriter streamwriter = new StreamWriter(fullFileName))
				{
					// ImportFromCsv splits lines on CRLF, on every platform
					streamwriter.NewLine = "\r\n";
					// get all items in the list
					System.Collections.ObjectModel.ReadOnlyCollection<DiagnosisDataItem> lst = AllItems;

					// Serial numbers start at 1. ImportFromCsv counts this column but ignores its
					// value.
					int iSerialNo = 0;

					// write header (kind of)
					streamwriter.WriteLine("Serial No,Timestamp status,Device tag,Address,Status,Device type (DTM),ProjectNodeId");

					// write all entries
					// Init "" at Item create for all members
					foreach (DiagnosisDataItem item in lst)
					{
						StringBuilder sb = new StringBuilder();

						sb.Append(++iSerialNo);
						sb.Append(",");

						// Uses an invariant format with seconds precision, which the first
						// ParseExact pattern in ImportFromCsv accepts. Fractions of a second are
						// lost on a round trip.
						sb.Append(item.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
						sb.Append(",");
						sb.Append(StringToCSV(item.DeviceTag));
						sb.Append(",");
						sb.Append(StringToCSV(item.DeviceAddress));
						sb.Append(",");
						// The state is written as its integer value and cast back on import.
						sb.Append((int)item.State);
						sb.Append(",");
						sb.Append(StringToCSV(item.DeviceName));
						sb.Append(",");
						sb.Append(StringToCSV(item.NodeId));

						streamwriter.WriteLine(sb.ToString());
					}

					// close the file
					streamwriter.Close();
				}
			}
			catch (Exception ex)
			{
				PWDebug.ShowError(m_Addin, "Error while trying to export diagnosis data to file\nError: " + ex.Message);
			}
		}
		/// <summary>
		/// Parses the whole file into a new list before touching the view. It returns true once the
		/// view's lists are replaced, and false on an exception, in which case the old entries
		/// stay.
		/// </summary>
		public bool ImportFromCsv(string fullFileName)
		{
			bool returnvalue = false;
			try
			{
				// create new list
				List<DiagnosisDataItem> newlist = new List<DiagnosisDataItem>();
				// read file
				using (StreamReader streamreader = new StreamReader(fullFileName))
				{
					// Element 0 is the header and is skipped by starting at 1. A trailing CRLF
					// yields an empty last element, which the empty check drops.
					string[] asLn = Regex.Split(streamreader.ReadToEnd(), "\r\n");
					// read all entries
					for (int iLn = 1; iLn < asLn.Length; iLn++)
					{
						if (asLn[iLn] != "")
						{
							// This is a plain split on commas, so quoted fields that contain
							// commas arrive in pieces and are rejoined below.
							string[] asE = asLn[iLn].Split(',');
							// decode values
							int icol = 0;
							int ifield = 0;
							int ivalid = 0;
							
							DateTime timestamp = DateTime.MinValue;
							string deviceTag = "";
							string deviceAddress = "";
							QuaneVelEnumProjectNodeDiagnosisState state = QuaneVelEnumProjectNodeDiagnosisState.Unknown;
							string nodeid = "";
							string deviceName = "";

							// iterate all values for this item
							while (icol < asE.Length)
							{
								string val = asE[icol];
								// value split by ',' is quoted and contains only part of the original string
								if (val.StartsWith("\""))
								{
									val = val.Substring(1);
									int col2 = icol;
									// iterate until last quote was found 
									while ((col2 < asE.Length-1) && (!val.EndsWith("\"")))
									{
										col2++;
										val += "," + asE[col2];
									}
									if (val.EndsWith("\""))
									{
										val = val.Substring(0, val.Length - 1);
									}
									// Undoes the quote doubling from StringToCSV: for example,
									// a""b becomes a"b.
									if (val.Contains("\"\""))
									{
										val = val.Replace("\"\"", "\"");
									}
									// Moves icol to the last piece consumed, so the icol++ below
									// steps past the whole quoted field.
									icol = col2;
								}

								// ifield counts logical fields while icol counts raw pieces; they
								// differ once a quoted field spans several pieces.
								switch (ifield)
								{
									// No. 
									case 0:
										ivalid++;
										break;

									// Timestamp ok
									case 1:
										try
										{
											// The exact invariant pattern matches ExportToCsv
											// output. DateTime.Parse with the current culture is
											// the fallback for other formats.
											timestamp = DateTime.ParseExact(val, "yyyy'-'MM'-'dd HH':'mm':'ss",
																				System.Globalization.CultureInfo.InvariantCulture);
											ivalid++;
										}
										catch
										{
											try
											{
												timestamp = DateTime.Parse(val);
												ivalid++;
											}
											catch
											{
											}
										}
										break;

									// Device Tag OK
									case 2:
										deviceTag = val;
										ivalid++;
										break;

									// Address ok
									case 3:
										deviceAddress = val;
										ivalid++;
										break;

									// State ok 
									case 4:
										try
										{
											// Any string that Convert.ToInt32 accepts is cast to
											// the state enum. A failed conversion leaves the field
											// uncounted.
											state = (QuaneVelEnumProjectNodeDiagnosisState)Convert.ToInt32(val);
											ivalid++;
										}
										catch
										{
										}
										break;

									//DTM ok
									case 5:
										deviceName = val;
										ivalid++;
										break;

									// ProjectNodeID (optional)
									case 6:
										nodeid = val;
										ivalid++;
										break;

									// over range
									default:
										break;
								}
								ifield++;
								icol++;
							}
							// "line" is valid
							if (ivalid == 7)
							{
								newlist.Add(new DiagnosisDataItem(m_SOLRIREL.Project, timestamp, deviceTag, deviceAddress, state,
																  deviceName, nodeid));
							}
							else
							{
								// iLn + 1 is the 1-based line number in the file, counting the
								// header.
								PWDebug.ShowData(DiagSeverity.Info, "CSV IMPORT Line " + (iLn + 1) + " invalid");
							}
						}
					}
				}
				// load comleted without exception
				lock (m_List)
				{
					m_List.Clear();
					m_FilteredList.Clear();
					foreach (DiagnosisDataItem item in newlist)
					{
						m_List.Add(item);
						AddToFilteredList(item);
					}
				}
				if (ListRefreshEvent != null)
				{
					ListRefreshEvent(this, new EventArgs());
				}
				returnvalue = true;
			}
			catch (Exception ex)
			{
				PWDebug.ShowError(m_Addin, "Error while trying to export diagnosis data to file\nError: " + ex.Message);
			}
			return returnvalue;
		}
		#endregion

		#region Public Events
		public event EventHandler<DiagnosisDataItemArgs> ListAddEvent;
		public event EventHandler ListClearEvent;
		public event EventHandler ListRefreshEvent;
		#endregion

		#region Constructors
		/// <summary>
		/// Only the live view subscribes to kernel diagnosis updates; a history view gets its
		/// entries from ImportFromCsv.
		/// </summary>
		public DiagnosisDataView(AddinBase addin, IQuaneVelKernel solrirel, bool historyviewflag)
        {
			this.m_SOLRIREL = solrirel;
			this.m_Addin = addin;
			this.m_List = new List<DiagnosisDataItem>();
			this.m_FilteredList = new List<DiagnosisDataItem>();
			m_FilterSettings = new FilterSettings();
			m_HistoryViewFlag = historyviewflag;

			if (!m_HistoryViewFlag)
			{
				m_SOLRIREL.Diagnosis.ProjectNodeDiagnosisUpdateEvent += new EventHandler<PWID.EventArgs.QuaneVelEventDiagnosisDataItemArgs>(this.Diagnosis_ProjectNodeDiagnosisUpdateEvent);
			}
		}
        #endregion

        /// <summary>
        /// Unsubscribes under the same condition used to subscribe. A new delegate for the same
        /// method and target compares equal, so the handler is removed.
        /// </summary>
        protected override bool Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!m_HistoryViewFlag && m_SOLRIREL != null)
				{
					m_SOLRIREL.Diagnosis.ProjectNodeDiagnosisUpdateEvent -= new EventHandler<PWID.EventArgs.QuaneVelEventDiagnosisDataItemArgs>(this.Diagnosis_ProjectNodeDiagnosisUpdateEvent);
				}
			}
			m_List = null;
			m_FilteredList = null;
			m_SOLRIREL = null;
			m_Addin = null;
			return base.Dispose(disposing);
		}

		#region Implementation
		/// <summary>
		/// Returns true and appends the item when it passes the state checkboxes, the optional date
		/// bounds and the device tag filter. Date bounds are inclusive.
		/// </summary>
		private bool AddToFilteredList(DiagnosisDataItem item)
		{
			bool returnvalue = false;

			// This loop runs at most once and serves as a block that any failed test can leave
			// with break.
			for (; ; )
			{
                if (
                    (!m_FilterSettings.StateActiveChecked && item.State == QuaneVelEnumProjectNodeDiagnosisState.Active)
                    || (!m_FilterSettings.StateCheckFunctionChecked && item.State == QuaneVelEnumProjectNodeDiagnosisState.CheckFunction)
                    || (!m_FilterSettings.StateFailureChecked && item.State == QuaneVelEnumProjectNodeDiagnosisState.Failure)
                    || (!m_FilterSettings.StateMaintenanceChecked && item.State == QuaneVelEnumProjectNodeDiagnosisState.MaintenanceRequired)
                    || (!m_FilterSettings.StateNotSupportedChecked && item.State == QuaneVelEnumProjectNodeDiagnosisState.Unknown)
                    || (!m_FilterSettings.StateOutOfSpecChecked && item.State == QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification)
                    || (!m_FilterSettings.StatePassiveChecked && item.State == QuaneVelEnumProjectNodeDiagnosisState.Passive)
                    || (m_FilterSettings.DateTimePickerToChecked && item.TimeStamp > m_FilterSettings.DateTimePickerTo)
                    || (m_FilterSettings.DateTimePickerFromChecked && item.TimeStamp < m_FilterSettings.DateTimePickerFrom)
                   )
                {
                    break;
                }
                // An empty tag disables the tag filter. A compiled pattern matches anywhere in the
                // tag unless it is anchored. When the pattern failed to compile, the tag must
                // equal the text exactly.
                if (m_FilterSettings.DeviceTag != "")
                {
                    if (m_FilterSettings.RegExDeviceName != null)
                    {
                        if (!m_FilterSettings.RegExDeviceName.IsMatch(item.DeviceTag))
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (item.DeviceTag != m_FilterSettings.DeviceTag)
                        {
                            break;
                        }
                    }
                }
                returnvalue = true;
				break;
			}

			if (returnvalue)
			{
				// add it to the filtered list
				m_FilteredList.Add(item);
				// remove the item (if it exists) with the same id, if show last state setting is checked
				if (m_FilterSettings.ShowLastState)
				{
					for (int idx = m_FilteredList.Count - 2; idx >= 0; idx--)
					{
						if (m_FilteredList[idx].NodeId == item.NodeId)
						{
							m_FilteredList.RemoveAt(idx);
							break;
						}
					}
				}
			}
			return returnvalue;
		}
		/// <summary>
		/// Doubles quotes, then quotes the value if it holds a comma or quote. For example, say
		/// "hi" becomes "say ""hi""", while abc is left unchanged.
		/// </summary>
		string StringToCSV(string str)
		{
			// in case the string contains quotes:
			// 1. duplicate quotes in the given string
			if (str.Contains("\""))
			{
				str = str.Replace("\"", "\"\"");
			}
			// 2. enclose in quotes if the string contains a separator or quote
			if (str.Contains(",") || str.Contains("\""))
			{
				str = "\"" + str + "\"";
			}
			// 3. return string
			return str;
		}
		#endregion

		#region Variables
		/// <summary>
		/// Holds every entry in arrival order. m_FilteredList is its visible subset, and both are
		/// guarded by lock (m_List).
		/// </summary>
		private List<DiagnosisDataItem> m_List;
		private List<DiagnosisDataItem> m_FilteredList;

		private FilterSettings m_FilterSettings;

		private IQuaneVelKernel m_SOLRIREL;

		private AddinBase m_Addin;

		private bool m_HistoryViewFlag;
		#endregion

        #region Event Manager

        /// <summary>
        /// Appends an entry when a node is new or its state differs from that node's latest entry.
        /// A repeated state is dropped.
        /// </summary>
        private void Diagnosis_ProjectNodeDiagnosisUpdateEvent(object sender, PWID.EventArgs.QuaneVelEventDiagnosisDataItemArgs e)
		{
			DiagnosisDataItem diagitem = null;
			lock (m_List)
			{
				bool addnew = true;
				string nodeid = e.DataItem.Node.Id;
				// Searches backwards so that only the most recent entry for the node is compared.
				for (int idx = (m_List.Count - 1); idx >= 0; idx--)
				{
					if (m_List[idx].NodeId == nodeid)
					{
						if (m_List[idx].State != e.DataItem.State)
						{
							break;
						}
						addnew = false;
						break;
					}
				}
				// ignore same states
				if (addnew)
				{
					// add to each state
					diagitem = new DiagnosisDataItem(e.DataItem);
					m_List.Add(diagitem);
					if (!AddToFilteredList(diagitem))
					{
						diagitem = null;
					}
				}
			}
			// Raised outside the lock and only for entries that passed the filter, so handlers can
			// read the lists without deadlocking.
			if ((diagitem != null) && (ListAddEvent != null))
			{
				ListAddEvent(this, new DiagnosisDataItemArgs(diagitem));
			}
		}
		#endregion
	}

	/// <summary>
	/// Owns one live view and one history view over the same kernel and disposes both together.
	/// </summary>
	public class DiagnosisData : clsBase
	{
		#region Properties
		public DiagnosisDataView CurrentView
		{
			get { return m_CurrentView; }
		}
		public DiagnosisDataView HistoryView
		{
			get { return m_HistoryView; }
		}
		#endregion

		#region Constructors
		public DiagnosisData(AddinBase addin, IQuaneVelKernel solrirel)
		{
			m_CurrentView = new DiagnosisDataView(addin, solrirel, false);
			m_HistoryView = new DiagnosisDataView(addin, solrirel, true);
		}
		#endregion

		protected override bool Dispose(bool disposing)
		{
			if (disposing)
			{
				m_CurrentView.Dispose();
				m_HistoryView.Dispose();
			}
			m_CurrentView = null;
			m_HistoryView = null;
			return base.Dispose(disposing);
		}

		#region Variables
		private DiagnosisDataView m_CurrentView;
		private DiagnosisDataView m_HistoryView;
		#endregion
	}
}
