using OEMFDTContainer.Runtime;

/// <summary>
/// Type binder for the DTM type.
/// </summary>
internal sealed class DtmTypeBinder : NamedTypeBinder
{
    /// <summary>
    /// Maps the stored name of the DTM type to DTMType.
    /// </summary>
    public DtmTypeBinder()
        : base(StringDecoder.DecodeString(1298147085), typeof(DTMType))
    {
    }
}
