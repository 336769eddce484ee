namespace OEMFDTContainer.Runtime.Persistence.Version300.TypeBinders;

using System;
using System.Collections.Specialized;
using System.Drawing;
using Fdt.Dtm;

/// <summary>
/// The binder used when 3.0 and 3.1.0 engineering data is read: only types of the framework, the
/// drawing library, the FDT common components, the runtime and this assembly may be created.
/// </summary>
public sealed class PersistenceBinder : TypeBinderBase
{
    public PersistenceBinder()
    {
        // Framework assemblies are matched by name and public key token, whatever their version.
        this.AddToWhiteList(typeof(string).Assembly, true, true);
        this.AddToWhiteList(typeof(StringCollection).Assembly, true, true);
        this.AddToWhiteList(typeof(Icon).Assembly, true, true);

        // The FDT components, the runtime and this assembly are matched by their full name.
        this.AddToWhiteList(typeof(DtmCategory).Assembly, false, true);
        this.AddToWhiteList(typeof(BusAddress).Assembly, false, true);
        this.AddToWhiteList(typeof(PersistenceBinder).Assembly, false, true);
    }

    protected override Type BindToTypeUnsafe(string assemblyName, string typeName)
    {
        return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
    }
}
