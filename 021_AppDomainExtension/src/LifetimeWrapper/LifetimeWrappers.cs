/*
 * Wrappers that hand FDT interfaces to the frame while owning a disposable proxy. Dispose or the
 * finalizer releases that proxy, and after the first release the stored reference is cleared.
 * DtmLifetimeWrapper forwards its IDtm members to a typed view of the same proxy. The UI function
 * wrappers keep the typed proxy so that the control function wrapper can call CreateControl on it.
 * The remaining wrappers only tie lifetime.
 */
using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Dtm.Ui;

namespace AppDomainExtension.LifetimeWrapper;

/// <summary>
/// Ties the remote object's life to the wrapper the frame holds: disposing or collecting the
/// wrapper releases the marshaller in the child domain.
/// </summary>
public abstract class LifetimeWrapperBase : IDisposable
{
  private IDisposable _proxy;

  internal LifetimeWrapperBase(IDisposable proxy)
  {
    // A null proxy is rejected, so every wrapper starts out with something to release.
    _proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
  }

  ~LifetimeWrapperBase()
  {
    // The finalizer runs only when Dispose was never called, because Dispose suppresses
    // finalization. Exceptions are swallowed because one that escaped a finalizer would end the
    // process.
    try
    {
      ReleaseProxy();
    }
    catch (Exception)
    {
      // The child domain may already be unloaded.
    }
  }

  public void Dispose()
  {
    ReleaseProxy();
    GC.SuppressFinalize(this);
  }

  private void ReleaseProxy()
  {
    // Clearing the field before disposing makes any later call a no-op, so Dispose followed by the
    // finalizer, or Dispose called twice, disposes the proxy only once.
    var proxy = _proxy;
    _proxy = null;
    proxy?.Dispose();
  }
}

public sealed class DtmLifetimeWrapper : LifetimeWrapperBase, IDtm
{
  /// <summary>
  /// This is the same object as the base class's proxy, kept typed as IDtm for forwarding; it is
  /// not cleared on release.
  /// </summary>
  private readonly IDtm _proxy;

  internal DtmLifetimeWrapper(DtmProxy proxy) : base(proxy)
  {
    _proxy = proxy;
  }

  public IInstanceData InstanceData => _proxy.InstanceData;

  public IDeviceData DeviceData => _proxy.DeviceData;

  public INetworkData NetworkData => _proxy.NetworkData;

  public IProcessData ProcessData => _proxy.ProcessData;

  public IHardwareInformation HardwareInformation => _proxy.HardwareInformation;

  public IComparison Comparison => _proxy.Comparison;

  public IReporting Reporting => _proxy.Reporting;

  public IPorts Ports => _proxy.Ports;

  public IDtmMessaging DtmMessaging => _proxy.DtmMessaging;

  public IOnlineOperation OnlineOperations => _proxy.OnlineOperations;

  public IDtmRoleAccess GetDtmRoleAccess(Guid roleId) => _proxy.GetDtmRoleAccess(roleId);
}

public sealed class DtmInfoBuilderLifetimeWrapper : LifetimeWrapperBase, IDtmInfoBuilder
{
  internal DtmInfoBuilderLifetimeWrapper(DtmInfoBuilderProxy proxy) : base(proxy)
  {
  }
}

public sealed class StaticFunctionLifetimeWrapper : LifetimeWrapperBase, IStaticFunction
{
  internal StaticFunctionLifetimeWrapper(StaticFunctionProxy proxy) : base(proxy)
  {
  }
}

public class DtmUiFunctionLifetimeWrapper : LifetimeWrapperBase, IDtmUiFunction
{
  internal DtmUiFunctionLifetimeWrapper(DtmUiFunctionProxy proxy) : base(proxy)
  {
    Proxy = proxy;
  }

  /// <summary>
  /// The proxy is kept with its UI function type so that subclasses can cast it to their own proxy
  /// type.
  /// </summary>
  internal DtmUiFunctionProxy Proxy { get; }
}

public sealed class DtmUiFunctionModalLifetimeWrapper : DtmUiFunctionLifetimeWrapper, IDtmUiFunctionModal
{
  internal DtmUiFunctionModalLifetimeWrapper(DtmUiFunctionModalProxy proxy) : base(proxy)
  {
  }
}

public sealed class DtmUiFunctionNonModalLifetimeWrapper : DtmUiFunctionLifetimeWrapper, IDtmUiFunctionNonModal
{
  internal DtmUiFunctionNonModalLifetimeWrapper(DtmUiFunctionNonModalProxy proxy) : base(proxy)
  {
  }
}

public sealed class DtmUiFunctionDualModeLifetimeWrapper : DtmUiFunctionLifetimeWrapper, IDtmUiFunctionNonModal, IDtmUiFunctionModal
{
  internal DtmUiFunctionDualModeLifetimeWrapper(DtmUiFunctionDualModeProxy proxy) : base(proxy)
  {
  }
}

public sealed class DtmUiControlFunctionLifetimeWrapper : DtmUiFunctionLifetimeWrapper, IDtmUiControlFunction
{
  internal DtmUiControlFunctionLifetimeWrapper(DtmUiControlFunctionProxy proxy) : base(proxy)
  {
  }

  /// <summary>
  /// The cast holds because this wrapper's constructor accepts only a DtmUiControlFunctionProxy.
  /// </summary>
  public object CreateControl() => ((DtmUiControlFunctionProxy)Proxy).CreateControl();
}
