/*
 * Marshallers for the DTM function objects. Each one wraps its FDT interface in a
 * RemoteableMarshaller and implements the remoteable interface of the matching kind. Only the
 * control function adds a call, CreateControl, which is forwarded to the wrapped object. The
 * others rely on the base class for holding and releasing the object.
 */
using Fdt.Dtm;
using Fdt.Dtm.Ui;

namespace AppDomainExtension.ObjectLoader;

internal sealed class DtmInfoBuilderMarshaller : RemoteableMarshaller<IDtmInfoBuilder>, IDtmInfoBuilderRemoteable
{
  public DtmInfoBuilderMarshaller(IDtmInfoBuilder dtmInfoBuilder) : base(dtmInfoBuilder)
  {
  }
}

internal sealed class StaticFunctionMarshaller : RemoteableMarshaller<IStaticFunction>, IStaticFunctionRemoteable
{
  public StaticFunctionMarshaller(IStaticFunction staticFunction) : base(staticFunction)
  {
  }
}

internal class DtmUiFunctionMarshaller : RemoteableMarshaller<IDtmUiFunction>, IDtmUiFunctionRemoteable
{
  public DtmUiFunctionMarshaller(IDtmUiFunction uiFunction) : base(uiFunction)
  {
  }
}

internal sealed class DtmUiFunctionModalMarshaller : DtmUiFunctionMarshaller, IDtmUiFunctionModalRemoteable
{
  public DtmUiFunctionModalMarshaller(IDtmUiFunctionModal uiFunction) : base(uiFunction)
  {
  }
}

internal sealed class DtmUiFunctionNonModalMarshaller : DtmUiFunctionMarshaller, IDtmUiFunctionNonModalRemoteable
{
  public DtmUiFunctionNonModalMarshaller(IDtmUiFunctionNonModal uiFunction) : base(uiFunction)
  {
  }
}

/// <summary>A function that can be shown both modal and non-modal.</summary>
internal sealed class DtmUiFunctionDualModeMarshaller : DtmUiFunctionMarshaller, IDtmUiFunctionNonModalRemoteable, IDtmUiFunctionModalRemoteable
{
  /// <summary>
  /// The constructor takes a non-modal function, but the class implements both the non-modal and
  /// the modal remoteable interfaces.
  /// </summary>
  public DtmUiFunctionDualModeMarshaller(IDtmUiFunctionNonModal uiFunction) : base(uiFunction)
  {
  }
}

internal sealed class DtmUiControlFunctionMarshaller : DtmUiFunctionMarshaller, IDtmUiControlFunctionRemoteable
{
  public DtmUiControlFunctionMarshaller(IDtmUiControlFunction uiFunction) : base(uiFunction)
  {
  }

  /// <summary>
  /// The cast holds because the constructor accepts only an IDtmUiControlFunction. After Release,
  /// Wrapped is null and the call throws, so this must run before Release.
  /// </summary>
  public object CreateControl() => ((IDtmUiControlFunction)Wrapped).CreateControl();
}
