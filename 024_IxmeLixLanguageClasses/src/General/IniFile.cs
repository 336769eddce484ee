using System.Runtime.InteropServices;
using System.Text;

namespace IxmeLix.Language.Classes.General
{
    /// <summary>
    /// Create a New INI file to store or load data
    /// </summary>
    static class IniFile
    {
        // INI Dateizugriffsmöglichkeiten anlegen
        // (kernel32.dll must be present on the system)
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// A file name without a path is looked up in the Windows directory.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Löscht den Eintrag
        /// </summary>
        public static void DeleteValue(string path, string section, string key)
        {
            // A null value removes the key from the section.
            WritePrivateProfileString(section, key, null, path);
        }
        /// <summary>
        /// Schreibt den angegebenen Wert in den Inifile
        /// </summary>
        public static void WriteValue(string path, string section, string Key, string Value)
        {
            // Creates the file and section when they do not exist yet.
            WritePrivateProfileString(section, Key, Value, path);
        }

        /// <summary>
        /// Liest den Wert aus der Inifile ansonsten den Standardwert
        /// </summary>
        public static string ReadValue(string path, string Section, string Key, string devvalue)
        {
            // Ein StringBuilder ist wie ein String, aber veränderbar
            var temp = new StringBuilder(2048);

            // Die 6 Parameter sind:
            // 1. Section
            // 2. Key
            // 3. Standardwert falls nichts gefunden wird
            // 4. StringBuilder, der nach Aufruf den Wert enthält
            // 5. Die Größe des StringBuilders
            // 6. Der Dateipfad
            GetPrivateProfileString(Section, Key, devvalue, temp, 2047 , path);

            return temp.ToString();
        }
    }
}
