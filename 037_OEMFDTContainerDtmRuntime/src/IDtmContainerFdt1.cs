/*
 * Declares what a DTM container offers its callers. It can start or load a DTM from DTM data, and
 * read or write the DTM's tag, bus address, language and parameter XML. It can save the DTM,
 * switch it online or offline, open channel user interfaces and shut down. Each of StartNewDtm and
 * LoadDtm has two overloads, and one of them also takes a state machine state and an FDT version.
 * Save requests can be held back with StartDelaySaveRequests, which returns a Guid that
 * StopDelaySaveRequests takes back.
 */
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using System;
using System.Globalization;
using System.Xml;

namespace OEMFDTContainer.DtmRuntime
{
	public interface IDtmContainerFdt1 : IDtmActiveProtocolsService, IDtmContainer, IDtmLifeTime, IDtmProgressOperationWatcher, IBaseAspects, ILoggingAspectProvider
	{
		DTMStateMachineEnum DtmState
		{
			get;
		}

		DTMStateEnum ExternalDtmState
		{
			get;
		}

		string DtmParameterXml
		{
			get;
			set;
		}

		Jigfdt.Fdt100.IDtm Fdt12XDtmObject
		{
			get;
		}

		void StartNewDtm(IDtmData dtmData);

		void StartNewDtm(IDtmData dtmData, DTMStateMachineEnum dtmState, FDTVersion fdtVersion);

		void LoadDtm(IDtmData dtmData);

		void LoadDtm(IDtmData dtmData, DTMStateMachineEnum dtmState, FDTVersion fdtVersion);

		string GetDtmTag();

		void SetDtmTag(string newTag, bool informDtm);

		/// <summary>
		/// Returns an array of addresses, although SetBusAddress takes only one address at a time.
		/// </summary>
		BusAddress[] GetBusAddress(bool returnCachedAddress, bool updateDtmParametersFirst);

		void SetBusAddress(BusAddress busAddress);

		void SetDtmLanguage(CultureInfo culture);

		bool IsDirty();

		void SaveDtm();

		bool SaveRequest(string systemTag);

		void SetDtmOnline(ICommChannelContainer commChannelContainer);

		void SetDtmOffline(bool forced);

		void StartChannelActiveX(string functionId, XmlElement xmlData, Jigfdt.Fdt100.IFdtChannel channel, bool modal, bool noInitialize, string optionalInvokeId);

		/// <summary>
		/// Returns the parsed document and hands back, through the out parameter, a namespace
		/// manager for querying it.
		/// </summary>
		XmlDocument ValidateXmlData(string xml, out XmlNamespaceManager namespaceManager);

		void DtmChildParameterChanged(string dtmId, bool triggerDataChangedEvent);

		Guid StartDelaySaveRequests(object obj, string description = null);

		void StopDelaySaveRequests(Guid refId);

		void CloseAllOpenedUserInterfaces(bool forced);

		void DisposeRequest(bool forced, bool callPrepareToRelease);

		void CheckAndFinalizeContainer();

		void WaitWhileDisposing();
	}
}
