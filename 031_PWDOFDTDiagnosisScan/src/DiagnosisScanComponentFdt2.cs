/*
 * Reads a device's diagnosis state through the FDT online-operations interface of its DTM and
 * reports it to the base class through FinishDiagnosisUpdate. The constructor registers the
 * instance as a callback observer on the project node, and Dispose removes that registration.
 * DoStartDiagnosisUpdate gets the DTM object pointer, starts an asynchronous BeginReadDeviceStatus
 * and releases the pointer again. DeviceData_GetDeviceStatus, the completion callback, takes the
 * pointer a second time, ends the read and maps the status flag to a diagnosis state. The two
 * sides share the pending async handle under a lock, so a cancel or a newer start makes older
 * callbacks be dropped. XML helpers build an item read request and parse an item-info response for
 * the state and its time stamp.
 */
using System;
using System.Text;
using System.Xml;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Exceptions;
using IxmeLix5;
using Fdt.Dtm;

namespace PWDO_FDT.DiagnosisScan
{
    /// <summary>
    /// Overrides the start and cancel hooks of DiagnosisScanComponentBase and passes each result or
    /// error to FinishDiagnosisUpdate.
    /// </summary>
    public class DiagnosisScanComponentFdt2 : DiagnosisScanComponentBase
    {
        /// <summary>
        /// Handle of the status read now pending. The callback handles a result only if it is this
        /// same object, so clearing or replacing the field makes late callbacks for older reads do
        /// nothing. Read and written only while holding m_LockObj.
        /// </summary>
        private IAsyncResult m_ArGetDeviceStatus = null;
        /// <summary>
        /// True only when the observer registration in the constructor ended successfully; Dispose
        /// sets it back to false.
        /// </summary>
        private bool m_Initialized = false;
        /// <summary>
        /// Guards m_ArGetDeviceStatus across the starting thread, the cancel call and the thread
        /// that runs the read callback.
        /// </summary>
        private object m_LockObj = new object();

        public DiagnosisScanComponentFdt2(PWID.Interfaces.IQuaneVelProjectNode node)
            : base(node)
        {
            // Registration is begun and then ended at once, so the constructor blocks until it
            // completes. If the Begin call returns null, the End step is skipped and m_Initialized
            // stays false.
            IAsyncResult ar = ProjectNode.BeginAddObjectCallbackObserver (clsGuid.GetGuid(false), this, null, null);
            if (ar != null)
            {
                try
                {
                    // The value returned by the End call becomes the initialized flag, so a false
                    // result also leaves the component uninitialized.
                    m_Initialized = ProjectNode.EndAddObjectCallbackObserver(ar);
                }
                catch (Exception ex)
                {
                    // A failed registration does not abort construction; it is only logged and the
                    // component stays uninitialized.
                    m_Initialized = false;
                    PWDebug.ShowData(this, PWDebug.L1, "Init Exception: " + ex.Message);
                }
            }
        }
        protected override bool Dispose(bool disposing)
        {
            // Removal is only begun, never ended, and only on the disposing path when a node
            // exists.
            if (disposing && ProjectNode != null)
            {
                ProjectNode.BeginRemoveObjectCallbackObserver(clsGuid.GetGuid(false), this, null, null);
            }
            m_Initialized = false;
            return base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a DtmItemSelectionList request that selects one item, copying the fdt:id
        /// attribute of the given item-info node into the DtmItemSelection element.
        /// </summary>
        private string CreateReadRequestXml (XmlNode infonode)
        {
            StringBuilder createReadRequestXml = new StringBuilder();
            string idAttrValue = clsXml.GetAttributeValue(infonode as XmlElement, "fdt:id", "");
            createReadRequestXml.Append("<?xml version=\"1.0\"?>");
            createReadRequestXml.Append("<FDT xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            createReadRequestXml.Append("<DtmItemSelectionList>");
            createReadRequestXml.Append(string.Format("<DtmItemSelection fdt:id=\"{0}\"/>", idAttrValue));
            createReadRequestXml.Append("</DtmItemSelectionList>");
            createReadRequestXml.Append("</FDT>");

            return createReadRequestXml.ToString();
        }

        /// <summary>
        /// Returns the first child of FDT/DtmItemInfoList whose SemanticInformation has semanticId
        /// DeviceState and applicationDomain QuaneVel, or null if there is none. The ref flags are
        /// only set to true while scanning, so if the list exists but no item matches, they keep
        /// whatever values the caller passed in. Only a missing list resets both flags to false.
        /// </summary>
        private XmlNode GetDiagnosisDtmItemInfoNode (clsXml quanevelXmlDoc, ref bool semanticIdEqualsDeviceState, ref bool applicationDomainEqualsQuanevel)
        {
            XmlNode diagnosisDtmItemInfoNode = null;

            XmlNode dtmItemInfoListNode = quanevelXmlDoc.SelectSingleNode("x:FDT/x:DtmItemInfoList");
            if (dtmItemInfoListNode != null)
            {
                // Search for items of DeviceState+QuaneVel in response xml
                foreach (XmlNode dtmItemNode in dtmItemInfoListNode.ChildNodes)
                {
                    XmlElement semanticInformationElement = dtmItemNode.SelectSingleNode("fdt:SemanticInformation", quanevelXmlDoc.NamespaceManager) as XmlElement;
                    string semanticIdAttributeValue = clsXml.GetAttributeValue(semanticInformationElement, "semanticId", "");
                    // A DeviceState item from another application domain sets only the first flag,
                    // and the scan goes on to later items.
                    if (semanticIdAttributeValue == "DeviceState")
                    {
                        semanticIdEqualsDeviceState = true;
                        string applicationDomainAttributeValue = clsXml.GetAttributeValue(semanticInformationElement, "applicationDomain", "");
                        if (applicationDomainAttributeValue != null && applicationDomainAttributeValue == "QuaneVel")
                        {
                            applicationDomainEqualsQuanevel = true;
                            // Performance optimization: apply "break" here, because there may be more than one item with semantic id "DeviceState", but the first item which we found is the QuaneVel diagnosis item (!)...
                            diagnosisDtmItemInfoNode = dtmItemNode;
                            break;
                        }
                    }
                }
            }
            else
            {
                semanticIdEqualsDeviceState = false;
                applicationDomainEqualsQuanevel = false;
            }

            return diagnosisDtmItemInfoNode;
        }

        /// <summary>
        /// Maps the number attribute of Variant/NumberData to a diagnosis state; for example 3
        /// gives NOK and 254 gives Unknown. With no NumberData, a CommunicationError under
        /// ItemError returns Unknown and puts the error text in communicationErrorText; any other
        /// shape throws.
        /// </summary>
        private QuaneVelEnumProjectNodeDiagnosisState GetDiagnosisState(XmlNode dtmItemNode, XmlNamespaceManager namespaceManager, out string communicationErrorText)
        {
            QuaneVelEnumProjectNodeDiagnosisState result = QuaneVelEnumProjectNodeDiagnosisState.Unknown;
            communicationErrorText = "";

            XmlElement numberDataElement = dtmItemNode.SelectSingleNode("fdt:Variant/fdt:NumberData", namespaceManager) as XmlElement;
            if (numberDataElement != null)
            {
                // Get number attribute
                int number = clsXml.GetAttributeValue(numberDataElement, "number", 0);
                switch (number)
                {
                    // Device state by VIP specification
                    case 7: result = QuaneVelEnumProjectNodeDiagnosisState.FUNC; break;
                    case 0: result = QuaneVelEnumProjectNodeDiagnosisState.OK; break;
                    case 255: result = QuaneVelEnumProjectNodeDiagnosisState.NotSupported; break;
                    case 3: result = QuaneVelEnumProjectNodeDiagnosisState.NOK; break;
                    case 1: result = QuaneVelEnumProjectNodeDiagnosisState.OFSP; break;
                    case 4: result = QuaneVelEnumProjectNodeDiagnosisState.PARAM; break;
                    case 254: result = QuaneVelEnumProjectNodeDiagnosisState.Unknown; break;

                    // Any value outside the listed codes, for example 2 or 5, ends the parse with
                    // an exception that names the DTM caption.
                    default:
                        throw new QuaneVelException(String.Format(
                            "Response error in diagnosis read response of DTM '{0}': Received diagnosis state '{1}'is not valid!", ProjectNode.Caption, number.ToString()));
                }
            }
            else
            {
                // No number data found
                string readErrorString = String.Format("Error in response xml of OnReadResponse of DTM '{0}'.", ProjectNode.Caption);

                // Search for communication error
                XmlNode itemErrorInfoNode = dtmItemNode.SelectSingleNode("x:ItemError", namespaceManager);
                // Both ItemError and its CommunicationError child must be present to produce error
                // text; the text is the general read error plus the communicationError attribute.
                if (itemErrorInfoNode != null)
                {
                    XmlElement communicationErrorNode = itemErrorInfoNode.SelectSingleNode("fdt:CommunicationError", namespaceManager) as XmlElement;
                    if (communicationErrorNode != null)
                    {
                        communicationErrorText = readErrorString + " Communication error occurred: " + clsXml.GetAttributeValue(communicationErrorNode, "communicationError", "");
                    }
                }

                result = QuaneVelEnumProjectNodeDiagnosisState.Unknown;

                // A communication error is reported as an Unknown state with text instead of an
                // exception; a response without NumberData and without that error always throws.
                if (string.IsNullOrEmpty(communicationErrorText))
                {
                    throw new QuaneVelException(readErrorString);
                }
            }

            return result;
        }
        /// <summary>
        /// Reads the fdt:time attribute of the item's TimeStamp child and parses it using the
        /// current culture's date format. A missing TimeStamp throws a QuaneVelException, and text
        /// that does not parse makes DateTime.Parse throw.
        /// </summary>
        private DateTime GetUpdateTimeStamp(XmlNode dtmItemNode, XmlNamespaceManager xmlNamespaceManager)
        {
            DateTime updateTimeStamp = DateTime.MinValue;
            XmlElement timeStampNode = dtmItemNode.SelectSingleNode("x:TimeStamp", xmlNamespaceManager) as XmlElement;
            if (timeStampNode != null)
            {
                // Set update time stamp
                updateTimeStamp = DateTime.Parse(clsXml.GetAttributeValue(timeStampNode, "fdt:time", ""), System.Globalization.DateTimeFormatInfo.CurrentInfo);
            }
            else
            {
                throw new QuaneVelException(String.Format("Node 'TimeStamp' not found in OnReadResponse xml of '{0}' of DTM '{1}'", GetType().FullName, ProjectNode.Caption));
            }
            return updateTimeStamp;
        }

        /// <summary>
        /// Only starts the read. On success the update finishes later in
        /// DeviceData_GetDeviceStatus; here it finishes only when the read could not be started.
        /// </summary>
        protected override void DoStartDiagnosisUpdate()
        {
            try
            {
                PWDebug.TraceIn();

                Exception error = null;
                Object dtmPtr = null;
                try
                {
                    // Refresh DTM pointers (by BeginGetObjectPointer)
                    IAsyncResult ar = ProjectNode.BeginGetObjectPointer (clsGuid.GetGuid(false), null, null);
                    if (ar != null)
                    {
                        // WaitForEnd
                        dtmPtr = ProjectNode.EndGetObjectPointer(ar);
                    }
                    
                    // dtmPtr is null when the Begin call returned null or the End call gave no
                    // pointer; both cases count as an error.
                    if (dtmPtr != null)
                    {
                        // Cast the dtmPtr to the FDT interface IDtm
                        try
                        {
                            IDtm pDTM = dtmPtr as IDtm;
                            if (pDTM != null)
                            {
                                // Get the OnlineOperations Interface to read the device status from the IDtm interface
                                IOnlineOperation pOnlineOperations = pDTM.OnlineOperations;
                                if(pOnlineOperations != null)
                                {
                                    // Get the status via the interface
                                    lock (m_LockObj)
                                    {
                                        // Start the device status read operation
                                        m_ArGetDeviceStatus = pOnlineOperations.BeginReadDeviceStatus ( null, DeviceData_GetDeviceStatus, null );
                                        // Storing the handle while holding the lock means a
                                        // callback running on another thread waits for the lock
                                        // and can then match its result against this handle.
                                        if (m_ArGetDeviceStatus == null)
                                        {
                                            error = new QuaneVelException("IOnlineOperation->BeginReadDeviceStatus failed.");
                                        }
                                    }
                                }
                                else
                                {
                                    error = new QuaneVelException("Dtm does not support IOnlineOperation");
                                }
                            }
                            else
                            {
                                error = new QuaneVelException("Dtm does not support IDtm");
                            }
                        }
                        catch(Exception ex)
                        {
                            error = ex;
                        }
                    }
                    else
                    {
                        error = new QuaneVelException("IQuaneVelProjectNode->BeginGetObjectPointer failed.");
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // Release DTM pointer anyway if required in any case
                if (dtmPtr != null)
                {
                    try
                    {
                        ProjectNode.BeginReleaseObjectPointer (clsGuid.GetGuid(false), null, null);
                    }
                    catch (Exception ex)
                    {
                        PWDebug.ShowData (this, PWDebug.L1, "ReleaseObjectPointer Error: " + ex.Message );
                    }
                }

                // Shit happens: In case of error finish diagnosis update with error
                if (error != null)
                {
                    // At this point error is always non-null, so the log line is always written
                    // before the update finishes.
                    if (error != null)
                    {
                        // Show debug data
                        PWDebug.ShowData(ProjectNode, PWDebug.L1, "DiagnosisScanComponentFdt2 Exception: " + error.Message);
                    }

                    // Finish diagnosis update with error and inform diagnosis state node
                    FinishDiagnosisUpdate(null, error);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Any exception here, including one raised by FinishDiagnosisUpdate, is only
                // logged and never reaches the caller.
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Does not abort the DTM read. Clearing the handle only makes the callback ignore the
        /// result when it arrives, so no FinishDiagnosisUpdate follows for that read.
        /// </summary>
        protected override void DoCancelDiagnosisUpdate()
        {
            try
            {
                PWDebug.TraceIn();

                lock (m_LockObj)
                {
                    m_ArGetDeviceStatus = null;
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// The callback for BeginReadDeviceStatus.
        /// A IDtm Call back to get device status read from the device.
        /// </summary>
        /// <param name="result"></param>
        private void DeviceData_GetDeviceStatus(IAsyncResult result)
        {
            try
            {
                PWDebug.TraceIn();

                IAsyncResult ar = null;
                lock (m_LockObj)
                {
                    if (m_ArGetDeviceStatus == result)
                    {
                        ar = result;
                        m_ArGetDeviceStatus = null;
                    }
                }

                // Filter unwanted old/cancelled async. calls
                if (ar != null)
                {
                    Exception error = null;
                    QuaneVelDiagnosisDataItem diagnosisDataItem = null;

                    Object dtmPtr = null;
                    try
                    {
                        // Refresh DTM pointers (by BeginGetObjectPointer)
                        IAsyncResult arPtr = ProjectNode.BeginGetObjectPointer (clsGuid.GetGuid(false), null, null);
                        if (arPtr != null)
                        {
                            // WaitForEnd
                            dtmPtr = ProjectNode.EndGetObjectPointer(arPtr);
                        }
                        if (dtmPtr != null)
                        {
                            // Cast the dtmPtr to the FDT interface IDtm
                            IDtm pDTM = dtmPtr as IDtm;
                            if (pDTM != null)
                            {
                                try
                                {
                                    // Get the OnlineOperations Interface to read the device Data from the IDtm interface
                                    IOnlineOperation pOnlineOperations = pDTM.OnlineOperations;
                                    if (pOnlineOperations != null)
                                    {
                                        // Get the device status of the connected device
                                        DeviceStatus pDeviceStatus = pOnlineOperations.EndReadDeviceStatus ( ar );
                                        if (pDeviceStatus != null)
                                        {
                                            // Translate device status flag to QuaneVel diagnosis states
                                            QuaneVelEnumProjectNodeDiagnosisState diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.NotSupported;
                                            switch (pDeviceStatus.StatusFlag)
                                            {
                                                case Fdt.Dtm.StatusFlag.FdtNaDevice: diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.PARAM; break;
                                                case Fdt.Dtm.StatusFlag.FdtNonscheduledMaintenance: diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.NOK; break;
                                                case Fdt.Dtm.StatusFlag.FdtMaintenance: diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.FUNC; break;
                                                case Fdt.Dtm.StatusFlag.FdtOk: diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.OK; break;
                                                case Fdt.Dtm.StatusFlag.FdtOutOfSpec: diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.OFSP; break;
                                            }
                                            // The time stamp is the local time at which the
                                            // callback ran, not a time reported by the device.
                                            diagnosisDataItem = new QuaneVelDiagnosisDataItem(ProjectNode, diagnosisState, DateTime.Now);
                                        }
                                    }
                                    else
                                    {
                                        error = new QuaneVelException("Dtm does not support IOnlineOperation");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    error = ex;
                                }
                            }
                            else
                            {
                                error = new QuaneVelException("Dtm does not support IDtm");
                            }
                            // Release DTM pointer (by BeginReleaseObjectPointer, EndReleaseObjectPointer not required)
                            ProjectNode.BeginReleaseObjectPointer (clsGuid.GetGuid(false), null, null);
                            dtmPtr = null;
                        }
                        else
                        {
                            error = new QuaneVelException("IQuaneVelProjectNode->BeginGetObjectPointer failed");
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    // When the pointer was already released above, dtmPtr is cleared, so this path
                    // releases only if that release was not reached. Only the release here is
                    // guarded against exceptions.
                    if (dtmPtr != null)
                    {
                        // Release DTM pointer anyway if required in any case
                        try
                        {
                            ProjectNode.BeginReleaseObjectPointer(clsGuid.GetGuid(false), null, null);
                        }
                        catch (Exception ex)
                        {
                            PWDebug.ShowData(this, PWDebug.L1, "ReleaseObjectPointer Error: " + ex.Message);
                        }
                    }
                    // Shit happens: Cleanup on error
                    if (error != null)
                    {
                        // Show debug data
                        PWDebug.ShowData(ProjectNode, PWDebug.L1, "DeviceData_GetDataInfoCallback Exception: " + error.Message);
                    }
                    // Finish diagnosis update
                    FinishDiagnosisUpdate(diagnosisDataItem, error);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Exceptions from the callback itself, including those from FinishDiagnosisUpdate,
                // are only logged.
                PWDebug.ShowException(ex);
            }
        }

    }
}
