// Stand-in for the container engine (RuntimeFrame): the members of the engine's type information
// and aspects that the DTM interop parts (032, 033, 034) read, added to the shared stand-in
// classes.
using Fdt.Dtm;

namespace OEMFDTContainer.Runtime
{
    public partial interface ITypeInfoProviderFdt1
    {
        /// <summary>The format of the FDT 1.2 DTM's current data set, if known.</summary>
        DatasetFormat CurrentDataSetFormat { get; }
    }

    public sealed partial class TypeInfoProviderFdt1
    {
        public DatasetFormat CurrentDataSetFormat { get; set; }
    }

    public partial interface IBaseAspects
    {
        ISettingsAspect Settings { get; }
    }

    public partial class BaseAspects
    {
        public ISettingsAspect Settings => _aspects?.Settings;
    }
}

namespace OEMFDTContainer.DtmRuntime
{
    public partial interface IIocContainer
    {
        /// <summary>Registers a service; an existing registration is replaced when overwrite is true.</summary>
        void RegisterInstance<T>(T instance, bool overwrite);
    }
}
