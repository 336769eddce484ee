/*
 * Reads the project conversion's error message texts from the resources named after this class's
 * full name. It uses one ResourceManager, created on first use and then reused. Each property
 * looks up its name under Culture, and while Culture is null the current UI culture applies.
 */
namespace Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   Strongly typed access to the error messages of the project conversion.
    /// </summary>
    internal class Backup
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager(typeof(Backup).FullName, typeof(Backup).Assembly));

        /// <summary>
        /// Null by default, which makes each lookup use the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string ErrorMessage_DtmEngineeringDataRead => ResourceManager.GetString("ErrorMessage_DtmEngineeringDataRead", Culture);

        internal static string ErrorMessageTopologyNodeEngineeringDataRead => ResourceManager.GetString("ErrorMessageTopologyNodeEngineeringDataRead", Culture);

        internal static string ErrorMessageReadProject => ResourceManager.GetString("ErrorMessageReadProject", Culture);

        internal static string ErrorMessageTypeInfoProviderConversion => ResourceManager.GetString("ErrorMessageTypeInfoProviderConversion", Culture);
    }
}
