namespace OEMFDTContainer.Runtime.Persistence.Version300.TypeInfoProviders;

using System;
using System.IO;
using System.Runtime.Serialization;
using Fdt.Dtm;
using RuntimeFrame.Persistence;
using OEMFDTContainer.Runtime.Persistence.Version300;

/// <summary>
/// This class is a base clas used for TypeInfo providers.
/// </summary>
public abstract class TypeInfoProvider
{
    /// <summary>
    /// The Dtm type.
    /// </summary>
    private DtmCategory dtmType;

    /// <summary>
    /// The supported FDT version.
    /// </summary>
    private FDTVersion supportedFdtVersion;

    /// <summary>
    /// Gets the DTM type.
    /// </summary>
    public DtmCategory DtmType
    {
        get { return this.dtmType; }

        protected set { this.dtmType = value; }
    }

    /// <summary>
    /// Gets the supported FDT version with the specified property state settings.
    /// </summary>
    public FDTVersion SupportedFdtVersion
    {
        get { return this.supportedFdtVersion; }

        protected set { this.supportedFdtVersion = value; }
    }

    /// <summary>
    /// Factory create method.
    /// </summary>
    /// <param name="fdtVersion">The FDT version.</param>
    /// <param name="formatter">The formatter.</param>
    /// <param name="stream">The stream.</param>
    /// <returns>A new created <see cref="TypeInfoProvider"/> derived class instance.</returns>
    public static TypeInfoProvider Create(FDTVersion fdtVersion, IFormatter formatter, Stream stream)
    {
        if (fdtVersion.IsFdt2X)
        {
            var typeInfo = new Fdt2TypeInfoProvider();
            typeInfo.Deserialize(fdtVersion, formatter, stream);

            return typeInfo;
        }

        if (fdtVersion.IsFdt12X)
        {
            var typeInfo = new Fdt12XTypeInfoProvider();
            typeInfo.Deserialize(fdtVersion, formatter, stream);

            return typeInfo;
        }

        // Handling of unknown FDT version.
        throw new NotSupportedException(string.Format(Messages.InvalidFdtVersionError, fdtVersion));
    }

    /// <summary>
    /// Serialize type info object.
    /// </summary>
    /// <param name="formatter">The formatter to use.</param>
    /// <param name="stream">The stream to use.</param>
    public abstract void Serialize(IFormatter formatter, Stream stream);

    /// <summary>
    /// Deserialize method.
    /// </summary>
    /// <param name="fdtVersion">The FDT version.</param>
    /// <param name="formatter">The formatter.</param>
    /// <param name="stream">The stream.</param>
    public abstract void Deserialize(FDTVersion fdtVersion, IFormatter formatter, Stream stream);
}
