/*
 * Loads DTMs, info builders, UI functions and static functions into separate application domains
 * and returns local proxies inside lifetime wrappers. For each request, the configured creation
 * mode picks a loader that lives in another domain: one shared loader, a new loader per object, or
 * one loader per DTM root path. The loader builds a marshaller inside its domain, and the manager
 * wraps that marshaller in a proxy. The manager also records which loader created each UI
 * function, so control windows are opened and closed in that loader's domain. Dispose disposes the
 * recorded loaders and then unloads every domain this manager created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using AppDomainExtension.Carriers.Parameter;
using AppDomainExtension.Configuration;
using AppDomainExtension.LifetimeWrapper;
using AppDomainExtension.ObjectLoader;
using Fdt.ClrExtension;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;
using Fdt.InteractionManagement.Configuration;
using OEMFDTContainer.Runtime.Utilities;

namespace AppDomainExtension;

public sealed class AppDomainExtensionManager : IObjectLoader, IDisposable
{
  /// <summary>
  /// Created on the first request in SharedAppDomain mode and reused after that; like every other
  /// loader, it is also recorded in _objectLoaders.
  /// </summary>
  private IAppDomainObjectLoader _sharedAppDomainObjectLoader;
  private readonly AppDomainExtensionConfiguration _configuration;
  private readonly InteractionManagerConfiguration _interactionManagerConfiguration;
  /// <summary>
  /// Every domain and loader created is recorded here under _loadersLock so that Dispose can find
  /// them.
  /// </summary>
  private readonly List<AppDomain> _appDomains = new List<AppDomain>();
  private readonly List<IAppDomainObjectLoader> _objectLoaders = new List<IAppDomainObjectLoader>();
  private readonly object _loadersLock = new object();
  /// <summary>
  /// Used only in OneAppDomainPerDtm mode; it is keyed by the root path as passed in, before the
  /// loader may rewrite it.
  /// </summary>
  private readonly Dictionary<string, IAppDomainObjectLoader> _dtmRootPathObjectLoaderMap = new Dictionary<string, IAppDomainObjectLoader>();
  /// <summary>
  /// Maps a UI function proxy's Id to the loader that created it; guarded by _uiFunctionsLock.
  /// </summary>
  private readonly Dictionary<Guid, IAppDomainObjectLoader> _uiFunctionObjectLoaderMap = new Dictionary<Guid, IAppDomainObjectLoader>();
  private readonly object _uiFunctionsLock = new object();

  public AppDomainExtensionManager(AppDomainExtensionConfiguration appDomainExtensionConfiguration,
    InteractionManagerConfiguration interactionManagerConfiguration)
  {
    _configuration = appDomainExtensionConfiguration;
    _interactionManagerConfiguration = interactionManagerConfiguration;

    // Registers the assembly resolve fallback in the current domain before any object is loaded.
    InitializeAppDomainExtensionManager();
  }

  private IAppDomainObjectLoader GetObjectLoader(DtmObjectLoadingInfo objectLoadingInfo)
  {
    // AppDomainCreationMode.Off, or any value not listed, reaches the default branch and throws,
    // so this manager only works with the three modes that create domains.
    switch (_configuration.AppDomainCreationMode)
    {
      case AppDomainCreationMode.SharedAppDomain:
        return _sharedAppDomainObjectLoader ?? (_sharedAppDomainObjectLoader = CreateNewAppDomainAndLoader());
      case AppDomainCreationMode.OneAppDomainPerFdtObject:
        return CreateNewAppDomainAndLoader();
      case AppDomainCreationMode.OneAppDomainPerDtm:
        return FindObjectLoaderOrCreateNew(objectLoadingInfo);
      default:
        throw new InvalidOperationException("The configured app domain creation mode is not supported.");
    }
  }

  private IAppDomainObjectLoader FindObjectLoaderOrCreateNew(DtmObjectLoadingInfo objectLoadingInfo)
  {
    var dtmRootPath = objectLoadingInfo.DtmRootPath;
    if (_dtmRootPathObjectLoaderMap.TryGetValue(dtmRootPath, out var objectLoader))
    {
      return objectLoader;
    }

    // The first request for a root path creates a domain; later requests with the same path string
    // reuse its loader.
    objectLoader = CreateNewAppDomainAndLoader();
    _dtmRootPathObjectLoaderMap.Add(dtmRootPath, objectLoader);
    return objectLoader;
  }

  private IAppDomainObjectLoader CreateNewAppDomainAndLoader()
  {
    var appDomain = AppDomain.CreateDomain("AppDomainExtensionManager");
    lock (_loadersLock)
    {
      _appDomains.Add(appDomain);
    }

    // Instantiates AppDomainObjectLoader inside the new domain; because it derives from
    // MarshalByRefObject, the caller gets a remoting proxy, and every later call runs in that
    // domain.
    var objectLoader = (IAppDomainObjectLoader)appDomain.CreateInstanceAndUnwrap(
      typeof(AppDomainObjectLoader).Assembly.FullName,
      typeof(AppDomainObjectLoader).FullName);
    // Must come before any Create call, because it builds the loader's interaction manager, which
    // each marshaller method uses.
    objectLoader.Initialize(ParameterCarrierFactory.Create<InteractionManagerConfiguration>(_interactionManagerConfiguration));

    lock (_loadersLock)
    {
      _objectLoaders.Add(objectLoader);
    }

    return objectLoader;
  }

  public void Dispose()
  {
    // Loaders are disposed first because calls to objects in a domain that has already been
    // unloaded fail.
    CleanupObjectLoaders();
    UnloadAppDomains();
  }

  public IDtm CreateDtmProxy(DtmObjectLoadingInfo objectLoadingInfo)
  {
    var dtmRef = ParameterCarrierFactory.Create<DynamicClassReference>(objectLoadingInfo.DtmObjectRef);
    var dtmRootPath = objectLoadingInfo.DtmRootPath;
    // The loader may rewrite dtmRootPath while loading; the new value comes back through the ref
    // parameter and is copied onto objectLoadingInfo for the caller.
    IDtmRemoteable marshaller = GetObjectLoader(objectLoadingInfo).CreateDtmMarshaller(ref dtmRootPath, dtmRef);
    objectLoadingInfo.DtmRootPath = dtmRootPath;
    return new DtmLifetimeWrapper(new DtmProxy(marshaller));
  }

  public IDtmInfoBuilder CreateDtmInfoBuilderProxy(DtmObjectLoadingInfo objectLoadingInfo)
  {
    var dtmInfoRef = ParameterCarrierFactory.Create<DynamicClassReference>(objectLoadingInfo.DtmObjectRef);
    var dtmRootPath = objectLoadingInfo.DtmRootPath;
    IDtmInfoBuilderRemoteable marshaller = GetObjectLoader(objectLoadingInfo).CreateDtmInfoBuilderMarshaller(ref dtmRootPath, dtmInfoRef);
    objectLoadingInfo.DtmRootPath = dtmRootPath;
    return new DtmInfoBuilderLifetimeWrapper(new DtmInfoBuilderProxy(marshaller));
  }

  public IDtmUiFunction CreateDtmUiFunctionProxy(DtmObjectLoadingInfo objectLoadingInfo)
  {
    var dtmUiRef = ParameterCarrierFactory.Create<DynamicClassReference>(objectLoadingInfo.DtmObjectRef);
    var dtmRootPath = objectLoadingInfo.DtmRootPath;
    var objectLoader = GetObjectLoader(objectLoadingInfo);
    IDtmUiFunctionRemoteable marshaller = objectLoader.CreateDtmUiFunctionMarshaller(ref dtmRootPath, dtmUiRef);
    objectLoadingInfo.DtmRootPath = dtmRootPath;

    DtmUiFunctionProxy proxy;
    DtmUiFunctionLifetimeWrapper lifetimeWrapper;
    // Dual-mode marshallers implement both the non-modal and modal interfaces, so that case is
    // tested inside the non-modal branch, ahead of the modal-only branch; reordering would give
    // them a single-mode proxy.
    if (marshaller is IDtmUiFunctionNonModalRemoteable nonModalMarshaller)
    {
      if (nonModalMarshaller is IDtmUiFunctionModalRemoteable)
      {
        var dualModeProxy = new DtmUiFunctionDualModeProxy(nonModalMarshaller);
        proxy = dualModeProxy;
        lifetimeWrapper = new DtmUiFunctionDualModeLifetimeWrapper(dualModeProxy);
      }
      else
      {
        var nonModalProxy = new DtmUiFunctionNonModalProxy(nonModalMarshaller);
        proxy = nonModalProxy;
        lifetimeWrapper = new DtmUiFunctionNonModalLifetimeWrapper(nonModalProxy);
      }
    }
    else if (marshaller is IDtmUiFunctionModalRemoteable modalMarshaller)
    {
      var modalProxy = new DtmUiFunctionModalProxy(modalMarshaller);
      proxy = modalProxy;
      lifetimeWrapper = new DtmUiFunctionModalLifetimeWrapper(modalProxy);
    }
    else if (marshaller is IDtmUiControlFunctionRemoteable controlMarshaller)
    {
      var controlProxy = new DtmUiControlFunctionProxy(controlMarshaller);
      proxy = controlProxy;
      lifetimeWrapper = new DtmUiControlFunctionLifetimeWrapper(controlProxy);
    }
    else
    {
      proxy = new DtmUiFunctionProxy(marshaller);
      lifetimeWrapper = new DtmUiFunctionLifetimeWrapper(proxy);
    }

    lock (_uiFunctionsLock)
    {
      // Dictionary.Add throws if a proxy with the same Id is already registered; the entry stays
      // until CloseDtmUiFunctionControl removes it.
      _uiFunctionObjectLoaderMap.Add(proxy.Id, objectLoader);
    }

    return lifetimeWrapper;
  }

  public IStaticFunction CreateStaticFunctionProxy(DtmObjectLoadingInfo objectLoadingInfo)
  {
    var staticFunctionRef = ParameterCarrierFactory.Create<DynamicClassReference>(objectLoadingInfo.DtmObjectRef);
    var dtmRootPath = objectLoadingInfo.DtmRootPath;
    IStaticFunctionRemoteable marshaller = GetObjectLoader(objectLoadingInfo).CreateStaticFunctionMarshaller(ref dtmRootPath, staticFunctionRef);
    objectLoadingInfo.DtmRootPath = dtmRootPath;
    return new StaticFunctionLifetimeWrapper(new StaticFunctionProxy(marshaller));
  }

  public object CreateDtmUiFunctionControl(IDtmUiFunction dtmUiFunction)
  {
    // Only wrappers made from a control marshaller are accepted, because only their marshaller can
    // build a control.
    if (!(dtmUiFunction is DtmUiControlFunctionLifetimeWrapper lifetimeWrapper))
    {
      throw new ArgumentException("The UI Function should be a Lifetime Wrapper here.", nameof(dtmUiFunction));
    }

    var proxy = lifetimeWrapper.Proxy;
    var controlFunction = (IDtmUiControlFunctionRemoteable)lifetimeWrapper.Proxy.WrappedMarshaller;
    IAppDomainObjectLoader objectLoader;
    lock (_uiFunctionsLock)
    {
      // Throws KeyNotFoundException if CloseDtmUiFunctionControl has already removed this entry.
      objectLoader = _uiFunctionObjectLoaderMap[proxy.Id];
    }

    // The window is built in the loader's domain, and the IntPtr handle it returns is boxed into
    // the object result.
    return objectLoader.CreateClientWindow(controlFunction);
  }

  public void CloseDtmUiFunctionControl(IDtmUiFunction dtmUiFunction)
  {
    if (!(dtmUiFunction is DtmUiControlFunctionLifetimeWrapper lifetimeWrapper))
    {
      throw new ArgumentException("The UI Function should be a Lifetime Wrapper here.", nameof(dtmUiFunction));
    }

    var proxy = lifetimeWrapper.Proxy;
    var controlFunction = (IDtmUiControlFunctionRemoteable)lifetimeWrapper.Proxy.WrappedMarshaller;
    IAppDomainObjectLoader objectLoader;
    lock (_uiFunctionsLock)
    {
      var id = proxy.Id;
      objectLoader = _uiFunctionObjectLoaderMap[id];
      // Once the entry is removed, a later create or close call for the same proxy throws.
      _uiFunctionObjectLoaderMap.Remove(id);
    }

    // This is the same marshaller that was passed when the window was created, since the loader
    // keys its hosts by it.
    objectLoader.CloseClientWindow(controlFunction);
  }

  public void ChangeCulture(CultureInfo culture)
  {
    throw new NotSupportedException();
  }

  private void CleanupObjectLoaders()
  {
    if (_sharedAppDomainObjectLoader != null)
    {
      _sharedAppDomainObjectLoader.Dispose();
      _sharedAppDomainObjectLoader = null;
    }

    List<IAppDomainObjectLoader> objectLoaders;
    lock (_loadersLock)
    {
      // Copies and clears the list under the lock, then disposes outside it, so remote Dispose
      // calls never hold _loadersLock.
      objectLoaders = new List<IAppDomainObjectLoader>(_objectLoaders);
      _objectLoaders.Clear();
    }

    foreach (var objectLoader in objectLoaders)
    {
      objectLoader.Dispose();
    }
  }

  private void UnloadAppDomains()
  {
    List<AppDomain> appDomains;
    lock (_loadersLock)
    {
      appDomains = new List<AppDomain>(_appDomains);
      _appDomains.Clear();
    }

    foreach (var appDomain in appDomains)
    {
      try
      {
        // A domain that cannot be unloaded is skipped, so the remaining domains are still
        // unloaded.
        AppDomain.Unload(appDomain);
      }
      catch (CannotUnloadAppDomainException)
      {
      }
    }
  }

  private void InitializeAppDomainExtensionManager()
  {
    AppDomain.CurrentDomain.AssemblyResolve += CurrentDomainOnAssemblyResolve;
  }

  /// <summary>
  /// Handles failed assembly loads in the current domain by looking up the requested name in
  /// VersionSensitiveAssemblyCache.
  /// </summary>
  private Assembly CurrentDomainOnAssemblyResolve(object sender, ResolveEventArgs args)
  {
    return VersionSensitiveAssemblyCache.TryGetAssembly(new AssemblyName(args.Name));
  }
}
