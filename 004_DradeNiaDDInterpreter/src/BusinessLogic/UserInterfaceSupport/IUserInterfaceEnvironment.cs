using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Interface for the user interface Environment
    /// </summary>
    [ComVisible(true)]
    [Guid("C83CEFDF-8DC8-4e4d-B22A-876CB2687271")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IUserInterfaceEnvironment
    {
        /// <summary>
        /// Access to the interpreter infrastructure.
        /// </summary>
        IInterpreterInfrastructure InterpreterInfrastructure { get; }

        /// <summary>
        /// Access to the language service.
        /// </summary>
        ILanguageService LanguageService { get; }
 
        /// <summary>
        /// Access to the settings.
        /// </summary>
        ISettings Settings { get; }
    }
}
