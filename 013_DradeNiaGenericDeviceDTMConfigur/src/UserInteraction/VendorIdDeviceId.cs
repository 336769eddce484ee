namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// A vendor ID and device ID pair given to the -DELETE command.
    /// </summary>
    internal class VendorIdDeviceId
    {
        internal string VendorId { get; set; }

        internal string DeviceId { get; set; }
    }
}
