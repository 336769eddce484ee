/*
 * Holds one immutable diagnosis record: node id, state, timestamp, device name, tag, address and
 * icon. One constructor copies these from a kernel diagnosis item and its node. The other builds
 * the record from CSV values and looks up the icon by node id in the given project. It leaves the
 * icon null when there is no project or no node with that id.
 */
using System;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using System.Drawing;

namespace PWDiagnosisStateView.Classes
{
    public class DiagnosisDataItem
    {
		#region Properties
		public string DeviceName
		{
			get { return m_DeviceName; }
		}
		public string DeviceTag
		{
			get { return m_DeviceTag; }
		}
		public string DeviceAddress
		{
			get { return m_DeviceAddress; }
		}
		public Icon DeviceIcon
		{
			get { return m_DeviceIcon; }
		}
		public string NodeId
		{
			get
			{ return m_NodeId; }
		}
		public PWID.Enumerations.QuaneVelEnumProjectNodeDiagnosisState State
		{
			get
			{ return m_State; }
		}
		public DateTime TimeStamp
		{
			get { return m_TimeStamp; }
		}
		#endregion

		#region Constructors
		public DiagnosisDataItem(PWID.Classes.QuaneVelDiagnosisDataItem item)
		{
			this.m_NodeId = item.Node.Id;
			this.m_State = item.State;
			this.m_TimeStamp = item.TimeStamp;
			this.m_DeviceName = item.Node.DeviceName;
			this.m_DeviceTag = item.Node.Tagname;
			this.m_DeviceAddress = item.Node.Address;
			this.m_DeviceIcon = item.Node.Icon;
		}
		public DiagnosisDataItem(IQuaneVelProject project, DateTime timestamp, string devicetag, string deviceaddress, QuaneVelEnumProjectNodeDiagnosisState state, string devicename, string nodeid)
		{
			this.m_NodeId = nodeid;
			this.m_State = state;
			this.m_TimeStamp = timestamp;
			this.m_DeviceName = devicename;
			this.m_DeviceTag = devicetag;
			this.m_DeviceAddress = deviceaddress;
			if (project != null)
			{
				IQuaneVelProjectNode currnodelist = project.GetProjectNode(nodeid);
				if (currnodelist != null)
				{
					this.m_DeviceIcon = currnodelist.Icon;
				}
			}
		}
		#endregion

		#region Variables
		private Icon m_DeviceIcon;

		// Properties
		private string m_NodeId = "";
		private QuaneVelEnumProjectNodeDiagnosisState m_State = QuaneVelEnumProjectNodeDiagnosisState.Unknown;
		private DateTime m_TimeStamp = DateTime.MinValue;
		private string m_DeviceName = "";
		private string m_DeviceTag = "";
		private string m_DeviceAddress = "";

        #endregion
	}
}
