namespace OEMFDTContainer.Runtime.Persistence.Version300.TypeInfoProviders;

using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using RuntimeFrame;
using RuntimeFrame.Persistence;

/// <summary>
/// This class is used to serialize and deserialize <see cref="TypeInfo"/> instances for
/// FDT 2.0.x instances.
/// </summary>
public sealed class Fdt2TypeInfoProvider : TypeInfoProvider
{
    /// <summary>
    /// The device icon.
    /// </summary>
    private Icon deviceIcon;

    /// <summary>
    /// The type info.
    /// </summary>
    private Fdt.Dtm.TypeInfo typeInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="Fdt2TypeInfoProvider"/> class.
    /// </summary>
    public Fdt2TypeInfoProvider()
    {
    }

    /// <summary>
    /// Gets the type info of the instance.
    /// </summary>
    public Fdt.Dtm.TypeInfo TypeInfo
    {
        get { return this.typeInfo; }
    }

    /// <summary>
    /// Sets the type info of the instance.
    /// </summary>
    /// <param name="value">The value to upset.</param>
    private void SetTypeInfo(Fdt.Dtm.TypeInfo value)
    {
        this.typeInfo = value;
    }

    /// <summary>
    /// Gets the icon of the device.
    /// </summary>
    public Icon DeviceIcon
    {
        get { return this.deviceIcon; }
    }

    /// <inheritudoc />
    public override void Serialize(IFormatter formatter, Stream stream)
    {
        // Serialization of FDT2.x is not supported anymore, as of the fact that the persistence is
        // realized using the new DTM persistence class.
        throw new InvalidOperationException(Messages.ForbiddenFDT2XSerialization);
    }

    /// <inheritudoc />
    public override void Deserialize(FDTVersion fdtVersion, IFormatter formatter, Stream stream)
    {
        // Note: The wrapping of the error to return is done in the client class.

        this.DtmType = (Fdt.Dtm.DtmCategory)formatter.Deserialize(stream);

        // Note: Instead we have to get the information about the type info object.
        var typeInfoObjectTypeData = (string)formatter.Deserialize(stream);

        var typeInfoDataType = Type.GetType(typeInfoObjectTypeData);

        byte[] typeInfoObjectData = (byte[])formatter.Deserialize(stream);

        // The stored type has to describe a type info object.
        if (typeInfoDataType == null || !typeof(Fdt.Dtm.TypeInfo).IsAssignableFrom(typeInfoDataType))
        {
            throw new SerializationException(
                "The stored type '" + typeInfoObjectTypeData + "' is not a type info type.");
        }

        var typeInfoDataContractSerializer = new DataContractSerializer(typeInfoDataType);

        using (var typeInfoDataMemoryStream = new MemoryStream(typeInfoObjectData, false))
        {
            this.SetTypeInfo(
                (Fdt.Dtm.TypeInfo)typeInfoDataContractSerializer.ReadObject(typeInfoDataMemoryStream));
        }

        var hasIcon = (bool)formatter.Deserialize(stream);
        if (hasIcon)
        {
            this.deviceIcon = (Icon)formatter.Deserialize(stream);
        }

        // Care for the FDT version information.
        this.SupportedFdtVersion = fdtVersion;
    }
}
