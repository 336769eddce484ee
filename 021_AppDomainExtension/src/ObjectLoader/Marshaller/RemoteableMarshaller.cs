using System;
using System.Runtime.Remoting;

namespace AppDomainExtension.ObjectLoader;

/// <summary>
/// Base of the marshallers: holds the FDT object inside its domain with an infinite lease until
/// Release.
/// </summary>
internal abstract class RemoteableMarshaller<T> : MarshalByRefObject, IRemoteable where T : class
{
  protected RemoteableMarshaller(T wrapped)
  {
    Wrapped = wrapped ?? throw new ArgumentNullException(nameof(wrapped));
  }

  protected T Wrapped { get; private set; }

  public void Release()
  {
    if (Wrapped is IDisposable disposable)
    {
      disposable.Dispose();
    }

    Wrapped = null;
    RemotingServices.Disconnect(this);
  }

  public override object InitializeLifetimeService()
  {
    return null;
  }
}
