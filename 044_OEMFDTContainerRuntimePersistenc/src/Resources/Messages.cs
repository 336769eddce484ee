/*
 * Exposes the persistence binder and type-info messages as properties. Each property looks its
 * text up by key in this assembly's resources, in the culture set in Culture.
 */
namespace RuntimeFrame.Persistence
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   Strongly typed access to the messages of the persistence type binders and type-info providers.
    /// </summary>
    internal class Messages
    {
        /// <summary>
        /// Created on first use by ResourceManager and then reused for every message.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// The base name is the class's full name, "RuntimeFrame.Persistence.Messages", so the
        /// resources must be embedded under that name.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager(typeof(Messages).FullName, typeof(Messages).Assembly));

        /// <summary>
        /// While this is null, ResourceManager uses the current UI culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string InvalidHexString => ResourceManager.GetString("InvalidHexString", Culture);

        internal static string PublicKeytoken => ResourceManager.GetString("PublicKeytoken", Culture);

        internal static string WrongPublicKeyToken => ResourceManager.GetString("WrongPublicKeyToken", Culture);

        internal static string ForbiddenFDT2XSerialization => ResourceManager.GetString("ForbiddenFDT2XSerialization", Culture);

        internal static string InvalidFdtVersionError => ResourceManager.GetString("InvalidFdtVersionError", Culture);
    }
}
