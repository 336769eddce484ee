namespace AppDomainExtension.ObjectLoader;

internal interface IDtmInfoBuilderRemoteable : IRemoteable
{
}

internal interface IStaticFunctionRemoteable : IRemoteable
{
}

internal interface IDtmUiFunctionRemoteable : IRemoteable
{
}

internal interface IDtmUiFunctionModalRemoteable : IDtmUiFunctionRemoteable
{
}

internal interface IDtmUiFunctionNonModalRemoteable : IDtmUiFunctionRemoteable
{
}

/// <summary>
/// CreateControl runs in the child domain only (the loader calls it on its own marshaller); the
/// control never crosses the boundary, its host window's handle does.
/// </summary>
internal interface IDtmUiControlFunctionRemoteable : IDtmUiFunctionRemoteable
{
  object CreateControl();
}
