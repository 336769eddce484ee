/*
 * Runs inside a domain created by the extension manager and loads FDT objects there through an
 * interaction manager, returning marshallers that the calling domain wraps in proxies. Initialize
 * must run first, because it creates the interaction manager and a WPF Application for this
 * domain. Each Create method passes the root path and object reference to the interaction manager
 * and writes the possibly changed path back through its ref parameter. Control UI functions get a
 * WPF host whose window handle is returned and tracked per marshaller until closed. Dispose
 * disposes the interaction manager and then a shell helper window.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using AppDomainExtension.Carriers.Parameter;
using Fdt.ClrExtension;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;
using Fdt.InteractionManagement;
using Fdt.InteractionManagement.Configuration;
using OEMFDTContainer.Runtime.Utilities;
using OEMFDTContainer.Runtime.Utilities.DtmUiHosting;

namespace AppDomainExtension.ObjectLoader;

internal sealed class AppDomainObjectLoader : MarshalByRefObject, IAppDomainObjectLoader
{
  private IInteractionManager _interactionManager;
  /// <summary>
  /// Hosts are keyed by the marshaller given to CreateClientWindow; CloseClientWindow needs that
  /// same marshaller to find and dispose its host.
  /// </summary>
  private readonly Dictionary<IDtmUiFunctionRemoteable, WpfHost> _hosts = new Dictionary<IDtmUiFunctionRemoteable, WpfHost>();
  private readonly object _hostsLock = new object();

  public AppDomainObjectLoader()
  {
    // Registered in this loader's own domain, separately from the handler the manager registers in
    // its domain.
    AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainOnAssemblyResolve;
  }

  public void Dispose()
  {
    if (_interactionManager is IDisposable disposable)
    {
      disposable.Dispose();
    }

    CleanupThirdPartyComponents();
  }

  public void Initialize(ParameterCarrier<InteractionManagerConfiguration> configuration = null)
  {
    if (configuration == null)
    {
      // A null carrier falls back to the interaction manager's parameterless constructor.
      _interactionManager = new InteractionManager();
    }
    else
    {
      _interactionManager = new InteractionManager(configuration.Get());
    }

    _interactionManager.Initialize(true);

    // Gives this domain a WPF Application object for hosted controls, and Run is never called on
    // it; OnExplicitShutdown keeps it alive when windows close. WPF allows one Application per
    // domain, so this runs once per loader.
    var application = new Application();
    application.ShutdownMode = ShutdownMode.OnExplicitShutdown;
  }

  public IDtmUiFunctionRemoteable CreateDtmUiFunctionMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> dtmUiRef)
  {
    if (dtmUiRef == null)
    {
      throw new ArgumentNullException(nameof(dtmUiRef));
    }

    var dtmObjectRef = dtmUiRef.Get();
    var loadingInfo = new DtmObjectLoadingInfo { DtmRootPath = dtmRootPath, DtmObjectRef = dtmObjectRef };
    var uiFunction = _interactionManager.LoadDtmUiFunction(loadingInfo);
    // The interaction manager may update the root path on the loading info; copying it back lets
    // the caller see the resolved path.
    dtmRootPath = loadingInfo.DtmRootPath;

    // Dual-mode functions implement both interfaces and are matched first; this order must stay in
    // step with the proxy selection in AppDomainExtensionManager.
    if (uiFunction is IDtmUiFunctionNonModal nonModalFunction)
    {
      if (uiFunction is IDtmUiFunctionModal)
      {
        return new DtmUiFunctionDualModeMarshaller(nonModalFunction);
      }

      return new DtmUiFunctionNonModalMarshaller(nonModalFunction);
    }

    if (uiFunction is IDtmUiFunctionModal modalFunction)
    {
      return new DtmUiFunctionModalMarshaller(modalFunction);
    }

    if (uiFunction is IDtmUiControlFunction controlFunction)
    {
      return new DtmUiControlFunctionMarshaller(controlFunction);
    }

    return new DtmUiFunctionMarshaller(uiFunction);
  }

  public IDtmRemoteable CreateDtmMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> dtmRef)
  {
    if (dtmRef == null)
    {
      throw new ArgumentNullException(nameof(dtmRef));
    }

    var dtmObjectRef = dtmRef.Get();
    var loadingInfo = new DtmObjectLoadingInfo { DtmRootPath = dtmRootPath, DtmObjectRef = dtmObjectRef };
    IDtm dtm = _interactionManager.LoadDtm(loadingInfo);
    dtmRootPath = loadingInfo.DtmRootPath;
    return new DtmMarshaller(dtm);
  }

  public IDtmInfoBuilderRemoteable CreateDtmInfoBuilderMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> dtmInfoRef)
  {
    if (dtmInfoRef == null)
    {
      throw new ArgumentNullException(nameof(dtmInfoRef));
    }

    var dtmObjectRef = dtmInfoRef.Get();
    var loadingInfo = new DtmObjectLoadingInfo { DtmRootPath = dtmRootPath, DtmObjectRef = dtmObjectRef };
    IDtmInfoBuilder dtmInfoBuilder = _interactionManager.LoadDtmInfoBuilder(loadingInfo);
    dtmRootPath = loadingInfo.DtmRootPath;
    return new DtmInfoBuilderMarshaller(dtmInfoBuilder);
  }

  public IStaticFunctionRemoteable CreateStaticFunctionMarshaller(ref string dtmRootPath, ParameterCarrier<DynamicClassReference> staticFunctionRef)
  {
    if (staticFunctionRef == null)
    {
      throw new ArgumentNullException(nameof(staticFunctionRef));
    }

    var dtmObjectRef = staticFunctionRef.Get();
    var loadingInfo = new DtmObjectLoadingInfo { DtmRootPath = dtmRootPath, DtmObjectRef = dtmObjectRef };
    IStaticFunction staticFunction = _interactionManager.LoadStaticFunction(loadingInfo);
    dtmRootPath = loadingInfo.DtmRootPath;
    return new StaticFunctionMarshaller(staticFunction);
  }

  public IntPtr CreateClientWindow(IDtmUiControlFunctionRemoteable dtmUiControlFunction)
  {
    if (dtmUiControlFunction == null)
    {
      throw new ArgumentNullException(nameof(dtmUiControlFunction));
    }

    // The control is created here, in this domain, and its host exposes a native window handle
    // that crosses the domain boundary as an IntPtr.
    var host = WpfHost.WrapDtmUiControl(dtmUiControlFunction.CreateControl(), GetType().Name);
    lock (_hostsLock)
    {
      // Adding the same marshaller twice throws, so each control function has at most one open
      // window.
      _hosts.Add(dtmUiControlFunction, host);
    }

    return host.HwndSourceHandle;
  }

  public override object InitializeLifetimeService()
  {
    // A null lease keeps this remoting object alive until its domain is unloaded, instead of
    // letting it expire after the default idle time.
    return null;
  }

  public void CloseClientWindow(IDtmUiFunctionRemoteable marshaller)
  {
    WpfHost host;
    lock (_hostsLock)
    {
      // Throws KeyNotFoundException for a marshaller that has no open window.
      host = _hosts[marshaller];
      _hosts.Remove(marshaller);
    }

    host.Dispose();
  }

  private static void CleanupThirdPartyComponents()
  {
    try
    {
      // Any failure is swallowed so that Dispose still completes.
      CleanupSystemParameter2();
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Uses reflection on private fields to dispose the message window held by the shell library's
  /// per-thread SystemParameters2 singleton; if the assembly, a field or the singleton is missing,
  /// it returns without doing anything.
  /// </summary>
  private static void CleanupSystemParameter2()
  {
    try
    {
      var shellAssembly = VersionNeutralAssemblyCache.TryGetAssembly(WindowsShellAssemblyName);
      if (shellAssembly == null)
      {
        return;
      }

      var systemParametersType = shellAssembly.GetType("Microsoft.Windows.Shell.SystemParameters2", false);
      var singletonField = systemParametersType.GetField("_threadLocalSingleton", BindingFlags.Static | BindingFlags.NonPublic);
      if (singletonField == null)
      {
        return;
      }

      var messageHwndField = systemParametersType.GetField("_messageHwnd", BindingFlags.Instance | BindingFlags.NonPublic);
      if (messageHwndField == null)
      {
        return;
      }

      var singleton = singletonField.GetValue(null);
      if (singleton == null)
      {
        return;
      }

      if (messageHwndField.GetValue(singleton) is IDisposable messageHwnd)
      {
        messageHwnd.Dispose();
      }
    }
    catch (Exception)
    {
    }
  }

  private Assembly CurrentDomainOnAssemblyResolve(object sender, ResolveEventArgs args)
  {
    return VersionSensitiveAssemblyCache.TryGetAssembly(new AssemblyName(args.Name));
  }

  private static readonly AssemblyName WindowsShellAssemblyName = 
    new("Microsoft.Windows.Shell, Version=3.5.41019.1, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
}
