/*
 * Runs a diagnosis scan of a PROFIBUS device as a chain of FDT XML transactions, where each
 * response decides the next request. After the connect response it writes a fixed four-byte block
 * to slot 0, index 255, and reads it back to confirm the PA profile. It then reads the directory
 * header at slot 1, index 0, reads each directory entry in turn, and uses the collected entry
 * bytes to locate the physical block. From there it reads the block object to check the profile
 * revision, reads the diagnosis parameter 13 indices further on, maps its bits to a diagnosis
 * state, reports it and disconnects. Fields carry the slave address, directory position, collected
 * entries and block location between calls, so responses must arrive in this order; most failing
 * steps return an exception instead of a further request.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Utilities;
using IxmeLix5;

namespace PWDO_FDT.DiagnosisScan
{
    /// <summary>
    /// Keeps no explicit step variable: the slot and index echoed in each read response, compared
    /// with the constants and fields below, tell which step of the scan it answers.
    /// </summary>
    public class DiagnosisScanComponentProfibus : DiagnosisScanComponentProtocolBase
    {
        #region Constants

        // Index of the Communication Application Process Access Point
        private const int CAPI = 0;
        /// <summary>
        /// Serves twice: as the byte offset of the 16-bit entry count in the directory header, and
        /// as the multiplier that turns the block offset into a byte position in the concatenated
        /// directory entries.
        /// </summary>
        private const int CNUM_DIR_OBJ = 4;
        /// <summary>
        /// Byte offset in the directory header of the 16-bit value stored in m_BlockOffest.
        /// </summary>
        private const int CNUM_COMP_LIST_DIR_ENTRY = 10;
        /// <summary>
        /// Slot of the directory, also reused as the index of the first directory entry, since
        /// entries follow the header read at index 0.
        /// </summary>
        private const int CDIRECTORY_SLOT = 1;
        private const int CDIRECTORY_START_INDEX = 0;

        private const int CPHYSICAL_BLOCK_SLOT = 0; //Physical Block is always the first block (Slot 0)
        private const int CPHYSICAL_BLOCK_FIRST_PARAM_INDEX = 16; //First Parameter in the Physical Block

        private const int CBLOCK_OBJECT_RELATIVE_INDEX = 0; //Block object is always the first parameter in the phyiscal block
        private const int CDIAGNOSIS_RELATIVE_INDEX = 13; //Diagnosis object index
        private const int CPROFILE_REV_NUMBER_MAIN_INDEX = 12; //"Block Object"  read response byte index of the "profile revision number"

        private const string CCOMMUNICATION_DATA_XPATH_READ_RESPONSE = "x:FDT/x:ReadResponse/fdt:CommunicationData";
        private const string CWRITE_RESPONSE_NODE_XPATH = "x:FDT/x:WriteResponse";
        private const string CREAD_RESPONSE_NODE_XPATH = "x:FDT/x:ReadResponse";

        private const string CBYTE_ARRAY_ATTRIBUTE_NAME = "byteArray";
        private const string CERROR_CODE_ATTRIBUTE_NAME = "errorCode";
        private const string CSLOT_ATTRIBUTE_NAME = "slot";
        private const string CINDEX_ATTRIBUTE_NAME = "index";

        /// <summary>
        /// Lowest accepted value of byte 12 of the block object; also printed as the major part of
        /// the ".02" revision in the profile error text.
        /// </summary>
        private const int CMINIUMUM_PRFOFILE_NUMBER = 3;

        /// <summary>
        /// Used with slot 0 for both the profile write and the read that checks it.
        /// </summary>
        private const int CINDEX_255 = 255;
        private const int CBYTES_PER_COMPOSITE_LIST_DIRECTORY_ENTRY = 4;

        #endregion

        //Index of the Directory Slot
        private int m_CurrentDirectoryIndex = CDIRECTORY_SLOT;

        //Data written to the Slave Address 255 to activate the profile
        private byte[] CPA_BYTES_TO_WRITE = new byte[] { 0x08, 0x00, 0xFD, 0xE8 };

        //Directory Entry Responses in hex format
        private StringBuilder m_DirectoryEntriesResponses = new StringBuilder();

        /// <summary>
        /// Stored by CreateProtocolSpecificConnectRequest and reused by the disconnect request, so
        /// the connect request must be built first; until then it is 0.
        /// </summary>
        private int m_SlaveAddress;

        //Number of last directory entry
        private int m_LastDirectoryEntryIndex;

        //Physical Block Slot
        int m_PhysicalBlockSlot = -1;

        //Read addresses of the Block Object
        int m_FirstParamIndexInPhysicalBlock = -1;

        /// <summary>
        /// Read from the directory header as a 16-bit value at byte 10; multiplied by 4 it gives
        /// the byte position, within the concatenated directory entries, of the physical block's
        /// slot, with its first parameter index in the next byte.
        /// </summary>
        int m_BlockOffest;

        /// <summary>
        /// Only passes the project node to the base class; all scan state starts from the field
        /// initializers.
        /// </summary>
        public DiagnosisScanComponentProfibus(IQuaneVelProjectNode node) : base(node)
        {
        }

        /// <summary>
        /// Returns a fixed GUID string as the protocol identifier.
        /// </summary>
        protected override string ProtocolId
        {
            get
            {
                return "036D1499-387B-11D4-86E1-00E0987270B9";
            }
        }

        /// <summary>
        /// Builds the ConnectRequest with api 0 and the given bus address, remembering the address
        /// for the later disconnect request.
        /// </summary>
        protected override string CreateProtocolSpecificConnectRequest(string fdtTag, int slaveAddress)
        {
            StringBuilder content = new StringBuilder();
            m_SlaveAddress = slaveAddress;
            content.Append("<?xml version=\"1.0\"?>");
            content.Append("<FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            content.Append("<ConnectRequest api=\"" + CAPI.ToString() + "\" busAddress=\"" + slaveAddress.ToString() + "\"/>");
            content.Append("</FDT>");
            return content.ToString();
        }

        /// <summary>
        /// Uses the address saved at connect time rather than a parameter, so connect and
        /// disconnect address the same device.
        /// </summary>
        protected override string CreateProtocolSpecificDisconnectRequest(string communicationReference)
        {
            StringBuilder content = new StringBuilder();
            content.Append("<?xml version=\"1.0\"?>");
            content.Append("<FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            content.Append("<DisconnectRequest api=\"" + CAPI.ToString() + "\" busAddress=\"" + m_SlaveAddress.ToString() + "\" communicationReference=\"" + communicationReference + "\"/>");
            content.Append("</FDT>");
            return content.ToString();
        }

        /// <summary>
        /// The communicationReference attribute is written only when a reference is given; for null
        /// or empty the Abort element is closed with no attributes.
        /// </summary>
        protected override string CreateProtocolSpecificAbort(string communicationReference)
        {
            StringBuilder content = new StringBuilder();
            content.Append("<?xml version=\"1.0\"?>");
            content.Append("<FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            content.Append("<Abort");
            if (!String.IsNullOrEmpty(communicationReference))
            {
                content.Append(" communicationReference=\"" + communicationReference + "\"/>");
            }
            else
            {
                content.Append("/>");
            }
            content.Append("</FDT>");
            return content.ToString();
        }

        /// <summary>
        /// Ignores the response content and starts the chain by writing the four profile bytes to
        /// slot 0, index 255; the write response then comes back through
        /// OnTransactionWriteResponse.
        /// </summary>
        protected override Exception OnConnectResponse(string response, string communicationReference)
        {
            //Activate PA-Profile on Slot 0 on Index 255 by writing PA_BYTES_TO_WRITE to the device
            return TransactionRequest(CreateWriteRequest(0, CINDEX_255, communicationReference, CPA_BYTES_TO_WRITE));
        }

        /// <summary>
        /// Dispatches on the response shape: a ReadResponse element takes precedence, otherwise a
        /// WriteResponse is required. A response with neither yields an exception that is returned,
        /// not thrown.
        /// </summary>
        protected override Exception OnTransactionResponse(string response)
        {
            Exception result = null;
            clsXml xmlResponse = new clsXml();
            XmlElement readResponseNode = null;
            xmlResponse.XmlStream = response;
            readResponseNode = xmlResponse.SelectSingleNode(CREAD_RESPONSE_NODE_XPATH) as XmlElement;
            if (readResponseNode == null)
            {
                XmlElement writeResponseNode = xmlResponse.SelectSingleNode(CWRITE_RESPONSE_NODE_XPATH) as XmlElement;
                if (writeResponseNode != null)
                {
                    result = OnTransactionWriteResponse(xmlResponse, writeResponseNode);
                }
                else
                {
                    result = new QuaneVelException("OnTransactionResponse XML-Error: Element x:FDT/x:WriteResponse not found.");
                }
            }
            else
            {
                result = OnTransactionReadResponse(xmlResponse, readResponseNode);
            }
            return result;
        }

        /// <summary>
        /// Serializes the payload as two lowercase hex digits per byte, so the profile bytes become
        /// "0800fde8" in the byteArray attribute.
        /// </summary>
        private string CreateWriteRequest(int slot, int index, string communicationReference, byte[] dataToWrite)
        {
            StringBuilder content = new StringBuilder();
            content.Append("<?xml version=\"1.0\"?>");
            content.Append("<FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            content.Append("<WriteRequest slot=\"" + slot.ToString() + "\" index=\"" + index.ToString() + "\" communicationReference=\"" + communicationReference + "\">");
            StringBuilder sb = new StringBuilder();
            foreach (byte b in dataToWrite)
            {
                sb.Append(b.ToString("x2"));
            }
            content.AppendFormat("<fdt:CommunicationData byteArray=\"{0}\"/>", sb);
            content.Append("</WriteRequest>");
            content.Append("</FDT>");
            return content.ToString();
        }

        /// <summary>
        /// Reads the byte right after the slot byte; with m_BlockOffest 3 that is byte 4 × 3 + 0 +
        /// 1 = 13, hex characters 26 and 27 of the collected entries.
        /// </summary>
        private int GetFirstParamOfPhysicalBlock()
        {
            int byteIndex = CNUM_DIR_OBJ * m_BlockOffest + CBLOCK_OBJECT_RELATIVE_INDEX + 1;

            return GetValueFromDirectoryEntries(byteIndex);
        }

        //Get the index of the physical block slot on the pa device
        private int GetPhysicalBlockSlot()
        {
            // With m_BlockOffest 3 the slot sits at byte 12, hex characters 24 and 25; both this
            // value and the first parameter index require the directory entries to have been
            // collected first.
            int byteIndex = CNUM_DIR_OBJ * m_BlockOffest;
                       
            return GetValueFromDirectoryEntries(byteIndex);
        }

        /// <summary>
        /// Get a value from the teh directory entries xml response
        /// </summary>
        /// <param name="byteIndex">the index of the byte (not char) which contains the value</param>
        int GetValueFromDirectoryEntries(int byteIndex)
        {
            // Returns -1 when nothing has been collected or the requested byte lies past the
            // collected text, so a short directory yields slot or index -1 in the next read
            // request.
            int result = -1;
            if (m_DirectoryEntriesResponses != null && m_DirectoryEntriesResponses.Length > 0)
            {
                string responseString = m_DirectoryEntriesResponses.ToString();
                
                // num of char in string (relative start position of requested character in response)
                int charIndex = byteIndex * 2;

                // Needs both hex characters present: a 24-character string holds bytes 0 to 11, so
                // asking for byte 12 (characters 24 and 25) gives -1.
                if (responseString.Length > charIndex + 1)
                {
                    result = int.Parse(responseString.Substring(charIndex, 2), NumberStyles.HexNumber);
                }
            }

            return result;
        }

        /// <summary>
        /// Handles every read response. The slot/index checks run in a fixed order (profile check,
        /// directory header, entries, block object, diagnosis), and the first match decides which
        /// step advances.
        /// </summary>
        private Exception OnTransactionReadResponse(clsXml xml, XmlElement element)
        {
            Exception exception = null;
            XmlElement communicationDataNode = xml.SelectSingleNode(CCOMMUNICATION_DATA_XPATH_READ_RESPONSE) as XmlElement;
            if (communicationDataNode != null)
            {
                // Slot and index default to 0 when the attribute is absent.
                int slot = clsXml.GetAttributeValue(element, CSLOT_ATTRIBUTE_NAME, 0);
                int index = clsXml.GetAttributeValue(element, CINDEX_ATTRIBUTE_NAME, 0);
                if (IsPaProfileAvailableReadResponse(slot, index))
                {
                    if (IsPaProfileAvailable(communicationDataNode))
                    {
                        // Profile confirmed: moves on to the directory header at slot 1, index 0.
                        exception = TransactionRequest(CreateReadRequest(CDIRECTORY_SLOT, CDIRECTORY_START_INDEX, CommunicationReference));
                    }
                    else
                    {
                        exception = new QuaneVelException("OnTransactionReadResponse failed: PA Profile not available. At least PA profile " + CMINIUMUM_PRFOFILE_NUMBER.ToString() + ".02 is required.");
                    }
                }
                else if (IsDirectoryHeaderReadResponse(slot, index))
                {
                    // The 16-bit value at header byte 4 is the index of the last entry to read;
                    // for example, 3 means entries 1, 2 and 3 are read one by one.
                    m_LastDirectoryEntryIndex = GetLastDirectoryEntry(communicationDataNode);
                    m_BlockOffest = GetBlockOffset(communicationDataNode);
                    m_CurrentDirectoryIndex = CDIRECTORY_SLOT;             // Directory Entry starts by index 1
                    // A fresh buffer keeps byte positions relative to entry 1, because
                    // GetValueFromDirectoryEntries counts from the first character.
                    m_DirectoryEntriesResponses = new StringBuilder();

                    exception = TransactionRequest(CreateReadRequest(CDIRECTORY_SLOT, m_CurrentDirectoryIndex, CommunicationReference));
                }
                else if (IsDirectoryEntriesReadResponse(slot, index))
                {
                    // Each entry's hex text is appended as-is, so byte positions run across entry
                    // boundaries; a missing byteArray appends nothing and shifts later positions.
                    string responseData = clsXml.GetAttributeValue(communicationDataNode, CBYTE_ARRAY_ATTRIBUTE_NAME, "");
                    m_DirectoryEntriesResponses.Append(responseData);
                    // Compares the echoed index with the last index; with a last index of 3 the
                    // reads go 1, 2, 3, and the read of 3 falls through to locating the physical
                    // block.
                    if (index < m_LastDirectoryEntryIndex)
                    {
                        m_CurrentDirectoryIndex++;
                        exception = TransactionRequest(CreateReadRequest(CDIRECTORY_SLOT, m_CurrentDirectoryIndex, CommunicationReference));
                    }
                    else
                    {
                        // Both look-ups read the concatenated entry text at positions derived from
                        // m_BlockOffest taken from the header.
                        m_PhysicalBlockSlot = GetPhysicalBlockSlot();
                        m_FirstParamIndexInPhysicalBlock = GetFirstParamOfPhysicalBlock();

                        // next read request operate on the physical block not the directory
                        exception = TransactionRequest(CreateReadRequest(m_PhysicalBlockSlot, m_FirstParamIndexInPhysicalBlock, CommunicationReference));
                    }
                }
                else if (IsPhysicalBlockFirstParamReadResponse(slot, index))
                {
                    string blockObjectData = clsXml.GetAttributeValue(communicationDataNode, CBYTE_ARRAY_ATTRIBUTE_NAME, "");

                    if (!String.IsNullOrEmpty(blockObjectData))
                    {
                        // GetProfileNumber returns Int32.MinValue when the data is too short or
                        // unparsable, which also fails this check.
                        if (GetProfileNumber(blockObjectData) >= CMINIUMUM_PRFOFILE_NUMBER)
                        {
                            // The diagnosis parameter sits 13 indices after the first parameter;
                            // for example, a first parameter at 16 gives index 29.
                            exception = TransactionRequest(CreateReadRequest(m_PhysicalBlockSlot, m_FirstParamIndexInPhysicalBlock + CDIAGNOSIS_RELATIVE_INDEX, CommunicationReference));
                        }
                        else
                        {
                            exception = new QuaneVelException("OnTransactionReadResponse failed: " + String.Format("The profile number of the underlying profibus device is less than '{0}'. There is no diagnosis scan possible for such devices.", CMINIUMUM_PRFOFILE_NUMBER));
                        }
                    }
                    else
                    {
                        exception = new QuaneVelException("OnTransactionReadResponse failed: Block object data with profile number info could not be found in transaction response xml.");
                    }
                }
                else if (IsDiagnosisReadResponse(slot, index)) //read diagnosis
                {
                    string dataFieldFromCommDataNode = clsXml.GetAttributeValue(communicationDataNode, CBYTE_ARRAY_ATTRIBUTE_NAME, "");
                    // Final step: the decoded state is reported with the current time and the
                    // connection is closed; exception stays null because no further transaction is
                    // requested.
                    FinishDiagnosisUpdate(new QuaneVelDiagnosisDataItem(ProjectNode, GetDiagnosisState(dataFieldFromCommDataNode), DateTime.Now), null);
                    DisconnectRequest();
                }
                else
                {
                    // A response whose slot and index match no expected step, such as a repeated
                    // entry after the counter has advanced, ends the scan with this error.
                    exception = new QuaneVelException("OnTransactionReadResponse failed: not a diagnosis read response.");
                }
            }
            else
            {
                exception = new QuaneVelException("OnTransactionReadResponse XML-Error: Element x:FDT/x:ReadResponse/fdt:CommunicationData not found.");
            }
            return exception;
        }

        /// <summary>
        /// Parse the "Number of Directory Objects" byte(s) from a response string
        /// </summary>
        /// <returns>Offset to Composite List Directory Entry (in directory Bytes) </returns>
        private int GetBlockOffset(XmlElement communicationDataNode)
        {
            // Reads the big-endian 16-bit value at header byte 10.
            return GetUInt16ValueFromCommunicationDataNode(communicationDataNode, CNUM_COMP_LIST_DIR_ENTRY);
        }

        /// <summary>
        /// Parse the "Directory Version, Number of Objects in the Directory, Number of Composite List Directory Entries" byte(s) from a response string
        /// </summary>
        /// <returns>Number of Objects in the Directory (Index of the Last Directory Entry)</returns>
        private int GetLastDirectoryEntry(XmlElement communicationDataNode)
        {
            // Reads the big-endian 16-bit value at header byte 4.
            return GetUInt16ValueFromCommunicationDataNode(communicationDataNode, CNUM_DIR_OBJ);
        }

        /// <summary>
        /// Get the UInt16 value from the xml communicaton node string representation
        /// </summary>
        private int GetUInt16ValueFromCommunicationDataNode(XmlElement communicationDataNode, int startByte)
        {
            // A missing byteArray gives an empty string, which GetUInt16BytesFromHexString rejects
            // with an exception that is thrown rather than returned.
            string binaryData = clsXml.GetAttributeValue(communicationDataNode, CBYTE_ARRAY_ATTRIBUTE_NAME, "");   
            // The hex text is parsed most significant byte first, and GetBytes followed by
            // ToUInt16 use the same machine byte order, so the round trip returns the parsed value
            // unchanged: "0005" at the start byte gives 5.
            return BitConverter.ToUInt16(GetUInt16BytesFromHexString(binaryData, startByte), 0);
        }

        /// <summary>
        /// Get two bytes from the string which represents data in hexadecimal format
        /// </summary>
        /// <param name="data">Data.</param>
        /// <returns>The UInt16 bytes from hex string.</returns>
        /// <param name="startByteIndex">Start byte index.</param>
        private byte[] GetUInt16BytesFromHexString(string data, int startByteIndex)
        {
            int numberOfBytes = data.Length / 2;
            // Requires an even-length string that reaches at least the start byte; four hex
            // characters from startByteIndex × 2 are then parsed, so start byte 10 reads
            // characters 20 to 23.
            if ((data.Length % 2 == 0) && (numberOfBytes >= startByteIndex+1))
            {
                const int numberOfBytesForUint16 = 2;
                return BitConverter.GetBytes(UInt16.Parse(data.Substring(startByteIndex * 2, numberOfBytesForUint16 * 2), NumberStyles.HexNumber));
            }
            throw new QuaneVelException(string.Format("The response string '{0}' is not a valid byte array representation", data));
        }

        /// <returns>True if profile number equals 3 (wired as binary data: 08 00 fd e8), otherwise false.</returns>
        private bool IsPaProfileAvailable(XmlElement communicationDataNode)
        {
            bool result = false;
            string binHexData = clsXml.GetAttributeValue(communicationDataNode, CBYTE_ARRAY_ATTRIBUTE_NAME, "");
            if (!String.IsNullOrEmpty(binHexData))
            {
                // An odd-length byteArray makes GetByteArray throw instead of returning false.
                byte[] byteArray = GetByteArray(binHexData);
                // Needs at least 61 bytes (more than 56 + 4); the first four must echo the written
                // profile bytes, and byte 60 must equal 151.
                if (byteArray.Length > 56 + CPA_BYTES_TO_WRITE.Length)
                {
                    // check only profile number field 3.02
                    result = (byteArray[0] == CPA_BYTES_TO_WRITE[0]) && (byteArray[1] == CPA_BYTES_TO_WRITE[1]) &&
                        (byteArray[2] == CPA_BYTES_TO_WRITE[2]) && (byteArray[3] == CPA_BYTES_TO_WRITE[3]) &&
                                    (byteArray[56 + CPA_BYTES_TO_WRITE.Length] == 151);
                }
            }
            return result;
        }

        /// <summary>
        /// Convert data from hex string representation into an array of bytes
        /// </summary>
        /// <param name="data">Data as a hex string representation</param>
        private byte[] GetByteArray(string data)
        {
            // Empty input passes the even-length check and returns an empty array.
            byte[] byteArray = new byte[0];
            if ((data.Length % 2) == 0)
            {
                int byteArraySize = data.Length / 2;
                byteArray = new byte[byteArraySize];
                int relativeCharIndex = 0;
                for (int i = 0; i < (data.Length / 2); i++)
                {
                    // Convert.ToByte with base 16 accepts either letter case; a non-hex pair
                    // throws FormatException.
                    byteArray[i] = Convert.ToByte(data.Substring(relativeCharIndex, 2), 16);
                    relativeCharIndex += 2;
                }
            }
            else
            {
                throw new QuaneVelException("Invalid length in byteArray string. The length must be an even number in order to interpret it as a byte array.");
            }
            return byteArray;
        }

        #region Methods for Read Response checks
        //Index of last directory entry i.e. number of directory entries is reached
        bool IsDirectoryEntriesReadResponse(int slot, int index)
        {
            // Matches only the entry index currently awaited, so an out-of-order entry response
            // falls through to the later checks.
            return (slot == CDIRECTORY_SLOT && index == m_CurrentDirectoryIndex);
        }

        //First directory entry read response
        bool IsDirectoryHeaderReadResponse(int slot, int index)
        {
            // Tested before the entries check in OnTransactionReadResponse, so index 0 on slot 1
            // always counts as the header.
            return (slot == CDIRECTORY_SLOT && index == CDIRECTORY_START_INDEX);
        }
        
        //Profile Read response slot/index is 0/255
        bool IsPaProfileAvailableReadResponse(int slot, int index)
        {
            // Uses CAPI as slot 0, the same value sent as api in the connect request.
            return (slot == CAPI && index == CINDEX_255);
        }

        //Physical Block first parameter read response
        bool IsPhysicalBlockFirstParamReadResponse(int slot, int index)
        {
            // Until the directory has been read both fields are -1, so this matches only after the
            // physical block has been located.
            return (slot == m_PhysicalBlockSlot && index == m_FirstParamIndexInPhysicalBlock);
        }
        
        //Diagnosis read response represents last read-response in this request
        bool IsDiagnosisReadResponse(int slot, int index)
        {
            return (slot == m_PhysicalBlockSlot && index == m_FirstParamIndexInPhysicalBlock + CDIAGNOSIS_RELATIVE_INDEX);
        } 
        #endregion                                


        //Check errorCode of the PA-Profile WriteRequest
        //No error occurred if errorCode consists of zeros only
        private Exception OnTransactionWriteResponse(clsXml xml, XmlElement element)
        {
            Exception exception = null;
            // A missing slot attribute defaults to CAPI, so only a missing or different index, or
            // a different slot, rejects the response.
            int slot = clsXml.GetAttributeValue(element, CSLOT_ATTRIBUTE_NAME, CAPI);
            int index = clsXml.GetAttributeValue(element, CINDEX_ATTRIBUTE_NAME, 0);
            if (slot == CAPI && index == CINDEX_255)
            {
                string errorCode = clsXml.GetAttributeValue(element, CERROR_CODE_ATTRIBUTE_NAME, "");
                // Any errorCode other than empty or all zeros stops the scan; otherwise the same
                // slot 0, index 255 is read back to check the profile.
                exception = IsErrorOccurredOnPaProfileWriteRequest(errorCode);
                if (exception == null)
                {
                    exception = TransactionRequest(CreateReadRequest(CAPI, CINDEX_255, CommunicationReference));
                }
            }
            else
            {
                exception = new QuaneVelException("OnTransactionWriteResponse Error: Slot: " + CAPI.ToString() + " or Index: " + CINDEX_255.ToString() + " not found.");
            }
            return exception;
        }

        private Exception IsErrorOccurredOnPaProfileWriteRequest(string errorCode)
        {
            Exception exception = null;
            // An absent or empty errorCode counts as success, as does "0000"; "0001" stops at the
            // first non-zero character.
            if (!String.IsNullOrEmpty(errorCode))
            {
                foreach (char c in errorCode.ToCharArray())
                {
                    if (c != '0')
                    {
                        exception = new QuaneVelException("Error occurred on PA-Profile WriteRequest.");
                        break;
                    }
                }
            }
            return exception;
        }

        /// <summary>
        /// Carries no payload; dispatch in OnTransactionReadResponse relies on the response element
        /// carrying the same slot and index.
        /// </summary>
        private string CreateReadRequest(int slot, int index, string communicationReference)
        {
            StringBuilder content = new StringBuilder();
            content.Append("<?xml version=\"1.0\"?>");
            content.Append("<FDT xmlns=\"x-schema:FDTProfibusDPV1CommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            content.Append("<ReadRequest slot=\"" + slot.ToString() + "\" index=\"" + index.ToString() + "\" communicationReference=\"" + communicationReference + "\"/>");
            content.Append("</FDT>");
            return content.ToString();
        }

        /// <summary>
        /// Decode Diagnosis state from data string
        /// </summary>
        /// <returns>
        /// Diagnosis state enumeration:
        /// OK, Failure, Functional Test, Off-specification or Maintenance
        /// </returns>
        QuaneVelEnumProjectNodeDiagnosisState GetDiagnosisState(string binHexData)
        {
            const int CBIT_ZERO = 1;        //2^0
            const int CBIT_ONE = 2;         //2^1
            const int CBIT_TWO = 4;         //2^2
            const int CBIT_THREE = 8;       //2^3
            const int CBIT_FOUR = 16;       //2^4
            const int CBIT_FIVE = 32;       //2^5
            const int CBIT_SIX = 64;        //2^6
            const int CBIT_SEVEN = 128;      //2^7

            QuaneVelEnumProjectNodeDiagnosisState result = QuaneVelEnumProjectNodeDiagnosisState.UnknownValue;
            // The whole hex text is parsed as one Int32, and the GetBytes result is reversed; on a
            // little-endian machine byte 0 then holds the first two hex digits, so "00080000"
            // gives bytes 00 08 00 00.
            byte[] byteArray = BitConverter.GetBytes(Int32.Parse(binHexData, System.Globalization.NumberStyles.HexNumber));
            Array.Reverse(byteArray);
            if (byteArray.Length >= 3)
            {
                int cmdNum1 = byteArray[0];
                int cmdNum2 = byteArray[1];
                // The fourth byte is not examined.
                int cmdNum3_4 = byteArray[2];
                /*
                0 - OK: Everything is OK.
                To determine if a diagnosis is OK we must check if all relevant bits are zero.
                bit 0 to 7 in first byte
                bit 0 to 5 and 7 in second byte
                bit 0 to 3 in third byte
                */
                if ((cmdNum1 & 0xFF) == 0 && (cmdNum2 & CBIT_ZERO) == 0 && (cmdNum2 & CBIT_ONE) == 0 &&
                    (cmdNum2 & CBIT_TWO) == 0 && (cmdNum2 & CBIT_THREE) == 0 && (cmdNum2 & CBIT_FOUR) == 0 &&
                        (cmdNum2 & CBIT_FIVE) == 0 && (cmdNum2 & CBIT_SEVEN) == 0 &&
                            (cmdNum3_4 & (CBIT_ZERO | CBIT_ONE | CBIT_TWO | CBIT_THREE)) == 0)
                {
                    // Bit 6 of the second byte is ignored here and in every branch below, so 00 40
                    // 00 still counts as OK.
                    result = QuaneVelEnumProjectNodeDiagnosisState.OK;
                }
                else
                {
                    /*
                    3 - Failure
                    */
                    if ((cmdNum1 & CBIT_ZERO) != 0 || (cmdNum1 & CBIT_ONE) != 0 || (cmdNum1 & CBIT_FOUR) != 0 ||
                            (cmdNum1 & CBIT_FIVE) != 0 || (cmdNum1 & CBIT_SIX) != 0 || (cmdNum1 & CBIT_SEVEN) != 0 ||
                                (cmdNum2 & CBIT_ZERO) != 0 || (cmdNum2 & CBIT_ONE) != 0 || (cmdNum3_4 & CBIT_ZERO) != 0)
                    {
                        // The branches are tried in order, so Failure wins when several groups are
                        // set: 04 00 01 has a functional-test bit in byte 0, but bit 0 of byte 2
                        // makes it Failure.
                        result = QuaneVelEnumProjectNodeDiagnosisState.Failure;
                    }
                    /*
                    1 - Functional Test
                    */
                    else if ((cmdNum1 & CBIT_TWO) != 0 || (cmdNum1 & CBIT_THREE) != 0 || (cmdNum2 & CBIT_TWO) != 0 ||
                            (cmdNum2 & CBIT_FIVE) != 0 || (cmdNum2 & CBIT_SEVEN) != 0 || (cmdNum3_4 & CBIT_ONE) != 0)
                    {
                        // Reached for byte 0 bits 2 or 3, byte 1 bits 2, 5 or 7, or byte 2 bit 1,
                        // when no failure bit is set.
                        result = QuaneVelEnumProjectNodeDiagnosisState.FunctionalTest;
                    }
                    /*
                    7 - Off-specification
                    */
                    else if ((cmdNum2 & CBIT_THREE) != 0 || (cmdNum2 & CBIT_FOUR) != 0 || (cmdNum3_4 & CBIT_TWO) != 0)
                    {
                        // 00 08 00 sets bit 3 of the second byte and lands here.
                        result = QuaneVelEnumProjectNodeDiagnosisState.OffSpecification;
                    }
                    /*
                    4 - Maintenance
                    */
                    else if ((cmdNum3_4 & CBIT_THREE) != 0)
                    {
                        // Only bit 3 of the third byte leads here; every non-OK bit pattern
                        // matches one of the four branches, so UnknownValue remains only when the
                        // length check fails.
                        result = QuaneVelEnumProjectNodeDiagnosisState.Maintenance;
                    }
                }
            }
            else
            {
                PWDebug.ShowData(ProjectNode, PWDebug.L1, String.Format("The received bin hex data does not contain diagnosis state data.\nReceived diagnosis data = {0}.", binHexData));
            }
            return result;
        }
        
        /// <summary>
        /// Return profile number from block object data.
        /// </summary>
        /// <returns>The profile number.</returns>
        /// <param name="blockObjectData">Block object data in hex format.</param>
        int GetProfileNumber(string blockObjectData)
        {
            // Int32.MinValue marks failure and is below the minimum profile number, so the caller
            // rejects it.
            int result = Int32.MinValue;
            try
            {
                // With an odd-length string the last Substring call throws, and the catch turns
                // that into Int32.MinValue; a non-hex pair does the same.
                byte[] byteArray = new byte[blockObjectData.Length / 2];
                for (int i = 0; i < blockObjectData.Length; i += 2)
                {
                    byteArray[i / 2] = Byte.Parse(blockObjectData.Substring(i, 2), NumberStyles.HexNumber);
                }
                if (byteArray.Length > CPROFILE_REV_NUMBER_MAIN_INDEX)
                {
                    // Byte 12 needs at least 13 bytes, that is 26 hex characters.
                    result = byteArray[CPROFILE_REV_NUMBER_MAIN_INDEX];
                }
                else
                {
                    PWDebug.ShowData(ProjectNode, PWDebug.L1, String.Format("Error occured while trying to read \"Profile Rev.\" parameter. PA Profile revision parameter is not included in \"Block object of the Physical Block\".\nReceived Block object data = {0}", blockObjectData));
                }
            }
            catch (Exception ex)
            {
                PWDebug.ShowData(ProjectNode, PWDebug.L1, "Data from BLOCK_OBJECT = " + blockObjectData + "Details:" + Environment.NewLine + ex.Message);
            }
            return result;
        }
    }
}
