/*
 * Drives a diagnosis scan over FDT communication for a device whose first parent is a channel of a
 * communication node. DoStartDiagnosisUpdate reads the device's FDT parameters, takes the tag and
 * slave address from them, and sends a protocol-specific connect request through that channel,
 * passing this object as the IFdtCommunicationEvents sink. The event methods accept a response
 * only when its invoke id matches m_InvokeId and then hand it to the derived class. m_InvokeId is
 * the single outstanding request id, guarded by m_LockObj. TransactionRequest and
 * DisconnectRequest let derived classes send follow-up requests on the same channel. Any failure
 * ends the scan through FinishDiagnosisUpdate with an exception.
 */
using System;
using System.Xml;
using Jigfdt.Fdt100;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;
using PWDO_FDT.DiagnosisScan.Util;

namespace PWDO_FDT.DiagnosisScan
{
	#region Class DiagnosisScanComponentProtocolBase
	public abstract class DiagnosisScanComponentProtocolBase : DiagnosisScanComponentBase, IFdtCommunicationEvents
	{
		//---- Member variables ------------------------
		private object m_LockObj = new object();

        private IQuaneVelProjectNode m_ParentCommNode = null;
        private string m_ParentChannelName = "";
        /// <summary>
        /// An empty string means no request is awaiting a response. Each request stores a new id
        /// here, and each matching response, abort or failure clears it again.
        /// </summary>
        private string m_InvokeId = "";
		/// <summary>
		/// Filled from the connect response and passed to the derived builders for the abort and
		/// disconnect requests.
		/// </summary>
		protected string m_CommunicationReference = null;

		//---- Public constructor ----------------------
		public DiagnosisScanComponentProtocolBase(IQuaneVelProjectNode node): base(node)
		{
            // Only a device whose first parent is an FDT channel node gets a parent communication
            // node. Otherwise m_ParentCommNode stays null, and starting a scan then ends
            // right away with an exception.
            if (this.ProjectNode.Parents.Count > 0)
            {
                // Example: for device → channel "A" → comm node, the name "A" is kept and
                // m_ParentCommNode ends up as the comm node. The channel itself is not stored.
                m_ParentCommNode = this.ProjectNode.Parents[0];
                if (m_ParentCommNode.NodeTyp == QuaneVelEnumProjectNodeTyp.FdtChannel)
                {
                    m_ParentChannelName = m_ParentCommNode.Caption;
                    m_ParentCommNode = m_ParentCommNode.Parents[0];
                }
                else
                {
                    m_ParentCommNode = null;
                }
            }
		}
		//----------------------------------------------
		//---- Destructor ------------------------------
		protected override bool Dispose(bool disposing)
		{
			m_ParentCommNode = null;
			return base.Dispose(disposing);
		}
		//----------------------------------------------
		//---- Member functions ------------------------
        private IFdtCommunication GetParentChannel()
        {
            // Returns the matching channel with the parent node's object pointer still held, so
            // the caller must call BeginReleaseObjectPointer afterwards. If a pointer was obtained
            // but no channel matched, the pointer is released here and null is returned.
            IFdtCommunication parentComm = null;

            if (m_ParentCommNode != null)
            {
                Object parentObject = null;
                IAsyncResult result = m_ParentCommNode.BeginGetObjectPointer(clsGuid.GetGuid(), null, null);
                if (result != null)
                {
                    parentObject = m_ParentCommNode.EndGetObjectPointer(result);
                }
                if (parentObject != null)
                {
                    IDtmChannel parentDtmChannel = parentObject as IDtmChannel;
                    if (parentDtmChannel != null)
                    {
                        IFdtChannelCollection parentChannels = parentDtmChannel.GetChannels();
                        if (parentChannels != null && parentChannels.Count > 0)
                        {
                            foreach (IFdtChannel channel in parentChannels)
                            {
                                // Channels are matched by name against the caption recorded in the
                                // constructor, and the first match wins.
                                if (m_ParentChannelName == GetIFdtChannelName(channel))
                                {
                                    parentComm = channel as IFdtCommunication;
                                    break;
                                }                                
                            }
                        }

                    }
                    if (parentComm == null)
                    {
                        m_ParentCommNode.BeginReleaseObjectPointer(clsGuid.GetGuid(), null, null);
                    }
                }
            }

            return parentComm;
        }

        private string GetIFdtChannelName(IFdtChannel iFdtChannel)
        {
            // The name is what remains in channelPath after clsStringUtil.NextString has taken its
            // next "/"-delimited part into strPart, which is then discarded. A null or empty path
            // gives an empty name.
            string channelName = "";
            string channelPath = iFdtChannel.GetChannelPath();
            if (!String.IsNullOrEmpty(channelPath))
            {
                string strPart = "";
                clsStringUtil.NextString(ref channelPath, "/", ref strPart);
                channelName = channelPath;
            }
            return channelName; 
        }

        private void GetAddressData(string parametersXml, out string fdttag, out int slaveaddress)
        {  
            clsXml xml = new clsXml();
            XmlElement element = null;

            // Both outputs start at defaults, an empty tag and address 0, and any element that is
            // missing leaves its default in place. An address found under SlaveAddress takes
            // precedence, and MasterSlaveBus/busAddress is read only when SlaveAddress is absent.
            // For example, with both elements present, slaveAddress 5 is used and busAddress is
            // ignored.
            fdttag = "";
            slaveaddress = 0;
            xml.XmlStream = parametersXml;
            element = xml.SelectSingleNode("x:FDT/x:DtmDevice") as XmlElement;
            if (element != null)
            {
                fdttag = clsXml.GetAttributeValue(element, "fdt:tag", "");
            }

            element = xml.SelectSingleNode("x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress") as XmlElement;
            if (element != null)
            {
                slaveaddress = clsXml.GetAttributeValue(element, "slaveAddress", 0);
                return;
            }

            element = xml.SelectSingleNode("x:FDT/x:DtmDevice/x:BusInformation/x:MasterSlaveBus") as XmlElement;
            if (element != null)
            {
                slaveaddress = clsXml.GetAttributeValue(element, "busAddress", 0);
                return;
            }

        }
        
        /// <summary>
        /// Returns the failure instead of throwing it, and null when the request was handed off. If
        /// no parent channel is found, nothing is sent and null is returned as well. On failure the
        /// invoke id is cleared, so no response will be accepted for this request.
        /// </summary>
        protected Exception TransactionRequest(string request)
		{
			Exception exp = null;
			IFdtCommunication parentComm = null;

			parentComm = GetParentChannel();

			if (parentComm != null)
			{

				lock (m_LockObj)
				{
					m_InvokeId = clsGuid.RemoveBraces(clsGuid.GetGuid()).ToUpper();
				}

				try
				{
                    if (clsFdtCall.TransactionRequest(m_ParentCommNode, parentComm, m_InvokeId, request) == false)
					{
						exp = new QuaneVelException("IFdtCommunication.TransactionRequest failed.");
					}
				}
				catch (Exception ex)
				{
					exp = ex;
				}

				if (exp != null)
				{
					// Failue -> show debug message
					PWDebug.ShowData(ProjectNode, QuaneVelEnumDebugTyp.ERROR, "TransactionRequest could not be started.\n\nError: " + exp.Message + "\n\n" + request);
					// Reset m_InvokeId
					lock (m_LockObj)
					{
						m_InvokeId = "";
					}
				}

				// Releases the object pointer that GetParentChannel left held; this runs whether
				// or not the request succeeded.
				m_ParentCommNode.BeginReleaseObjectPointer(clsGuid.GetGuid(), null, null);
			}

			return exp;
		}

		protected bool DisconnectRequest()
		{
			// Returns false when there is no parent channel or the call reports failure. An
			// exception thrown by the builder or the call is logged, the pointer is released and
			// the invoke id cleared, and only then is the exception rethrown.
			bool result = false;
			Exception tempExp = null;
			IFdtCommunication parentComm = null;

			parentComm = GetParentChannel();

			if (parentComm != null)
			{
				string disconnectRequest = "";

				lock (m_LockObj)
				{
					m_InvokeId = clsGuid.RemoveBraces(clsGuid.GetGuid()).ToUpper();
				}

				try
				{
					disconnectRequest = CreateProtocolSpecificDisconnectRequest(m_CommunicationReference);
                    result = clsFdtCall.DisconnectRequest(m_ParentCommNode, parentComm, m_InvokeId, disconnectRequest);
				}
				catch (Exception ex)
				{
					tempExp = ex;
					result = false;
				}

				if (result == false)
				{
					// Failure -> show debug message
					string errorMessage = "";
					// The message shown prefers the caught exception, then clsFdtCall.LastError,
					// then a fixed text.
					if (tempExp != null)
					{
						errorMessage = tempExp.Message;
					}
                    else if (clsFdtCall.LastError != "")
                    {
                        errorMessage = clsFdtCall.LastError;
                    }
					else
					{
						errorMessage = "DisconnectRequest returned false";
					}
					PWDebug.ShowData(ProjectNode, QuaneVelEnumDebugTyp.ERROR, "DisconnectRequest could not be started.\n\nError: " + errorMessage + "\n\n" + disconnectRequest);
					// Reset m_InvokeId
					lock (m_LockObj)
					{
						m_InvokeId = "";
					}
				}

				m_ParentCommNode.BeginReleaseObjectPointer(clsGuid.GetGuid(), null, null);
			}

			if (tempExp != null)
			{
				throw tempExp;
			}

			return result;
		}

		protected string CommunicationReference
		{
			get
			{
				return m_CommunicationReference;
			}
		}

		#region Implementation of DiagnosisScanComponentBase

		/// <summary>
		/// Each step checks its own prerequisite: a parent node, the device's object pointer,
		/// IDtmParameter support, non-empty parameters and a matching parent channel. The first
		/// missing one becomes exp. On success the pending result stays open and is completed later
		/// from a response callback.
		/// </summary>
		protected override void DoStartDiagnosisUpdate()
		{
			try
			{
				PWDebug.TraceIn();

				Exception exp = null;

				// With no parent communication node, the scan ends right away with an
				// exception.
				if (m_ParentCommNode != null)
				{
					try
					{
						Object dtmObject = null;
						IAsyncResult result = ProjectNode.BeginGetObjectPointer(clsGuid.GetGuid(), null, null);
						if (result != null)
						{
							dtmObject = ProjectNode.EndGetObjectPointer(result);
						}
						if (dtmObject != null)
						{
							try
							{
								IDtmParameter parameterDtmObject = dtmObject as IDtmParameter;
								if (parameterDtmObject != null)
								{
									string parametersXml = "";

                                    parametersXml = clsFdtCall.GetParameters(ProjectNode, parameterDtmObject, "FDT");
									if (parametersXml != "")
									{
										IFdtCommunication parentComm = GetParentChannel();

										if (parentComm != null)
										{

											int slaveaddress = 0;
											string fdttag = "";
											GetAddressData(parametersXml, out fdttag, out slaveaddress);

											// The id is stored before ConnectRequest is called,
											// because OnConnectResponse accepts a response only
											// when its id equals m_InvokeId.
											lock (m_LockObj)
											{
												m_InvokeId = clsGuid.RemoveBraces(clsGuid.GetGuid()).ToUpper();
											}
											try
											{
                                                // Passing this registers the instance as the
                                                // receiver of the IFdtCommunicationEvents callbacks
                                                // for the connection.
                                                if (clsFdtCall.ConnectRequest(m_ParentCommNode, parentComm, this, m_InvokeId, ProtocolId, CreateProtocolSpecificConnectRequest(fdttag, slaveaddress)) == false)
												{
													exp = new QuaneVelException("IFdtCommunication->ConnectRequest failed.");
												}
											}
											catch (Exception ex)
											{
												exp = ex;
											}

											if (exp != null)
											{
												// Reset m_InvokeId
												lock (m_LockObj)
												{
													m_InvokeId = "";
												}
											}

											// Releases the parent channel pointer taken above,
											// whether or not the connect succeeded.
											m_ParentCommNode.BeginReleaseObjectPointer(clsGuid.GetGuid(), null, null);

										}
										else
										{
											exp = new QuaneVelException("GetParentChannel failed.");
										}
									}
									else
									{
										exp = new QuaneVelException("IDtmParameter->GetParameters failed.");
									}
								}
								else
								{
									exp = new QuaneVelException("DTM does not support IDtmParameter.");
								}

							}
							catch (Exception ex)
							{
								exp = ex;
							}

							// Releases the device's object pointer on both the success and the
							// failure path inside this block.
							ProjectNode.BeginReleaseObjectPointer(clsGuid.GetGuid(), null, null);

						}
						else
						{
							exp = new QuaneVelException("IQuaneVelProjectNode->BeginGetObjectPointer failed.");
						}

					}
					catch (Exception ex)
					{
						exp = ex;
					}
				}
				else
				{
					exp = new QuaneVelException("No parent FDT channel node found.");
				}

				if (exp != null)
				{
					// Fehler -> Diagnose beenden
					FinishDiagnosisUpdate(null, exp);
				}

				// Kein FinishDiagnosisUpdate hier drin! -> Wird erst in der CallBack Methode aufgerufen.

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{  // !!! Last Exception Catch-All Block at lowest level. Do only InDevelopment Debugging
				PWDebug.ShowException(ex);
			}
		}

		protected override void DoCancelDiagnosisUpdate()
		{
			try
			{
				PWDebug.TraceIn();

				if (m_ParentCommNode != null)
				{
					// The id is taken and cleared in one locked step, so a response arriving
					// afterwards no longer matches and is ignored.
					string invokeId = "";

					// Get invoke id
					lock (m_LockObj)
					{
						invokeId = m_InvokeId;
						m_InvokeId = ""; // Reset invoke id
					}

					// An abort is sent only if a request is still awaiting its response; otherwise
					// there is nothing to abort.
					if (invokeId != "")
					{
						IFdtCommunication parentComm = GetParentChannel();
						if (parentComm != null)
						{
                            clsFdtCall.Abort(m_ParentCommNode, parentComm, CreateProtocolSpecificAbort(m_CommunicationReference));
							m_ParentCommNode.BeginReleaseObjectPointer(clsGuid.GetGuid(), null, null);
						}
					}
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{	// !!! Last Exception Catch-All Block at lowest level. Do only InDevelopment Debugging
				PWDebug.ShowException(ex);
			}
		}

		#endregion

		#region Methods to be overridden in derived class

		protected abstract string ProtocolId { get; }
		protected abstract string CreateProtocolSpecificAbort(string communicationReference);
		protected abstract string CreateProtocolSpecificConnectRequest(string fdtTag, int slaveAddress);
		protected abstract string CreateProtocolSpecificDisconnectRequest(string communicationReference);
		protected abstract Exception OnConnectResponse(string response, string communicationReference);
		protected abstract Exception OnTransactionResponse(string response);

        /// <summary>
        /// Reads the communicationReference attribute of FDT/ConnectResponse. Derived classes may
        /// override this when their response is laid out differently.
        /// </summary>
        protected virtual string GetCommunicationReference(string connectResponseXml)
        {
            XmlElement connectResponseElem = null;
            clsXml xml = new clsXml();
            xml.XmlStream = connectResponseXml;
            connectResponseElem = xml.SelectSingleNode("x:FDT/x:ConnectResponse") as XmlElement;

            return clsXml.GetAttributeValue(connectResponseElem, "communicationReference", "");
        }
		#endregion

		#region Implementation of IFdtCommunicationEvents
		void IFdtCommunicationEvents.OnConnectResponse(string invokeId, string response)
		{
			try
			{
				PWDebug.TraceIn();
				bool requestIsValid = false;

				PWDebug.ShowData(QuaneVelEnumDebugTyp.DIAGNOSIS, "INVOKEID=" + invokeId);
				PWDebug.ShowData(QuaneVelEnumDebugTyp.DIAGNOSIS, "RESPONSE=" + response);

				// Clearing the id on a match means a second response with the same id is rejected
				// as a mismatch.
				lock (m_LockObj)
				{
					if (m_InvokeId == invokeId)
					{
						requestIsValid = true;
						m_InvokeId = "";
					}
				}

				if (requestIsValid == false)
				{
					PWDebug.ShowData(QuaneVelEnumDebugTyp.ERROR, "Error in IFdtCommunicationEvents.OnConnectResponse of DTM '" + ProjectNode.Caption + "'. Response invoke id does not equal to current request id(" + m_InvokeId + ")!");
				}
				else if (Cancel == true)
				{
					PWDebug.ShowData(QuaneVelEnumDebugTyp.ERROR, "Error in IFdtCommunicationEvents.OnConnectResponse of DTM '" + ProjectNode.Caption + "'. Action already cancelled)!");
				}
				else
				{
					Exception exp = null;
					try
					{
						if (String.IsNullOrEmpty(response) == false)
						{
							// If the response has no communication reference, nothing is forwarded
							// and exp stays null, so the scan is neither passed on nor finished
							// here.
							m_CommunicationReference = GetCommunicationReference(response);

							// Check whether the response contains a communication reference
							if (String.IsNullOrEmpty(m_CommunicationReference) == false)
							{
								// Forward to derived class
								exp = OnConnectResponse(response, m_CommunicationReference);
							}
						}
						else
						{
							exp = new QuaneVelException("IFdtCommunicationEvents->OnConnectResponse empty response.");
						}
					}
					catch (Exception ex)
					{
						exp = ex;
					}

					if (exp != null)
					{
						// Failue -> Diagnosis scan failed
						FinishDiagnosisUpdate(null, exp);
					}
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{  // !!! Last Exception Catch-All Block at lowest level. Do only InDevelopment Debugging
				PWDebug.ShowException(ex);
			}
		}
		void IFdtCommunicationEvents.OnTransactionResponse(string invokeId, string response)
		{
			try
			{
				PWDebug.TraceIn();
				bool requestIsValid = false;

				PWDebug.ShowData(QuaneVelEnumDebugTyp.DIAGNOSIS, "INVOKEID=" + invokeId);
				PWDebug.ShowData(QuaneVelEnumDebugTyp.DIAGNOSIS, "RESPONSE=" + response);

				// Uses the same match-and-clear step as OnConnectResponse, so each transaction
				// accepts exactly one response for its invoke id.
				lock (m_LockObj)
				{
					if (m_InvokeId == invokeId)
					{
						requestIsValid = true;
						m_InvokeId = "";
					}
				}

				if (requestIsValid == false)
				{
					PWDebug.ShowData(QuaneVelEnumDebugTyp.ERROR, "Error in IFdtCommunicationEvents.OnTransactionResponse of DTM '" + ProjectNode.Caption + "'. Response invoke id does not equal to current request id(" + m_InvokeId + ")!");
				}
				else if (Cancel == true)
				{
					PWDebug.ShowData(QuaneVelEnumDebugTyp.ERROR, "Error in IFdtCommunicationEvents.OnTransactionResponse of DTM '" + ProjectNode.Caption + "'. Action already cancelled)!");
				}
				else
				{
					Exception exp = null;
					try
					{
						if (String.IsNullOrEmpty(response) == false)
						{
							// Forward to derived class
							exp = OnTransactionResponse(response);
						}
						else
						{
							exp = new QuaneVelException("IFdtCommunicationEvents->OnTransactionResponse empty response.");
						}
					}
					catch (Exception ex)
					{
						exp = ex;
					}

					if (exp != null)
					{
						// Failue -> Diagnosis scan failed
						FinishDiagnosisUpdate(null, exp);
					}
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{  // !!! Last Exception Catch-All Block at lowest level. Do only InDevelopment Debugging
				PWDebug.ShowException(ex);
			}
		}

		void IFdtCommunicationEvents.OnAbort(string communicationReference)
		{
			try
			{
				PWDebug.TraceIn();
				// The id is cleared first so that no late response is accepted. The cancel
				// overload used here sends no abort back to the channel.
				lock (m_LockObj)
				{
					m_InvokeId = "";
				}
				CancelDiagnosisUpdate(new QuaneVelExceptionActionCancelled("Abort from communication received."));
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{  // !!! Last Exception Catch-All Block at lowest level. Do only InDevelopment Debugging
				PWDebug.ShowException(ex);
			}
		}
		void IFdtCommunicationEvents.OnDisconnectResponse(string invokeId, string response)
		{
			try
			{
				PWDebug.TraceIn();
				PWDebug.ShowData(QuaneVelEnumDebugTyp.DIAGNOSIS, "INVOKEID=" + invokeId);
				PWDebug.ShowData(QuaneVelEnumDebugTyp.DIAGNOSIS, "RESPONSE=" + response);

				// Only clears a matching invoke id; the scan's result is not completed or changed
				// here.
				lock (m_LockObj)
				{
					if (m_InvokeId == invokeId)
					{
						m_InvokeId = "";
					}
				}

				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{  // !!! Last Exception Catch-All Block at lowest level. Do only InDevelopment Debugging
				PWDebug.ShowException(ex);
			}
		}

		#endregion
	}
	#endregion
}
