/*
 * Runs the diagnosis scan for HART devices by sending FDT HART communication XML through a
 * protocol base class. The base class is given a connect request for a tag and short address, and
 * builders for disconnect and abort requests. When the connect response arrives, a data-exchange
 * request for command 0 is sent on the same communication reference. The transaction response
 * gives a deviceStatus value, which is mapped bit by bit to a diagnosis state; the code then asks
 * to disconnect and finishes the update.
 */
using System;
using System.Text;
using System.Xml;

using IxmeLix5;
using PWID.Interfaces;
using PWID.Classes;
using PWID.Exceptions;
using PWID.Enumerations;
using PWID.DescriptorInterfaces;

namespace PWDO_FDT.DiagnosisScan
{
	public class DiagnosisScanComponentHart : PWDO_FDT.DiagnosisScan.DiagnosisScanComponentProtocolBase
	{
		/// <summary>
		/// Bit masks tested against the deviceStatus value of the data-exchange response.
		/// </summary>
		private enum HartStatusBits
		{
            OutOfSpecification = 0x01,
            CheckFunction = 0x10,
			Failure = 0x80
		}
		/// <summary>
		/// Protocol identifier handed to the base class for this component.
		/// </summary>
		protected override string ProtocolId => "036D1498-387B-11D4-86E1-00E0987270B9";
        /// <summary>
        /// HART command number written into the DataExchangeRequest; the value 0 appears as
        /// commandNumber="0".
        /// </summary>
        private const uint CHART_DIAGNOSIS_SCAN_COMMAND_NUMBER = 0;

		public DiagnosisScanComponentHart(IQuaneVelProjectNode node) : base(node)
		{
		}

		/// <summary>
		/// The Abort element gets a communicationReference attribute only when a reference is
		/// given; otherwise it is written as an empty self-closing element.
		/// </summary>
		protected override string CreateProtocolSpecificAbort (string communicationReference)
		{
			StringBuilder createConnectRequest = new StringBuilder();
			createConnectRequest.Append("<?xml version=\"1.0\"?>");
			createConnectRequest.Append("<FDT ");
			createConnectRequest.Append("xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" ");
			createConnectRequest.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"");
			createConnectRequest.Append(">");
			createConnectRequest.Append("<Abort");
            if (!string.IsNullOrEmpty(communicationReference))
                createConnectRequest.Append(" communicationReference=\"" + communicationReference + "\"/>");
            else
                createConnectRequest.Append("/>");
            createConnectRequest.Append("</FDT>");

			return createConnectRequest.ToString();
		}

		/// <summary>
		/// The short address is written as a decimal number, for example 0 becomes
		/// shortAddress="0".
		/// </summary>
		protected override string CreateProtocolSpecificConnectRequest (string fdtTag, int slaveAddress)
		{
			StringBuilder createConnectRequest = new StringBuilder();
			createConnectRequest.Append("<?xml version=\"1.0\"?>");
			createConnectRequest.Append("<FDT ");
			createConnectRequest.Append("xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" ");
			createConnectRequest.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"");
			createConnectRequest.Append(">");
			createConnectRequest.Append("<ConnectRequest fdt:tag=\"" + fdtTag + "\">");
			createConnectRequest.Append("<ShortAddress shortAddress=\"" + slaveAddress.ToString() + "\"/>");
			createConnectRequest.Append("</ConnectRequest>");
            createConnectRequest.Append("</FDT>");

			return createConnectRequest.ToString();
		}
		private string  CreateDiagnosisTransactionRequest (string communicationReference)
		{
            StringBuilder createDiagnosisTransactionRequest = new StringBuilder();
			createDiagnosisTransactionRequest.Append("<?xml version=\"1.0\"?>");
			createDiagnosisTransactionRequest.Append("<FDT ");
			createDiagnosisTransactionRequest.Append("xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" ");
			createDiagnosisTransactionRequest.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"");
			createDiagnosisTransactionRequest.Append(">");
			createDiagnosisTransactionRequest.Append("<DataExchangeRequest " +
                    "commandNumber=\"" + CHART_DIAGNOSIS_SCAN_COMMAND_NUMBER.ToString() + "\" " +
                    "communicationReference=\"" + communicationReference + "\"/>");
            createDiagnosisTransactionRequest.Append("</FDT>");

			return createDiagnosisTransactionRequest.ToString();
		}
        protected override string CreateProtocolSpecificDisconnectRequest(string communicationReference)
		{
            StringBuilder createDisconnectRequest = new StringBuilder();
			createDisconnectRequest.Append("<?xml version=\"1.0\"?>");
			createDisconnectRequest.Append("<FDT ");
			createDisconnectRequest.Append("xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" ");
			createDisconnectRequest.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"");
			createDisconnectRequest.Append(">");
			createDisconnectRequest.Append("<DisconnectRequest communicationReference=\"" + communicationReference + "\"/>");
            createDisconnectRequest.Append("</FDT>");

			return createDisconnectRequest.ToString();
		}
		
        /// <summary>
        /// The response text is not parsed. The exception, if any, from sending the command-0
        /// transaction becomes the result of handling the connect.
        /// </summary>
        protected override Exception OnConnectResponse(string response, string communicationReference)
		{
            return TransactionRequest(CreateDiagnosisTransactionRequest(communicationReference));
		}

		/// <summary>
		/// Always returns null, because results and errors reach FinishDiagnosisUpdate instead. A
		/// missing Status element is reported as an error, but the disconnect request is still
		/// sent. An exception thrown before DisconnectRequest skips the disconnect and is passed on
		/// as the error.
		/// </summary>
		protected override Exception OnTransactionResponse(string response)
		{
            Exception error = null;
            QuaneVelDiagnosisDataItem dataItem = null;

            try
            {
                clsXml quanevelResponse = new clsXml();
                quanevelResponse.XmlStream = response;

                XmlElement statusElement = quanevelResponse.SelectSingleNode("x:FDT/x:DataExchangeResponse/x:Status") as XmlElement;
                if (statusElement != null)
                {
                    // The state is computed from deviceStatus, and the time stamp is the local
                    // time at which the response was handled.
                    dataItem = new QuaneVelDiagnosisDataItem(ProjectNode, GetDiagnosisState(clsXml.GetAttributeValue(statusElement, "deviceStatus", 0)), DateTime.Now);
                }
                else
                {
                    error = new QuaneVelException("IFdtCommunicationEvents.OnTransactionResponse XML-Error: Element x:FDT/x:DataExchangeResponse/x:Status not found.");
                }
                DisconnectRequest();
            }
            catch (Exception ex)
            {
                error = ex;
            }

            FinishDiagnosisUpdate(dataItem, error);

            return null;
		}

        /// <summary>
        /// When several bits are set, priority is failure, then out of spec, then check function.
        /// For example 0x81 maps to NOK, and 0x11 maps to PARAM. Bits other than these
        /// three are ignored, so 0x02 maps to OK.
        /// </summary>
        private QuaneVelEnumProjectNodeDiagnosisState GetDiagnosisState(int statusValue)
        {
            QuaneVelEnumProjectNodeDiagnosisState diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.Unknown;

            // No bit set: Device state > OK <
            if (((statusValue & (int)HartStatusBits.OutOfSpecification) == 0) &&
                ((statusValue & (int)HartStatusBits.CheckFunction) == 0) &&
                ((statusValue & (int)HartStatusBits.Failure) == 0))
            {
                return QuaneVelEnumProjectNodeDiagnosisState.OK;
            }
            // Failure
            if ((statusValue & (int)HartStatusBits.Failure) != 0)
            {
                return QuaneVelEnumProjectNodeDiagnosisState.NOK;
            }
            // Out of specification
            else if ((statusValue & (int)HartStatusBits.OutOfSpecification) != 0)
            {
                return QuaneVelEnumProjectNodeDiagnosisState.PARAM;
            }
            // Check function
            else if ((statusValue & (int)HartStatusBits.CheckFunction) != 0)
            {
                return QuaneVelEnumProjectNodeDiagnosisState.FUNC;
            }

            return diagnosisState;
        }
	}


}
