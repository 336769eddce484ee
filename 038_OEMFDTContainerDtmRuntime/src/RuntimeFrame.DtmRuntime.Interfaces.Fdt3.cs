/*
 * Declares the FDT3 contracts of the DTM runtime across four namespaces, with no method bodies.
 * IDtmContainerFdt3 stands for one DTM instance: its states, online handling, UI, command and
 * document functions, and OnChild… hooks for changes reported by child DTMs.
 * IDtmContainerManagerFdt3 starts and loads containers by system tag Guid. Through
 * IDtmContainerEnvironmentFdt3 it also exposes the shared IEventDispatcherFdt3, whose
 * AddInformParent…Job methods take the same child tag, protocol and IdReference lists as the
 * OnChild… methods. UI containers and JSON messaging use Begin/End pairs for async work, and
 * several types are IDisposable.
 */
using Fdt;
using Fdt.Communication;
using Fdt.Deployment;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Dtm.Reporting;
using Fdt.Fits;
using Fdt.Frame;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.DtmRuntime.Registration;
using OEMFDTContainer.DtmRuntime.Ui;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace OEMFDTContainer.DtmRuntime
{
  /// <summary>
  /// Members take the values 0 to 9 in the listed order, and default(Fdt3DtmState) is Initial, so
  /// any code that compares these states by number depends on this order staying as it is.
  /// </summary>
  public enum Fdt3DtmState
  {
    Initial,
    Created,
    Initialized,
    Configuring,
    Running,
    CommunicationAllowed,
    StoppingCommunication,
    Releasing,
    Released,
    Final,
  }

  /// <summary>
  /// Because this interface extends IDisposable, whoever holds a container is responsible for
  /// disposing it.
  /// </summary>
  public interface ICommChannelContainerFdt3 : ICommChannelContainer, IDisposable
  {
    ICommunicationChannel Fdt3CommunicationChannel { get; }
  }

  public interface IDeviceIdentInfoManagerFdt3
  {
    /// <summary>
    /// AddDeviceIdents takes a batch and AddDeviceIdent a single entry; both are keyed by device
    /// Guid and a BusProtocol value.
    /// </summary>
    void AddDeviceIdents(
      IEnumerable<DeviceIdentInfo> deviceIdentInfos,
      Guid deviceId,
      BusProtocol busProtocol);

    void AddDeviceIdent(DeviceIdentInfo deviceIdentInfo, Guid deviceId, BusProtocol busCategory);

    /// <summary>
    /// ConfirmUpdate and DiscardUpdate take no arguments, so whatever they act on is state kept by
    /// the implementer, not passed per call.
    /// </summary>
    void ConfirmUpdate();

    void DiscardUpdate();

    List<DeviceIdentInfo> GetDeviceIdentInfoByCategory(Guid deviceId, BusProtocol requiredProtocol);

    Guid GetDeviceTypeId(DeviceIdentInfo deviceIdentInfo);

    /// <summary>
    /// The result is a list for one scan entry, so callers must handle zero matches as well as
    /// several.
    /// </summary>
    List<MatchingDeviceResult> MatchDeviceScanInfo(DeviceScanInfo deviceScanInfo);
  }

  public interface IDtmCatalogDataFdt3 : IDtmCatalogData
  {
    IUiManifestEntryFdt3[] CreateUiManifestInfos(DTMCatalogDataset.UiManifestRow[] rows);
  }

  public interface IDtmContainerEnvironmentFdt3
  {
    OEMFDTContainer.Runtime.Callbacks.IEnvironment Environment { get; }

    ICallbackQueue CallbackQueue { get; }

    IEventDispatcherFdt3 EventDispatcherFdt3 { get; }

    IDtmRuntimeProject FrameProject { get; }
  }

  public interface IDtmContainerFdt3 : 
    IDtmActiveProtocolsService,
    IDtmContainer,
    IDtmLifeTime,
    IDtmProgressOperationWatcher,
    IBaseAspects,
    ILoggingAspectProvider
  {
    /// <summary>
    /// Two state views sit side by side: this DTMStateEnum and the separate Fdt3DtmState below,
    /// each with its own type.
    /// </summary>
    DTMStateEnum DTMState { get; }

    string DtmTag { get; set; }

    bool ShowIdentificationArea { get; set; }

    SupportedTransfer SupportedOnlineTransfer { get; }

    IFrame FrameCallback { get; }

    IDtm3 Dtm { get; }

    Fdt3DtmState Fdt3DtmState { get; }

    bool IsOnline { get; }

    OnlineState OnlineState { get; }

    ICommChannelProxyList CommChannelProxies { get; }

    bool HasOpenGui { get; }

    FunctionInfo FunctionInfo { get; }

    ReportInfo AvailableReports { get; }

    bool SupportsHardwareScan { get; }

    bool IsScanningForHardware { get; }

    AddressInfo GetAddressInfo(Guid protocolId);

    /// <summary>
    /// One GoOnline overload takes a parent node id string and the other an explicit
    /// ICommChannelContainer; both take the same connect and device-type check modes.
    /// </summary>
    void GoOnline(ConnectMode connectMode, DeviceTypeCheckMode deviceTypeCheckMode, string parentNodeId);

    void GoOnline(ICommChannelContainer commContainer, ConnectMode connectMode, DeviceTypeCheckMode deviceTypeCheckMode);

    /// <summary>
    /// The argument order is force then wait; CloseAllGuis takes them as wait then force, so
    /// positional calls must be checked against the signature.
    /// </summary>
    void GoOffline(bool force, bool wait);

    /// <summary>
    /// Each OnChild… method takes the reporting child's system tag and IdReference lists; only this
    /// one adds a triggerDataChangedEvent flag.
    /// </summary>
    void OnChildAddressInfoChanged(
      Guid childDtmSystemTag,
      Guid protocolId,
      FdtList<IdReference> changedDeviceAddresses,
      bool triggerDataChangedEvent);

    void OnChildNetworkDataInfoChanged(
      Guid childDtmSystemTag,
      Guid protocolId,
      FdtList<IdReference> changedNetworkDataItems);

    void OnChildInstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessibleData);

    void OnChildInstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessibleData);

    void OnChildDeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessibleData);

    void OnChildProcessDataInfoChanged(
      Guid childSystemTag,
      Guid protocolId,
      FdtList<IdReference> changedIoSignalInfos);

    void RaiseDtmProgressEvent(int progress, string message, bool show);

    ProcessDataInfo GetProcessDataInfo(Guid protocolId);

    void CreateInteropDtm();

    /// <summary>
    /// The ExecuteUiFunction overloads and ExecuteUiFunctionSync return a Guid, whereas
    /// ExecuteModalUiFunction returns the FunctionResult itself.
    /// </summary>
    Guid ExecuteUiFunction(UiFunction uiFunction);

    Guid ExecuteUiFunction(UiFunction uiFunction, bool modal);

    Guid ExecuteUiFunctionSync(UiFunction uiFunction, bool modal);

    FunctionResult ExecuteModalUiFunction(UiFunction uiFunction);

    void RegisterDtmUi(IDtmUiContainerFdt3 dtmUiContainer);

    void UnregisterDtmUi(IDtmUiContainerFdt3 dtmUiContainer);

    void ExecuteCommandFunction(CommandFunction commandFunction, FdtList<FunctionArgument> functionArguments);

    void ExecuteDocumentFunction(DocumentFunction documentFunction);

    string GetReport(int reportId, Uri directoryPath);

    /// <summary>
    /// This follows the Try pattern: the bool tells whether a UI container was found for the given
    /// InvokeId.
    /// </summary>
    bool TryGetUiContainer(InvokeId invokeId, out IDtmUiContainerFdt3 uiContainer);

    bool IsFunctionEnabled(int functionId);

    void OnUiContainerClosed(IDtmUiContainerFdt3 uiContainer);

    void CloseAllGuis(bool wait, bool force);

    void OnGeneralChildDataChanged(Guid childSystemTag);

    ICommunicationChannel GetCommunicationChannel(string id);

    /// <summary>
    /// ScanHardware reports through the DTMScanResultHandler callback rather than a return value,
    /// while CancelScanHardware returns a bool.
    /// </summary>
    void ScanHardware(DTMScanResultHandler callback);

    bool CancelScanHardware();

    void OnGuiOpenFailed(IDtmUiContainerFdt3 uiContainer);
  }

  public interface IDtmContainerManagerFdt3 : 
    IDtmContainerEnvironmentFdt3,
    IDtmContainerFactory,
    IDtmContainerManagerBase
  {
    /// <summary>
    /// It returns a DtmContainerHolder rather than the container itself, and forceInitNew is false
    /// when omitted.
    /// </summary>
    DtmContainerHolder StartNewDtm(IDtmData dtmData, bool forceInitNew = false);

    DtmContainerHolder CreateDtmFromImportData(
      IDtmData dtmData,
      Dictionary<TopologyNode, TopologyNode> childIdMapping);

    /// <summary>
    /// Both overloads take a system tag Guid and a delegate over IDtmContainerFdt3; the generic one
    /// returns FuncResult&lt;TResult&gt; instead of a bare TResult.
    /// </summary>
    void LoadDtmAndExecute(Guid dtmSystemTag, Action<IDtmContainerFdt3> action);

    FuncResult<TResult> LoadDtmAndExecute<TResult>(
      Guid dtmSystemTag,
      Func<IDtmContainerFdt3, TResult> function);

    /// <summary>
    /// actionAlt defaults to null, so callers may pass only the tag and the main action.
    /// </summary>
    void TryGetDtmAndExecute(Guid dtmSystemTag, Action<IDtmContainerFdt3> action, Action actionAlt = null);

    bool IsDtmActive(Guid dtmSystemTag);
  }

  public interface IDtmInteropFactoryFdt3 : IDtmInteropFactory
  {
    /// <summary>
    /// One Adapt overload returns an IDtmProxy for a DTM container and an owner tag; the other
    /// returns an ICommunicationChannelProxy for a comm channel container and a child tag.
    /// </summary>
    IDtmProxy Adapt(IEventDispatcherFdt3 eventDispatcher, IDtmContainer dtmContainer, Guid ownerDtmSystemTag);

    ICommunicationChannelProxy Adapt(ICommChannelContainer commChannelContainer, Guid childSystemTag);

    TypeInfo GetTypeInfo(IDtmContainer dtmContainer);
  }

  public interface IDtmRuntimeFactoryFdt3 : IDtmRuntimeFactory, IRuntimeFactoryFdt3
  {
    IDtmProxy CreateDtmProxy(IDtmContainerFdt3 dtmContainerFdt3, Guid ownerDtmSystemTag);

    IUiManifestEntryFdt3[] CreateUiManifestInfos(DTMCatalogDataset.UiManifestRow[] rows);

    ICustomBusAddressProviderFdt3 CreateCustomBusAddressProvider(
      ICustomBusAddressProviderFdt3 externalAddressProvider);
  }

  public interface IDtmRuntimeFactoryProjectScopeFdt3 : IDtmRuntimeFactoryProjectScope
  {
    ITypeInfoProvider GetTypeInfoProviderFromCatalog(TypeInfo typeInfo);
  }

  public interface IDtmRuntimeListItemFdt3 : 
    IDtmRuntimeListItem,
    IDTMListItem,
    IFdt3DtmListItem,
    ILoggingAspectProvider
  {
    /// <summary>
    /// These On…Changed methods mirror the IDtmContainerFdt3 OnChild… methods parameter for
    /// parameter, but without the triggerDataChangedEvent flag.
    /// </summary>
    void OnAddressInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedDeviceAddresses);

    void OnNetworkDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems);

    void OnInstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessibleData);

    void OnInstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessibleData);

    void OnDeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessibleData);

    void OnProcessDataInfoChanged(Guid childSystemTag, Guid protocolId, FdtList<IdReference> changedIoSignalInfos);
  }

  public interface IDtmUiContainerFdt3 : IDisposable
  {
    /// <summary>
    /// The event carries a Guid, the same type as InvokeId, together with the FunctionResult, so
    /// handlers can match a closed UI to its container.
    /// </summary>
    event Action<Guid, FunctionResult> UiClosed;

    Guid InvokeId { get; }

    UiFunction Function { get; }

    void Initialize();

    /// <summary>
    /// modal is a nullable bool, so AsyncInitializeAndExecute and Execute each accept three inputs:
    /// true, false and null.
    /// </summary>
    void AsyncInitializeAndExecute(bool? modal);

    void Execute(bool? modal);

    /// <summary>
    /// This uses the IAsyncResult pattern: the value returned by BeginCloseRequest goes to
    /// EndCloseRequest, which yields the CloseJobResultFdt3 for that close.
    /// </summary>
    IAsyncResult BeginCloseRequest(
      bool force,
      ProgressCallback progressCallback,
      AsyncCallback asyncCallback,
      object asyncState);

    CloseJobResultFdt3 EndCloseRequest(IAsyncResult asyncResult);

    void RequestFocus();
  }

  public interface IEventDispatcherFdt3 : IDisposable
  {
    /// <summary>
    /// Each AddInformParent…Job method takes the child's system tag and the changed IdReference
    /// list, plus a protocol Guid for the address, network data and process data variants.
    /// </summary>
    void AddInformParentDeviceAddressesChangedJob(
      Guid childDtmSystemTag,
      Guid protocolId,
      FdtList<IdReference> changedDeviceAddresses);

    void AddInformParentNetworkDataItemsChangedJob(
      Guid childDtmSystemTag,
      Guid protocolId,
      FdtList<IdReference> changedNetworkDataItems);

    void AddInformParentInstanceDataInfoChangedJob(
      Guid childDtmSystemTag,
      FdtList<IdReference> changedAccessibleData);

    void AddInformParentInstanceDataValueChangedJob(
      Guid childDtmSystemTag,
      FdtList<IdReference> changedAccessibleData);

    void AddInformParentDeviceDataInfoChangedJob(Guid childDtmSystemTag, FdtList<IdReference> changedAccessibleData);

    void AddInformParentProcessDataInfoChangedJob(
      Guid childDtmSystemTag,
      Guid protocolId,
      FdtList<IdReference> changedNetworkDataItems);

    void AddIGeneralChildDataChangedJob(Guid childDtmSystemTag, IDtmContainer dtmContainer);

    bool HasRunningCallbackJob(Guid dtmSystemTag);
  }
}

namespace OEMFDTContainer.DtmRuntime.Data
{
  public interface IDtmDataFdt3 : ICustomizable, IDtmData, IFlushable, ILockable, IDisposable
  {
    /// <summary>
    /// Set and Get are keyed by protocol Guid, so the AddressInfo is stored and read separately for
    /// each protocol.
    /// </summary>
    void SetFdt3BusAddress(Guid protocolId, AddressInfo addressInfo);

    AddressInfo GetFdt3BusAddress(Guid protocolId);
  }
}

namespace OEMFDTContainer.DtmRuntime.Registration
{
  /// <summary>
  /// Readers are IDisposable, so whoever receives one from ReadDtmManifest must dispose it.
  /// </summary>
  public interface IDtmManifestReaderFdt3 : IDisposable
  {
    string DtmRootPath { get; }

    DtmManifest GetDtmManifest();

    IDtmInfoBuilder2 GetDtmInfoBuilder();

    FdtList<TypeInfo> GetSupportedTypes();

    FdtList<DeviceIdentInfo> GetDeviceIdentInfo(Guid guid, BusCategory busCategory);

    Icon GetFdtIcon(string id);

    Bitmap GetFdtBitmap(string id);

    DtmWebUiManifest ReadDtmUiManifest(UiManifestRef manifestRef);
  }

  public interface IFdtRegistryReaderFdt3
  {
    /// <summary>
    /// The names returned here are the kind of value ReadDtmManifest takes, one file at a time.
    /// </summary>
    string[] GetDtmManifestFileNames();

    IDtmManifestReaderFdt3 ReadDtmManifest(string manifestFile);

    DateTime ReadDtmModificationDateTime();

    ReadOnlyCollection<ProtocolManifest> GetProtocolManifests();
  }
}

namespace OEMFDTContainer.DtmRuntime.Ui
{
  public interface IDtmUiMessagingJson : IDtmUiMessaging
  {
    event Action<DtmWebUiMessage[]> DtmSpecificEventOccuredJson;

    event Action<FdtFitsDataSubSetInfo[]> TransactionCommittedJson;

    /// <summary>
    /// JSON messaging uses the same Begin/End pattern; CancelSendMessagesJson takes the
    /// IAsyncResult from BeginSendMessagesJson to name the send it cancels.
    /// </summary>
    IAsyncResult BeginSendMessagesJson(FdtFitsRequest request, AsyncCallback callback, object asyncState);

    void CancelSendMessagesJson(IAsyncResult asyncResult);

    FdtFitsResponse EndSendMessagesJson(IAsyncResult asyncResult);
  }
}
