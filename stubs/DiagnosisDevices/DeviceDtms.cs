// Stand-in for an FDT 1.2 device DTM behind the diagnosis scan (031): it answers the item list and
// the read of its "DeviceState" item with the state the run sets; answers come on a pool thread,
// as from a DTM. (The FDT .NET DTM with device status is stubs/StandInDtm's DeviceDtm.)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Threading;
using Jigfdt.Fdt100;

namespace DiagnosisDevices
{
    /// <summary>
    /// FDT 1.2 device DTM with single-device data access: one item "DeviceState" (semantic id
    /// DeviceState in the QuaneVel application domain) whose value is State.
    /// </summary>
    public class Fdt1DeviceDtm : IDtmSingleDeviceDataAccess
    {
        internal const string ItemListNamespaces = "xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"";
        private readonly HashSet<string> m_Pending = new HashSet<string>();

        /// <summary>The frame side that gets the DTM's answers (the frame's FDT device object).</summary>
        public IDtmSingleDeviceDataAccessEvents Container { get; set; }

        /// <summary>The number the device reports for its state.</summary>
        public int State { get; set; }

        /// <summary>When set, reads answer with this communication error instead of a value.</summary>
        public string CommunicationError { get; set; }

        /// <summary>False: requests are taken but not answered (a device that does not reply).</summary>
        public bool Responding { get; set; } = true;

        public int CancelCount { get; private set; }

        public bool ItemListRequest(string invokeId)
        {
            return Answer(invokeId, (c, r) => c.OnItemListResponse(invokeId, r),
                "<?xml version=\"1.0\"?><FDT " + ItemListNamespaces + "><DtmItemInfoList>" +
                "<DtmItemInfo fdt:id=\"Tag\"><fdt:SemanticInformation semanticId=\"Tag\" applicationDomain=\"FDT\"/></DtmItemInfo>" +
                "<DtmItemInfo fdt:id=\"DeviceState\"><fdt:SemanticInformation semanticId=\"DeviceState\" applicationDomain=\"QuaneVel\"/></DtmItemInfo>" +
                "</DtmItemInfoList></FDT>");
        }

        public bool ReadRequest(string invokeId, string itemSelectionList)
        {
            if (itemSelectionList == null || itemSelectionList.IndexOf("fdt:id=\"DeviceState\"", StringComparison.Ordinal) < 0)
            {
                return false;
            }
            string value = CommunicationError != null
                ? "<ItemError><fdt:CommunicationError communicationError=\"" + SecurityElement.Escape(CommunicationError) + "\"/></ItemError>"
                : "<fdt:Variant><fdt:NumberData number=\"" + State.ToString(CultureInfo.InvariantCulture) + "\"/></fdt:Variant>";
            return Answer(invokeId, (c, r) => c.OnReadResponse(invokeId, r),
                "<?xml version=\"1.0\"?><FDT " + ItemListNamespaces + "><DtmItemList><DtmItem fdt:id=\"DeviceState\">" + value +
                "<TimeStamp fdt:time=\"" + DateTime.Now.ToString(DateTimeFormatInfo.CurrentInfo) + "\"/></DtmItem></DtmItemList></FDT>");
        }

        /// <summary>Drops the request: its answer is not sent.</summary>
        public bool Cancel(string invokeId)
        {
            CancelCount++;
            lock (m_Pending) return m_Pending.Remove(invokeId);
        }

        private bool Answer(string invokeId, Action<IDtmSingleDeviceDataAccessEvents, string> send, string response)
        {
            var container = Container;
            if (container == null) return false;
            lock (m_Pending) m_Pending.Add(invokeId);
            if (!Responding) return true;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                bool pending;
                lock (m_Pending) pending = m_Pending.Remove(invokeId);
                if (pending) send(container, response);
            });
            return true;
        }
    }
}
