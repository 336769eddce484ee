using System;
using System.Collections.Generic;
using System.Linq;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.Runtime;

internal sealed class InteropFactoryRegistry<TFactory>
        where TFactory : IDtmInteropFactory
{
    private readonly IBaseAspects _aspects;
    private readonly List<TFactory> _factories;

    public InteropFactoryRegistry(IBaseAspects aspects)
    {
        _aspects = aspects ?? throw new ArgumentNullException(@"aspects");
        _factories = new List<TFactory>();
    }

    /// <summary>
    /// The type must have a public parameterless constructor and implement TFactory, otherwise creation
    /// or the cast throws.
    /// </summary>
    public void RegisterFactory(Type type)
    {
        var factory = (TFactory)Activator.CreateInstance(type);
        factory.Initialize(_aspects);
        _factories.Add(factory);
    }

    /// <summary>
    /// Returns default(TFactory) when no factory handles the version; with several matches the earliest
    /// registered wins.
    /// </summary>
    public TFactory GetFactory(int sourceFdtVersion)
    {
        return _factories.FirstOrDefault(factory => factory.SourceFdtVersion == sourceFdtVersion);
    }
}
