namespace BasicComponents.BasicDeviceModel
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                    _resourceManager = new ResourceManager("BasicComponents.BasicDeviceModel.Resources", typeof(Resources).Assembly);
                return _resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string DeviceReplicationValueNotAvailable
        {
            get { return ResourceManager.GetString("DeviceReplicationValueNotAvailable", Culture); }
        }

        internal static string HourRangeExceeded
        {
            get { return ResourceManager.GetString("HourRangeExceeded", Culture); }
        }

        internal static string InvalidBitlengthSpecified
        {
            get { return ResourceManager.GetString("InvalidBitlengthSpecified", Culture); }
        }

        internal static string MillisecondRangeExceeded
        {
            get { return ResourceManager.GetString("MillisecondRangeExceeded", Culture); }
        }

        internal static string MinuteRangeExceeded
        {
            get { return ResourceManager.GetString("MinuteRangeExceeded", Culture); }
        }

        internal static string NanosecondRangeExceeded
        {
            get { return ResourceManager.GetString("NanosecondRangeExceeded", Culture); }
        }

        internal static string ParameterWriteProtected
        {
            get { return ResourceManager.GetString("ParameterWriteProtected", Culture); }
        }

        internal static string RangeInvalidCheckSettings
        {
            get { return ResourceManager.GetString("RangeInvalidCheckSettings", Culture); }
        }

        internal static string SecondRangeExceeded
        {
            get { return ResourceManager.GetString("SecondRangeExceeded", Culture); }
        }

        internal static string ValueNotAvailable
        {
            get { return ResourceManager.GetString("ValueNotAvailable", Culture); }
        }

        internal static string ValueSignShouldBeEqual
        {
            get { return ResourceManager.GetString("ValueSignShouldBeEqual", Culture); }
        }
    }
}
