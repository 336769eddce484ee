using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Per-session services and settings, reached through ISession.SessionInfrastructure. That
    /// property is hidden from COM, and this interface has no COM attributes, so only managed
    /// callers can use it. DDFileName and DDFileParentFolderPath give the DD file as a name and its
    /// parent folder, kept apart.
    /// </summary>
    public interface ISessionInfrastructure
    {
        /// <summary>
        /// Gets the interpreter infrastructure.
        /// </summary>
        /// <value>The interpreter infrastructure.</value>
        IInterpreterInfrastructure InterpreterInfrastructure { [PreserveSig]get; }

        /// <summary>
        /// Gets the text service.
        /// </summary>
        /// <value>The text service.</value>
        ILanguageService LanguageService { [PreserveSig]get; }

        /// <summary>
        /// Gets the unit service.
        /// </summary>
        /// <value>Unit service.</value>
        IUnitService UnitService { [PreserveSig]get; }

        /// <summary>
        /// Gets the persistence service.
        /// </summary>
        /// <value>The persistence service.</value>
        IPersistenceService PersistenceService { [PreserveSig]get; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>The settings.</value>
        ISettings Settings { [PreserveSig]get; }

        /// <summary>
        /// Gets the DD name.
        /// </summary>
        /// <value>The DD name.</value>
        string DDFileName { [PreserveSig]get; }

        /// <summary>
        /// Gets the DD path.
        /// </summary>
        /// <value>The DD path.</value>
        string DDFileParentFolderPath { [PreserveSig]get; }
    }
}
