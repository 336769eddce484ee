using System.Runtime.InteropServices;
using System.Collections;

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Represents the settings class.
    /// </summary>
    [ComVisible(true)]
    [Guid("7B21BDA0-A309-4cc8-A018-0DC2AECB7A00")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISettings
    {
        /// <summary>
        /// Gets the additional string settings
        /// </summary>
        /// <value>The additional string settings</value>
        IDictionary AdditionalSettings { [PreserveSig]get; }

        /// <summary>
        /// Gets the config folder path.
        /// </summary>
        /// <value>The config folder path.</value>
        string ConfigFolderPath { [PreserveSig]get; }

        /// <summary>
        /// Gets the DD folder path.
        /// </summary>
        /// <value>The DD folder path.</value>
        string DDFolderPath { [PreserveSig]get; }

        /// <summary>
        /// Gets the DDSchema folder path.
        /// </summary>
        /// <value>The DDSchema folder path.</value>
        string DDSchemaFolderPath { [PreserveSig]get; }

        /// <summary>
        /// Gets the interpreter scenario.
        /// </summary>
        /// <value>The interpreter scenario.</value>
        InterpreterScenario InterpreterScenario { [PreserveSig]get; }

        /// <summary>
        /// Gets the language code.
        /// </summary>
        /// <value>The language code.</value>
        uint LanguageCode { [PreserveSig]get; }

        /// <summary>
        /// Gets the user role.
        /// </summary>
        /// <value>The user role.</value>
        UserRole UserRole { [PreserveSig]get; }
    }
}
