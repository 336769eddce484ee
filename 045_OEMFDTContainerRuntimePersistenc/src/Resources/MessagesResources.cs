/*
 * Exposes the Version400 persistence messages through a lazily created ResourceManager. Its base
 * name is the class's full name, and texts are looked up in the culture set in Culture, or in the
 * current UI culture while Culture is null.
 */
namespace OEMFDTContainer.Runtime.Persistence.Version400.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   Strongly typed access to the messages of the Version400 persistence.
    /// </summary>
    internal class MessagesResources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager(typeof(MessagesResources).FullName, typeof(MessagesResources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string ParameterCouldNotBeEmpty => ResourceManager.GetString("ParameterCouldNotBeEmpty", Culture);
    }
}
