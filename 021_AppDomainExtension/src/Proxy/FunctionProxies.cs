using System;
using AppDomainExtension.ObjectLoader;
using Fdt.Dtm;
using Fdt.Dtm.Ui;

namespace AppDomainExtension;

internal sealed class DtmInfoBuilderProxy : RemoteProxy<IDtmInfoBuilderRemoteable>, IDtmInfoBuilder
{
  public DtmInfoBuilderProxy(IDtmInfoBuilderRemoteable marshaller) : base(marshaller)
  {
  }
}

internal sealed class StaticFunctionProxy : RemoteProxy<IStaticFunctionRemoteable>, IStaticFunction
{
  public StaticFunctionProxy(IStaticFunctionRemoteable marshaller) : base(marshaller)
  {
  }
}

/// <summary>
/// A UI function in the caller's domain. Its id keys the manager's map from functions to the
/// loader (domain) that owns the marshaller.
/// </summary>
internal class DtmUiFunctionProxy : RemoteProxy<IDtmUiFunctionRemoteable>, IDtmUiFunction
{
  public DtmUiFunctionProxy(IDtmUiFunctionRemoteable marshaller) : base(marshaller)
  {
    WrappedMarshaller = marshaller;
  }

  public Guid Id { get; } = Guid.NewGuid();

  public IDtmUiFunctionRemoteable WrappedMarshaller { get; }
}

internal sealed class DtmUiFunctionModalProxy : DtmUiFunctionProxy, IDtmUiFunctionModal
{
  public DtmUiFunctionModalProxy(IDtmUiFunctionModalRemoteable marshaller) : base(marshaller)
  {
  }
}

internal sealed class DtmUiFunctionNonModalProxy : DtmUiFunctionProxy, IDtmUiFunctionNonModal
{
  public DtmUiFunctionNonModalProxy(IDtmUiFunctionNonModalRemoteable marshaller) : base(marshaller)
  {
  }
}

internal sealed class DtmUiFunctionDualModeProxy : DtmUiFunctionProxy, IDtmUiFunctionNonModal, IDtmUiFunctionModal
{
  public DtmUiFunctionDualModeProxy(IDtmUiFunctionNonModalRemoteable marshaller) : base(marshaller)
  {
  }
}

internal sealed class DtmUiControlFunctionProxy : DtmUiFunctionProxy, IDtmUiControlFunction
{
  public DtmUiControlFunctionProxy(IDtmUiControlFunctionRemoteable marshaller) : base(marshaller)
  {
  }

  /// <summary>
  /// The control cannot cross the domain boundary; the frame asks the object loader for its host
  /// window (IObjectLoader.CreateDtmUiFunctionControl).
  /// </summary>
  public object CreateControl()
  {
    throw new NotSupportedException("The control lives in the DTM's app domain; use IObjectLoader.CreateDtmUiFunctionControl.");
  }
}
