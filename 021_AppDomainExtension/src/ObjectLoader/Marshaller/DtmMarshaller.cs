/*
 * Exposes a wrapped IDtm across the domain boundary. Data members are forwarded directly. The
 * device-status read is split into Begin and End calls matched by a Guid in a result carrier,
 * while the DTM's own IAsyncResult stays in this domain. The caller's progress and completion
 * holders are turned into local callbacks. End must receive the carrier returned by Begin, and it
 * removes the entry, so each carrier can be ended once.
 */
using System;
using System.Collections.Generic;
using AppDomainExtension.Carriers.AsyncCallback;
using AppDomainExtension.Carriers.AsyncResult;
using AppDomainExtension.Carriers.FdtProgress;
using AppDomainExtension.Carriers.Parameter;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace AppDomainExtension.ObjectLoader;

internal sealed class DtmMarshaller : RemoteableMarshaller<IDtm>, IDtmRemoteable
{
  /// <summary>
  /// Maps each carrier id to the DTM's IAsyncResult. An entry holds null from registration until
  /// the DTM's Begin returns. Access is guarded by _pendingLock because callbacks and End may run
  /// on other threads.
  /// </summary>
  private readonly Dictionary<Guid, IAsyncResult> _pendingCalls = new Dictionary<Guid, IAsyncResult>();
  private readonly object _pendingLock = new object();

  public DtmMarshaller(IDtm dtm) : base(dtm)
  {
  }

  public IInstanceData InstanceData => Wrapped.InstanceData;

  public IDeviceData DeviceData => Wrapped.DeviceData;

  public INetworkData NetworkData => Wrapped.NetworkData;

  public IProcessData ProcessData => Wrapped.ProcessData;

  public IHardwareInformation HardwareInformation => Wrapped.HardwareInformation;

  public IComparison Comparison => Wrapped.Comparison;

  public IReporting Reporting => Wrapped.Reporting;

  public IPorts Ports => Wrapped.Ports;

  public IDtmMessaging DtmMessaging => Wrapped.DtmMessaging;

  public IDtmRoleAccess GetDtmRoleAccess(Guid roleId) => Wrapped.GetDtmRoleAccess(roleId);

  /// <summary>
  /// Only reports whether online operations exist; BeginReadDeviceStatus calls them directly and
  /// relies on this being true.
  /// </summary>
  public bool SupportsOnlineOperations => Wrapped.OnlineOperations != null;

  public CalleAsyncResultCarrier BeginReadDeviceStatus(CallerFdtProgressCallbackHolder progressCallback, CallerAsyncCallbackHolder asyncCallback)
  {
    var progress = progressCallback == null ? null : new CalleFdtProgressCallbackHolder(progressCallback).GetProgressCallback();
    var callback = asyncCallback == null ? null : new CalleAsyncCallbackHolder(asyncCallback);
    var carrier = new CalleAsyncResultCarrier(Guid.NewGuid());
    // The call is recorded before the callback may run, so End finds it from inside the callback.
    lock (_pendingLock)
    {
      // Add throws on a duplicate key, which a fresh Guid makes practically impossible.
      _pendingCalls.Add(carrier.Id, null);
    }

    // The state argument is null; the carrier id is the only link between Begin and End.
    var asyncResult = Wrapped.OnlineOperations.BeginReadDeviceStatus(progress, callback?.GetAsyncCallback(), null);
    lock (_pendingLock)
    {
      _pendingCalls[carrier.Id] = asyncResult;
    }

    // The holder is marked ready only after the result has been stored under the carrier id.
    callback?.SetReady();
    return carrier;
  }

  public ParameterCarrier<DeviceStatus> EndReadDeviceStatus(CalleAsyncResultCarrier asyncResult)
  {
    IAsyncResult result;
    lock (_pendingLock)
    {
      // The indexer throws KeyNotFoundException for an id that Begin never issued or that End has
      // already removed.
      result = _pendingCalls[asyncResult.Id];
      _pendingCalls.Remove(asyncResult.Id);
    }

    // The carrier stays connected; the caller's async result disconnects it when collected.
    return ParameterCarrierFactory.Create(Wrapped.OnlineOperations.EndReadDeviceStatus(result));
  }
}
