namespace OEMFDTContainer.Runtime.Persistence.Version300.TypeInfoProviders;

using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// This class is used to serialize and deserialize <see cref="TypeInfo"/> instances for
/// FDT 1.2.x instances.
/// </summary>
public sealed class Fdt12XTypeInfoProvider : TypeInfoProvider
{
    /// <summary>
    /// The dtm prog id.
    /// </summary>
    private string dtmProgID;

    /// <summary>
    /// The device type info.
    /// </summary>
    private string xmlDeviceTypeInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="Fdt12XTypeInfoProvider"/> class.
    /// </summary>
    public Fdt12XTypeInfoProvider()
    {
    }

    /// <summary>
    /// Gets the DTM's ProgID value.
    /// </summary>
    public string DtmProgId
    {
        get { return this.dtmProgID; }
    }

    /// <summary>
    /// Sets the dtm prog id.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetDtmProgID(string value)
    {
        this.dtmProgID = value;
    }

    /// <summary>
    /// Gets the XML device type info.
    /// </summary>
    /// <remarks>
    /// This property is currently used to store the information about the
    /// pattern available for a given back-end object. This is a temporary
    /// solution unit the peristence schema will not be extended to support
    /// an explicit storage of the pattern information.
    /// </remarks>
    public string XmlDeviceTypeInfo
    {
        get { return this.xmlDeviceTypeInfo; }
    }

    /// <summary>
    /// Sets the XML device type info.
    /// </summary>
    /// <param name="value">The value to be set at the property.</param>
    private void SetXmlDeviceTypeInfo(string value)
    {
        this.xmlDeviceTypeInfo = value;
    }

    /// <inheritudoc />
    public override void Serialize(IFormatter formatter, Stream stream)
    {
        // Note: The wrapping of the error to return is done in the client class.

        formatter.Serialize(stream, this.DtmType);
        formatter.Serialize(stream, this.DtmProgId);
        formatter.Serialize(stream, this.XmlDeviceTypeInfo);
        formatter.Serialize(stream, this.SupportedFdtVersion);
    }

    /// <inheritudoc />
    public override void Deserialize(FDTVersion fdtVersion, IFormatter formatter, Stream stream)
    {
        // Note: The wrapping of the error to return is done in the client class.

        this.DtmType = (Fdt.Dtm.DtmCategory)formatter.Deserialize(stream);
        this.SetDtmProgID((string)formatter.Deserialize(stream));
        this.SetXmlDeviceTypeInfo((string)formatter.Deserialize(stream));

        try
        {
            var supportedFdtVersion = (FDTVersion)formatter.Deserialize(stream);

            this.SupportedFdtVersion = this.FdtVersionFixup(supportedFdtVersion);
        }
        catch (TargetInvocationException)
        {
            // Ignore if no byte information was found.
            this.SupportedFdtVersion = fdtVersion;
        }
    }

    /// <summary>
    /// Checks the given parameter if it is not <tt>null</tt>
    /// and has a <tt>Major</tt> value not equal 0.
    /// </summary>
    /// <param name="fdtVersion">The FDT version to check.</param>
    /// <returns>The <tt>FDTVersion</tt> to be used.</returns>
    private FDTVersion FdtVersionFixup(FDTVersion fdtVersion)
    {
        if (fdtVersion == null || fdtVersion.Major == 0)
        {
            return FDTVersion.FdtVersion12;
        }

        return fdtVersion;
    }
}
