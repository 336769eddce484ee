using System.Runtime.InteropServices;
using DradeNia.DDInterpreter.BusinessLogic;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Defines the methods to initialize interpreter.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("CFCB5055-D0B2-42e7-BF12-0571289F5328")]
    public interface IInterpreter
    {
        /// <summary>
        /// Gets the main service which gateway for all BusinessLogic functionality
        /// </summary>
        ISessionService SessionService
        {
            // Exposed through a dual COM interface, so both late-bound and vtable clients can use
            // it.
            get;
        }

        /// <summary>
        /// Gets the device catalogue service which is the main gateway for the device catalogue
        /// </summary>
        IDeviceCatalogueService DeviceCatalogueService
        {
            get;
        }

        /// <summary>
        /// Initializes the Interpreter.
        /// </summary>
        /// <param name="defaultDdFolderPath">The path to the folder with the default DDs.</param>
        /// <param name="defaultDdSchemaFolderPath">The path to the IODD1.0.1.xsd Xml schema file to be used as default if DD does not provide a schema.</param>
        /// <param name="defaultLanguageCode">The language code of the system locale in order to display notifications in the appropriate language.</param>
        /// <param name="environment">The application (environment) interface for Interpreter.</param>
        /// <param name="scenario">The scenario in which Interpreter is used, Production or Engineering.</param>
        void Init(string defaultDdFolderPath, string defaultDdSchemaFolderPath,
            uint defaultLanguageCode, IInterpreterEnvironment environment, InterpreterScenario scenario);

        /// <summary>
        /// Terminates the Interpreter.
        /// </summary>
        void Terminate();
    }
}
