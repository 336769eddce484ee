/*
 * Presents a DTM that lives in a child domain to callers in this domain. Each aspect property and
 * role lookup forwards straight to the marshaller. Online operations are exposed only when the
 * marshaller reports support for them. The nested proxy turns plain delegates into caller-side
 * holders, sends them across with Begin, and wraps the returned callee carrier together with the
 * caller's state. End accepts only that wrapper and unwraps it again before calling the
 * marshaller.
 */
using System;
using AppDomainExtension.Carriers.AsyncCallback;
using AppDomainExtension.Carriers.AsyncResult;
using AppDomainExtension.Carriers.FdtProgress;
using AppDomainExtension.ObjectLoader;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;

namespace AppDomainExtension;

/// <summary>The DTM in the caller's domain, calling its marshaller in the child domain.</summary>
internal sealed class DtmProxy : RemoteProxy<IDtmRemoteable>, IDtm
{
  public DtmProxy(IDtmRemoteable marshaller) : base(marshaller)
  {
  }

  public IInstanceData InstanceData => Marshaller.InstanceData;

  public IDeviceData DeviceData => Marshaller.DeviceData;

  public INetworkData NetworkData => Marshaller.NetworkData;

  public IProcessData ProcessData => Marshaller.ProcessData;

  public IHardwareInformation HardwareInformation => Marshaller.HardwareInformation;

  public IComparison Comparison => Marshaller.Comparison;

  public IReporting Reporting => Marshaller.Reporting;

  public IPorts Ports => Marshaller.Ports;

  public IDtmMessaging DtmMessaging => Marshaller.DtmMessaging;

  /// <summary>
  /// Each read builds a new OnlineOperationProxy over the same marshaller. It returns null when the
  /// marshaller reports no online support.
  /// </summary>
  public IOnlineOperation OnlineOperations => Marshaller.SupportsOnlineOperations ? new OnlineOperationProxy(Marshaller) : null;

  public IDtmRoleAccess GetDtmRoleAccess(Guid roleId) => Marshaller.GetDtmRoleAccess(roleId);

  /// <summary>
  /// Progress and completion come back through caller holders that stay in this domain; the
  /// result crosses as a parameter carrier.
  /// </summary>
  private sealed class OnlineOperationProxy : IOnlineOperation
  {
    private readonly IDtmRemoteable _marshaller;

    public OnlineOperationProxy(IDtmRemoteable marshaller)
    {
      _marshaller = marshaller;
    }

    public IAsyncResult BeginReadDeviceStatus(ProgressCallback progressCallback, AsyncCallback asyncCallback, object asyncState)
    {
      // The caller's state travels both with the progress holder and with the returned carrier. A
      // null delegate sends a null holder across.
      var progressHolder = progressCallback == null ? null : new CallerFdtProgressCallbackHolder(progressCallback, asyncState);
      var callbackHolder = asyncCallback == null ? null : new CallerAsyncCallbackHolder(asyncCallback);
      var asyncResult = new CallerAsyncResultCarrier(_marshaller.BeginReadDeviceStatus(progressHolder, callbackHolder), asyncState);
      // The holder is given the same caller-side carrier object that Begin returns, so completion
      // hands back the object the caller holds.
      callbackHolder?.SetAsyncResult(asyncResult);
      return asyncResult;
    }

    public DeviceStatus EndReadDeviceStatus(IAsyncResult asyncResult)
    {
      // Only a carrier made by BeginReadDeviceStatus here is accepted. Null or any other
      // IAsyncResult throws ArgumentException.
      if (!(asyncResult is CallerAsyncResultCarrier carrier))
      {
        throw new ArgumentException("The async result does not come from this DTM.", nameof(asyncResult));
      }

      // A null parameter carrier from the marshaller yields a null status.
      return _marshaller.EndReadDeviceStatus(carrier.GetCalleAsyncResultCarrier())?.Get();
    }
  }
}
