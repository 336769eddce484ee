using OEMFDTContainer.Runtime;

/// <summary>
/// Type binder for the bus address type.
/// </summary>
internal sealed class AddressTypeBinder : NamedTypeBinder
{
    /// <summary>
    /// Maps the stored name of the bus address type to BusAddress.
    /// </summary>
    public AddressTypeBinder()
        : base(StringDecoder.DecodeString(1298146868), typeof(BusAddress))
    {
    }
}
