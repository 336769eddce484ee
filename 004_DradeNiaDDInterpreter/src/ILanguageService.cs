using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter
{
    /// <summary>
    /// Defines the methods and properties of language settings of the interpreter.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("78A20089-1DE7-4dda-ACE9-449718306AF0")]
    public interface ILanguageService
    {
        /// <summary>
        /// Gets the current language code.
        /// </summary>
        /// <value>The current language code.</value>
        int CurrentLanguage
        {
            // Signed int here, whereas IInterpreter.Init takes the language code as a uint.
            get;
        }

        /// <summary>
        /// Gets the text with the specified id and for the current language.
        /// </summary>
        /// <param name="textId">The text id.</param>
        /// <returns>The text for the current language.</returns>
        string GetText(string textId);
    }
}
