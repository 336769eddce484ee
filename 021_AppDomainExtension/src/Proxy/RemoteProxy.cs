using System;
using AppDomainExtension.ObjectLoader;

namespace AppDomainExtension;

/// <summary>
/// Base of the caller-side proxies: holds the remote marshaller and releases it once on Dispose.
/// </summary>
internal abstract class RemoteProxy<TRemoteable> : IDisposable where TRemoteable : class, IRemoteable
{
  protected RemoteProxy(TRemoteable marshaller)
  {
    Marshaller = marshaller ?? throw new ArgumentNullException(nameof(marshaller));
  }

  protected TRemoteable Marshaller { get; private set; }

  public void Dispose()
  {
    var marshaller = Marshaller;
    Marshaller = null;
    marshaller?.Release();
  }
}
