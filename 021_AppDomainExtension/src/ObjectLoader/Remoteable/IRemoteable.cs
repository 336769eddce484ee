namespace AppDomainExtension.ObjectLoader;

/// <summary>
/// An object that lives in a child domain and is reached through a remoting proxy. Release frees
/// the wrapped FDT object and disconnects the remote object, after which calls through the proxy
/// fail.
/// </summary>
internal interface IRemoteable
{
  void Release();
}
