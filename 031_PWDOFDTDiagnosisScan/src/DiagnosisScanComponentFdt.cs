/*
 * Runs a three-step diagnosis read against an FDT device and reports the result to the base class
 * through FinishDiagnosisUpdate. DoStartDiagnosisUpdate sends an item-list request;
 * OnItemListResponse picks the item whose semanticId is "DeviceState" and whose applicationDomain
 * is "QuaneVel" and sends a read request for it; OnReadResponse maps the returned number to a
 * QuaneVelEnumProjectNodeDiagnosisState and stamps it with the response time. The steps are tied
 * together only by m_InvokeId, which each request sets and each matching response clears under
 * m_LockObj, so responses with a stale or foreign id are ignored. Cancelling clears that id as
 * well, so any later response is dropped.
 */
using System;
using System.Text;

using Microsoft.Win32;

using System.Xml;

using Jigfdt.Fdt100;
using PWID.Interfaces;
using PWID.Enumerations;
using PWID.Exceptions;

using IxmeLix5;
using PWDO_FDT.DiagnosisScan.Util;
using PWID.Classes;


namespace PWDO_FDT.DiagnosisScan
{
	/// <summary>
	/// Class PWDO_FDT.DiagnosisScanComponent
	/// Implementation of a scan object for FDT.For a device the item information list is queried. After a successful
	/// query the read request command is called. The diagnosis state is transmitted according to the FDT read
	/// request response. The state information is mapped from FDT device states into QuaneVel device state enumeration items.
	/// </summary>
	public class DiagnosisScanComponentFdt : DiagnosisScanComponentBase, IDtmSingleDeviceDataAccessEvents
	{
		/// <summary>
		/// Holds the result of registering this object as callback observer in the constructor;
		/// Dispose resets it to false.
		/// </summary>
		private bool				m_Initialized;
		/// <summary>
		/// Guards m_InvokeId in both response handlers and in the start and cancel paths, so a
		/// check and its reset happen as one step.
		/// </summary>
		private object				m_LockObj = new object();
		/// <summary>
		/// A response is accepted only when its id equals this value, and accepting it clears the
		/// value, so a second response with the same id is rejected.
		/// </summary>
		private string				m_InvokeId = "";		// current invoke id of the read request ("" if no request)
		/*//////////////////////////////////////////////////////////////////////
		'// CREATE
		'//////////////////////////////////////////////////////////////////////*/
		public DiagnosisScanComponentFdt ( PWID.Interfaces.IQuaneVelProjectNode node ) : base ( node )
		{
			try
			{
				PWDebug.TraceIn();
				// Subscribe to the device callback interface.
				IAsyncResult ar = ProjectNode.BeginAddObjectCallbackObserver ( clsGuid.GetGuid(false), this, null, null );
				// When the Begin call yields null, no End call is made and m_Initialized keeps its
				// default of false.
				if ( ar != null )
				{
					try
					{
						// A registration that throws is treated as not initialized, so the
						// constructor itself does not fail because of it.
						m_Initialized = ProjectNode.EndAddObjectCallbackObserver ( ar );
					}
					catch ( Exception ex )
					{
						m_Initialized = false;
						PWDebug.ShowData ( this, PWDebug.L1, "Init Exception: " + ex.Message );
					}
				}
				PWDebug.TraceOut();
			}
			catch ( Exception ex )
			{
				PWDebug.ShowException ( ex );
			}
		}

		/// <summary>
		/// Asks the node to remove this observer only on explicit disposal and without waiting for
		/// the result; the base result is returned, or false if anything throws.
		/// </summary>
		protected override bool Dispose(bool disposing)
		{
			bool bRet = false;
			try
			{
				PWDebug.TraceIn();
				if ( disposing )
				{
					// unsubscribe
					if ( ProjectNode != null )
					{
						// Should return null or something. Dont care about the return value at this point.
						ProjectNode.BeginRemoveObjectCallbackObserver( clsGuid.GetGuid(false), this, null, null );
					}
				}
				m_Initialized = false;
				bRet = base.Dispose ( disposing );
				PWDebug.TraceOut();
			}
			catch ( Exception ex )
			{
				PWDebug.ShowException ( ex );
			}
			return bRet;
		}


		/*//////////////////////////////////////////////////////////////////////
		'// IDtmSingleDeviceDataAccessEvents
		'//////////////////////////////////////////////////////////////////////*/
		void IDtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged( string systemTag)
		{
			// not supported by QuaneVel
		}

		/// <summary>
		/// Second step of an update: runs when the DTM answers the item-list request that
		/// DoStartDiagnosisUpdate sent, and on success issues the read request whose answer arrives
		/// in OnReadResponse.
		/// </summary>
		void IDtmSingleDeviceDataAccessEvents.OnItemListResponse( string invokeId , string response )
		{
			try
			{
				PWDebug.TraceIn();
				bool bFailed = false;

				PWDebug.ShowData(PWDebug.L0,"INVOKEID=" + invokeId );
				PWDebug.ShowData(PWDebug.L0,"RESPONSE=" + response );
				lock( m_LockObj )
				{
					// Only the id of the pending request passes; after a cancel the stored id is
					// "", so any late response lands in the failed branch and is just logged.
					if ( m_InvokeId == invokeId )
					{
						//id matches
						bFailed = false;
						m_InvokeId = "";
					}
					else
					{
						//id does not match
						bFailed = true;
					}
				} // lock

				if ( bFailed )
				{
					PWDebug.ShowData(PWDebug.L1,string.Format("Error in IDtmSingleDeviceDataAccessEvents.OnItemListResponse of DTM '{0}'. Response invoke id does not equal to current request id({1})!",  ProjectNode.Caption,m_InvokeId));
				}
				else
				{
					// A cancelled update is neither continued nor finished here.
					if ( Cancel )
					{
						//already cancelled
						PWDebug.ShowData(PWDebug.L1, string.Format ("Error in IDtmSingleDeviceDataAccessEvents.OnItemListResponse of DTM '{0}'. Action already cancelled)!", ProjectNode.Caption ));
					}
					else
					{

						Exception updateException = null;
						clsXml xmlDoc = new clsXml();
						object fdtObjektPointer = null;
						try
						{
							bool bNodeFound = false, bApplicationDomainIsQuanevel = false;
							XmlNode diagnosisDtmItemInfoNode = null;

							xmlDoc.XmlStream = response;

							// The flags start false and are set only by the search, so both stay
							// false when the list node is missing.
							diagnosisDtmItemInfoNode = this.GetDiagnosisDtmItemInfoNode(xmlDoc, ref bNodeFound, ref bApplicationDomainIsQuanevel);

							// A read is requested only for an item whose semanticId is
							// "DeviceState" and whose applicationDomain is "QuaneVel"; any other
							// list ends the update with an error.
							if (bNodeFound && bApplicationDomainIsQuanevel && diagnosisDtmItemInfoNode != null)
							{
								// The selection list names just the one item found, by its fdt:id.
								string readRequestXmlString = CreateReadRequestXml(diagnosisDtmItemInfoNode);
								if (readRequestXmlString != null)
								{
// as long as FDT does not return the invoke id of the read request command we do not need to serialize commands and can manage request ids

									lock (m_LockObj)
									{
										// A fresh id replaces the cleared item-list id, so only
										// the answer to this read request is accepted by
										// OnReadResponse.
										m_InvokeId = clsGuid.RemoveBraces(clsGuid.GetGuid(false)).ToUpper();
									} // lock

									try
									{
										IAsyncResult ar = ProjectNode.BeginGetObjectPointer(clsGuid.GetGuid(false),null, null);
										if (ar != null)
										{
											fdtObjektPointer = ProjectNode.EndGetObjectPointer(ar);
										}
										if (fdtObjektPointer != null)
										{
											try
											{
												IDtmSingleDeviceDataAccess fdtObjekt = fdtObjektPointer as IDtmSingleDeviceDataAccess;
												if ( fdtObjekt != null )
												{
													// Call ReadRequest to get current diagnosis state of the device.
													if ( !clsFdtCall.ReadRequest ( ProjectNode, fdtObjekt,m_InvokeId,readRequestXmlString ))
													{
														lock (m_LockObj)
														{
															// The id is cleared on every failure path so that no
															// response can later be matched to a request that
															// was never sent.
															m_InvokeId = "";
														} // lock
														PWDebug.ShowData(PWDebug.L1, string.Format("IDtmSingleDeviceDataAccess->ReadRequest failed for DTM '{0}'!", ProjectNode.Caption));
														updateException = new QuaneVelException("IDtmSingleDeviceDataAccess->ReadRequest failed");
													}
												}
												else
												{
													lock (m_LockObj)
													{
														m_InvokeId = "";
													} // lock
													updateException = new QuaneVelException("Cast of DTM to IDtmSingleDeviceDataAccess failed.");
												}
											}
											catch (Exception ex)
											{
												updateException = ex;
											}
										}
										else
										{
											lock (m_LockObj)
											{
												m_InvokeId = "";
											} // lock
											updateException = new QuaneVelException("IQuaneVelProjectNode->BeginGetObjectPointer failed.");
										}
									}
									catch (Exception ex)
									{
										updateException = ex;
									}
								}
							}
							else
							{
								PWDebug.ShowData(PWDebug.L1, string.Format("Error in IDtmSingleDeviceDataAccessEvents.OnItemListResponse. Could not create ItemSelectionListXml for DTM '{0}'!", ProjectNode.Caption ));
								updateException = new QuaneVelException("Error in IDtmSingleDeviceDataAccessEvents.OnItemListResponse. Could not create ItemSelectionListXml");
							}
						}
						catch (Exception ex)
						{
							updateException = ex;
						}

						// The object pointer is released whenever it was obtained, whether the
						// read request succeeded or not.
						if (fdtObjektPointer != null)
						{
							try
							{
								ProjectNode.BeginReleaseObjectPointer(clsGuid.GetGuid(false), null, null);
							}
							catch (Exception ex)
							{
								PWDebug.ShowData(this, PWDebug.L1, "ReleaseObjectPointer Error: " + ex.Message);
							}
						}

						// Only failures finish the update here; after a successful read request
						// the update stays open until OnReadResponse finishes it.
						if (updateException != null)
						{
							this.FinishDiagnosisUpdate(null, updateException);
						}
					} // end for IsCancelled
				}
				PWDebug.TraceOut();
			}
			catch ( Exception ex )
			{
				PWDebug.ShowException ( ex );
			}

		}

		/// <summary>
		/// Last step of an update: turns the read response into a diagnosis data item and always
		/// calls FinishDiagnosisUpdate once the id matches and the update was not cancelled.
		/// </summary>
		void IDtmSingleDeviceDataAccessEvents.OnReadResponse( string invokeId , string response )
		{
			try
			{
				PWDebug.TraceIn();
				bool bFailed = false;

				PWDebug.ShowData(PWDebug.L0, "INVOKEID=" + invokeId );
				PWDebug.ShowData(PWDebug.L0, "RESPONSE=" + response );
				lock( m_LockObj )
				{
					if ( m_InvokeId == invokeId )
					{
						//id matches
						bFailed = false;
						m_InvokeId = "";
					}
					else
					{
						//id does not match
						bFailed = true;
					}
				} // lock

				if ( bFailed )
				{
					PWDebug.ShowData(PWDebug.L1, string.Format("Error in IDtmSingleDeviceDataAccessEvents.OnReadResponse of DTM '{0}'. Response invoke id does not equal to current request id({1})!",  ProjectNode.Caption,m_InvokeId));
				}
				else
				{
					if ( Cancel )
					{
						//already cancelled
						PWDebug.ShowData(PWDebug.L1, string.Format ("Error in IDtmSingleDeviceDataAccessEvents.OnReadResponse of DTM '{0}'. Action already cancelled)!", ProjectNode.Caption ));
					}
					else
					{

						QuaneVelDiagnosisDataItem diagnosisDataItem = null;

						Exception updateException = null;
						clsXml xmlDoc = new clsXml();
						try
						{
							XmlNode dtmItemNode = null;
							xmlDoc.XmlStream = response;
							// Only the first DtmItem is read, matching the single item named in
							// the read request.
							dtmItemNode = xmlDoc.SelectSingleNode("x:FDT/x:DtmItemList/x:DtmItem");
							if ( dtmItemNode != null )
							{
								string communicationErrorText = "";
								// A communication error reported by the DTM comes back as text
								// rather than as an exception, and it then takes priority over the
								// returned state.
								QuaneVelEnumProjectNodeDiagnosisState diagnosisState = GetDiagnosisState(dtmItemNode,xmlDoc.NamespaceManager, out communicationErrorText );
								if (communicationErrorText != "")
								{
									updateException = new QuaneVelException("COMMUNICATION ERROR: " + communicationErrorText);
								}
								else
								{
									// A missing or unreadable time stamp throws, which the catch
									// below turns into the update error.
									DateTime updateTimeStamp = GetUpdateTimeStamp(dtmItemNode,xmlDoc.NamespaceManager);
								 	// create QuaneVelDiagnosisDataItem instance
									diagnosisDataItem = new QuaneVelDiagnosisDataItem(ProjectNode, diagnosisState, updateTimeStamp);
								}
							}
							else
							{
								updateException = new QuaneVelException("IDtmSingleDeviceDataAccessEvents->OnReadResponse  XML-Error: Element x:FDT/x:DtmItemList/x:DtmItem not found." );
							}
						}
						catch (Exception ex)
						{
							updateException = ex;
						}

						// Exactly one of the two arguments is set: the data item on success, or
						// the exception on any failure.
						this.FinishDiagnosisUpdate(diagnosisDataItem, updateException);
				}// for is cancelled
			}
				PWDebug.TraceOut();
			}
			catch ( Exception ex )
			{
				PWDebug.ShowException ( ex );
			}

		}

		void IDtmSingleDeviceDataAccessEvents.OnWriteResponse( string invokeId , string response )
		{
			// not supported by this QuaneVel implementation
		}


		/*///////////////////////////////////////////////////////////////////////////////
		// Private Methods
		///////////////////////////////////////////////////////////////////////////////*/
		private string CreateReadRequestXml(XmlNode infonode)
		{
			// Builds the ReadRequest document from the fdt:id of the given item info element; for
			// an id of "7" the body holds a single <DtmItemSelection fdt:id="7"/>.
			StringBuilder sb = new StringBuilder();
			string ItemId = clsXml.GetAttributeValue(infonode as XmlElement, "fdt:id", "");
			sb.Append(@"<?xml version=""1.0""?>");
			sb.Append(@"<FDT xmlns=""x-schema:DTMItemListSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">");
			sb.Append(@"<DtmItemSelectionList>");
			sb.Append(string.Format(@"<DtmItemSelection fdt:id=""{0}""/>", ItemId));
			sb.Append(@"</DtmItemSelectionList>");
			sb.Append(@"</FDT>");
			return sb.ToString();
		}

		/// <summary>
		/// Searches the DtmItemInfoList children in order and returns the first one whose
		/// SemanticInformation has semanticId "DeviceState" and applicationDomain "QuaneVel", or
		/// null; the ref flags report how far the match got.
		/// </summary>
		private XmlNode GetDiagnosisDtmItemInfoNode(clsXml quanevelXmlDoc, ref bool semanticIdEqualsDeviceState, ref bool applicationDomainEqualsQuanevel)
		{
			XmlNode diagnosisItemInfoNode = null;
			XmlNode dtmInfoNode = quanevelXmlDoc.SelectSingleNode("x:FDT/x:DtmItemInfoList");
			if ( dtmInfoNode != null )
			{
				// An item with the right semanticId but another applicationDomain sets only the
				// first flag, and the search goes on to the next item.
				foreach (XmlNode infoNode in dtmInfoNode.ChildNodes)
				{
					XmlElement semanticInfoElement = infoNode.SelectSingleNode("fdt:SemanticInformation", quanevelXmlDoc.NamespaceManager) as XmlElement;
					if ( clsXml.GetAttributeValue(semanticInfoElement,"semanticId", "") == "DeviceState" )
					{
						// Node has correct semanticId
						semanticIdEqualsDeviceState = true;
						string applicationDomain = clsXml.GetAttributeValue(semanticInfoElement, "applicationDomain", "");
						if ( applicationDomain != null && applicationDomain == "QuaneVel" )
						{
							applicationDomainEqualsQuanevel = true;
							diagnosisItemInfoNode = infoNode;
							break;
						}
					}
				}
			}
			else
			{
				// With no item info list at all, both flags are forced false.
				semanticIdEqualsDeviceState = false;
				applicationDomainEqualsQuanevel = false;
			}
			return diagnosisItemInfoNode;
		}

		/// <summary>
		/// Returns the state sent in Variant/NumberData, or NotSupported together with a non-empty
		/// communicationErrorText when the DTM reports a communication error instead; every other
		/// case throws.
		/// </summary>
		private QuaneVelEnumProjectNodeDiagnosisState GetDiagnosisState( XmlNode dtmItemNode, XmlNamespaceManager namespaceManager, out string communicationErrorText )
        {
			QuaneVelEnumProjectNodeDiagnosisState diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.NotSupported;
            communicationErrorText = ""; //if any error occurs this variable is set to a non-empty string (but exception is not thrown)
			XmlElement numberDataElement = dtmItemNode.SelectSingleNode("fdt:Variant/fdt:NumberData", namespaceManager) as XmlElement;
			if (numberDataElement != null)
			{
                // The number attribute is read as an int, with 0 used as the default given to the
                // helper.
                int receivedState = clsXml.GetAttributeValue(numberDataElement, "number", 0);
                // Each case maps a value that matches a member of the enumeration to that same
                // member, so only known values pass.
                switch ( receivedState )
                {  
                    case (int)QuaneVelEnumProjectNodeDiagnosisState.CommunicationError:
                        diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.CommunicationError;
                        break;

                    case (int)QuaneVelEnumProjectNodeDiagnosisState.Error:
                        diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.Error;
                        break;

                    case (int)QuaneVelEnumProjectNodeDiagnosisState.NotSupported:
                        diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.NotSupported;
                        break;

                    case (int)QuaneVelEnumProjectNodeDiagnosisState.OK:
                        diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.OK;
                        break;

                    case (int)QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification:
                        diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification;
                        break;

                    case (int)QuaneVelEnumProjectNodeDiagnosisState.TransmissionError:
                        diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.TransmissionError;
                        break;

                    case (int)QuaneVelEnumProjectNodeDiagnosisState.Unknown:
                        diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.Unknown;
                        break;

                    // A number that matches no member is a malformed response and ends the update
                    // with an error.
                    default:
					    throw new QuaneVelException(string.Format("Response error in diagnosis read response of DTM '{0}': Received diagnosis state '{1}'is not valid!",ProjectNode.Caption,receivedState.ToString()));
                }
            }
            else
			{
				string errorMessage = string.Format("Error in response xml of OnReadResponse of DTM '{0}'.", ProjectNode.Caption);
				// Without NumberData, only an ItemError holding a CommunicationError element gives
				// a usable result.
				XmlNode itemErrorNode = dtmItemNode.SelectSingleNode("x:ItemError", namespaceManager);
				if ( itemErrorNode != null)
				{
					XmlElement CommunicationErrorElement = itemErrorNode.SelectSingleNode("fdt:CommunicationError", namespaceManager) as XmlElement;
					if ( CommunicationErrorElement != null )
					{
						communicationErrorText = errorMessage + " Communication error occurred: " + clsXml.GetAttributeValue(
							CommunicationErrorElement,"communicationError", "");
					}
				}
                // NotSupported is returned only together with communication error text, because
                // without that text the next step throws instead.
                diagnosisState = QuaneVelEnumProjectNodeDiagnosisState.NotSupported; // the diagnosis state could not be determined, return 'NotSupported'-diagnosis state (fail safe)
                if (communicationErrorText == "")
                {
                    // communication error occured but the DTM could not present a proper response
                    throw new QuaneVelException(errorMessage);
                }
            }
			return diagnosisState;
		}


		/// <summary>
		/// Reads the fdt:time attribute of TimeStamp using the current culture's date format;
		/// DateTime.Parse throws on text it cannot read, and a missing node throws a
		/// QuaneVelException.
		/// </summary>
		private DateTime GetUpdateTimeStamp(XmlNode dtmItemNode, XmlNamespaceManager xmlNamespaceManager)
		{
			DateTime dtUpdateTimeStamp = DateTime.MinValue;
			XmlElement TimeStampElement = dtmItemNode.SelectSingleNode("x:TimeStamp", xmlNamespaceManager) as XmlElement;
			if ( TimeStampElement != null )
			{
				dtUpdateTimeStamp = System.DateTime.Parse(clsXml.GetAttributeValue(TimeStampElement,"fdt:time", ""), System.Globalization.DateTimeFormatInfo.CurrentInfo );
			}
            else
            {
                // The TimeStamp node is missing in the ReadRequest response of the DTM. 
                throw new QuaneVelException(string.Format("Node 'TimeStamp' not found in OnReadResponse xml of '{0}' of DTM '{1}'", GetType().FullName,ProjectNode.Caption));
            }
			return dtUpdateTimeStamp;
		}

		/// <summary>
		/// First step of an update: gets the DTM object pointer and sends an item-list request
		/// tagged with a new invoke id; the chain continues in OnItemListResponse.
		/// </summary>
		protected override void DoStartDiagnosisUpdate()
		{
			try
			{
				PWDebug.TraceIn();
				Exception updateException = null;
				object fdtObjektPointer = null;
				try
				{
					IAsyncResult ar = ProjectNode.BeginGetObjectPointer(clsGuid.GetGuid(false),null, null);
					if (ar != null)
					{
						fdtObjektPointer = ProjectNode.EndGetObjectPointer(ar);
					}
					if (fdtObjektPointer != null)
					{
						try
						{
							IDtmSingleDeviceDataAccess fdtObjekt = fdtObjektPointer as IDtmSingleDeviceDataAccess;
							if ( fdtObjekt != null )
							{
								// The id is stored before the request is sent, so a response
								// arriving during the call can already be matched.
								lock (m_LockObj)
								{
									m_InvokeId = clsGuid.RemoveBraces(clsGuid.GetGuid(false)).ToUpper();
								} // lock
								// Get the item list.
								if (!clsFdtCall.ItemListRequest(ProjectNode, fdtObjekt, m_InvokeId))
								{
									// A failed request clears the id so that no stray response is
									// accepted for it.
									lock (m_LockObj)
									{
										m_InvokeId = "";
									} // lock
									updateException = new QuaneVelException("IDtmSingleDeviceDataAccess->ItemListRequest failed.");
								}
							}
							else
							{
								updateException = new QuaneVelException("Cast of DTM to IDtmSingleDeviceDataAccess failed.");
							}
						}
						catch (Exception ex)
						{
							updateException =ex;
						}
					}
					else
					{
						updateException = new QuaneVelException("IQuaneVelProjectNode->BeginGetObjectPointer failed.");
					}
				}
				catch (Exception  ex)
				{
					updateException = ex;
				}

				// STEP released after successful get pointer
				if ( fdtObjektPointer != null )
				{
					try
					{
						ProjectNode.BeginReleaseObjectPointer(clsGuid.GetGuid(false), null, null);
					}
					catch (Exception ex)
					{
						PWDebug.ShowData(this, PWDebug.L1, "ReleaseObjectPointer Error: " + ex.Message);
					}// catch
				}

				// On success nothing is finished here; the result comes later through the response
				// callbacks.
				if (updateException != null)
				{
					this.FinishDiagnosisUpdate(null, updateException);
				}
				PWDebug.TraceOut();
			}
			catch ( Exception ex )
			{
				PWDebug.ShowException ( ex );
			}
		}

		/// <summary>
		/// Stops a pending update by clearing the invoke id and, if a request was pending, asking
		/// the DTM to cancel it by that id.
		/// </summary>
		protected override void DoCancelDiagnosisUpdate()
		{
			try
			{
				PWDebug.TraceIn();
				string currentInvokeId = "";

				lock (m_LockObj)
				{
					// The id is taken and cleared together under the lock, so a response racing
					// with the cancel either matches before it or is rejected after it.
					currentInvokeId = m_InvokeId; // save current invoke id to be able to cancel the FDT call
					m_InvokeId = ""; // set to empty string so the next response is ignored even if there is no cancelation support by the DTM!!
				} // lock

				// An empty id means no request is outstanding, so there is nothing to cancel at
				// the DTM.
				if (currentInvokeId != "")
				{
					// call cancel diagnosis request
					object fdtObjektPointer = null;
					IAsyncResult ar = ProjectNode.BeginGetObjectPointer(clsGuid.GetGuid(false), null, null);
					if (ar != null)
					{
						fdtObjektPointer = ProjectNode.EndGetObjectPointer(ar);
					}
					try
					{
						// Errors from the DTM's cancel call are swallowed, since the cleared id
						// already makes any later response be ignored.
						if (fdtObjektPointer != null)
						{
							try
							{
								IDtmSingleDeviceDataAccess fdtObjekt = fdtObjektPointer as IDtmSingleDeviceDataAccess;
								if (fdtObjekt != null)
								{
									clsFdtCall.CancelDiagnosisRequest(ProjectNode, fdtObjekt, currentInvokeId);
								}
							}
							catch { }
						}
					}
					catch (Exception exCancel)
					{
						throw (exCancel);
					}
					finally
					{
						// The pointer is released in finally so it is returned even if the cancel
						// request throws.
						if (fdtObjektPointer != null)
						{
							try
							{
								ProjectNode.BeginReleaseObjectPointer(clsGuid.GetGuid(false), null, null);
							}
							catch (Exception ex)
							{
								PWDebug.ShowData(this, PWDebug.L1, "ReleaseObjectPointer Error: " + ex.Message);
							} // catch
						}
					} // finally
				} // CancelInvokeID != ""
		        PWDebug.TraceOut();
			}
			catch ( Exception ex )
			{
				PWDebug.ShowException( ex );
			}
		}
	}
}
