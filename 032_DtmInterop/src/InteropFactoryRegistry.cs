using System;
using System.Collections.Generic;
using System.Linq;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;

internal sealed class InteropFactoryRegistry<T0>
        where T0 : IDtmInteropFactory
{
    private readonly IBaseAspects _aspects;
    private readonly List<T0> _factories;

    public InteropFactoryRegistry(IBaseAspects aspects)
    {
        _aspects = aspects ?? throw new ArgumentNullException(@"aspects");
        _factories = new List<T0>();
    }

    /// <summary>
    /// The type must have a public parameterless constructor and implement T0, otherwise creation
    /// or the cast throws.
    /// </summary>
    public void RegisterFactory(Type type)
    {
        var factory = (T0)Activator.CreateInstance(type);
        factory.Initialize(_aspects);
        _factories.Add(factory);
    }

    /// <summary>
    /// Returns default(T0) when no factory handles the version; with several matches the earliest
    /// registered wins.
    /// </summary>
    public T0 GetFactory(int sourceFdtVersion)
    {
        return _factories.FirstOrDefault(factory => factory.SourceFdtVersion == sourceFdtVersion);
    }
}
