using System.Globalization;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    /// <summary>
    /// Accessor of the obfuscated message strings. The decoder and its resource are not part of
    /// the sources, so a string is given back as its id.
    /// </summary>
    internal static class LocalizedMessages
    {
        public static string cb(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Obfuscated resource constants; without their decoder each one is its own id.
    /// </summary>
    internal static class ResourceConstants
    {
        public static readonly string ct = nameof(ct);

        public static readonly string ComponentName_DTC = nameof(ComponentName_DTC);
    }
}
