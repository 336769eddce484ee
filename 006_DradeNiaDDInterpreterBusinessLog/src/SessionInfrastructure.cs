#region Using Directives

using DradeNia.DDInterpreter;
using System;
using System.IO;

#endregion

namespace DradeNia.DDInterpreter.BusinessLogic
{
    /// <summary>
    /// Provide all services of the busines layer to the session, that depend on the system settings. E.g. Access 
    /// to the persistence and the trace - manager, which are configured in the settings.
    /// </summary>
    internal class SessionInfrastructure : ISessionInfrastructure
    {
        #region Properties

        public string DDFileName
        {
            get
            {
                return _ddFileName;
            }
        }

        public string DDFileParentFolderPath
        {
            get
            {
                return _ddFileParentFolderPath;
            }
        }

        public DradeNia.DDInterpreter.IInterpreterInfrastructure InterpreterInfrastructure
        {
            get
            {
                return _interpreterInfrastructure;
            }
        }

        public ILanguageService LanguageService
        {
            get
            {
                return _languageService;
            }
        }

        public IPersistenceService PersistenceService
        {
            get
            {
                return _persistenceService;
            }
        }

        public ISettings Settings
        {
            get
            {
                return _settings;
            }
        }

        public IUnitService UnitService
        {
            get
            {
                return _unitService;
            }
        }

        #endregion Properties

        #region Methods
        #region Internal
        #region Init
        internal void Init(IInterpreterInfrastructure interpreterInfrastructure
                         , ILanguageService languageService
                         , IUnitService unitService
                         , IPersistenceService persistenceService
                         , ISettings settings
                         , String ddFileName)
        {
            _interpreterInfrastructure = interpreterInfrastructure;
            _languageService = languageService;
            _unitService = unitService;
            _persistenceService = persistenceService;
            _settings = settings;

            _ddFileName = ddFileName;
            // The file is searched for under the configured root, so it may sit in any subfolder.
            // An empty result means it was not found, and later path joins then point at the bare
            // file name.
            _ddFileParentFolderPath = SearchParentFolderPath(_settings.DDFolderPath, _ddFileName);
        }
        #endregion Init

        #region Terminate
        /// <summary>
        /// The file name and folder path are kept after termination; only service references are
        /// released.
        /// </summary>
        internal void Terminate()
        {
            _interpreterInfrastructure = null;
            _languageService = null;
            _unitService = null;
            _persistenceService = null;
            _settings = null;
        }
        #endregion Terminate
        #region DD File search
        /// <summary>
        /// Searches a folder with the specified file name recursively.
        /// </summary>
        /// <param name="directoryToScan">Folder where to search for the file.</param>
        /// <param name="filename">File name to search for.</param>
        /// <returns>Path of a folder containing the file. Returns empty if nothing has been found.</returns>
        private static string ScanDirectoriesRecursiveForFilename(DirectoryInfo directoryToScan, string filename)
        {
            // Also applies to subfolders during recursion, although subfolders come from
            // GetDirectories and normally exist.
            if (!directoryToScan.Exists)
            {
                throw new DirectoryNotFoundException(String.Format(Resources.SettingsDradeNiaDDPathDoesNotExist, directoryToScan));
            }

            string folderName = string.Empty;

            // The file name is used as a search pattern, so wildcards in it would match other
            // files; the first match wins.
            FileInfo[] filesWithFilename = directoryToScan.GetFiles(filename);
            if (0 != filesWithFilename.Length)
            {
                return filesWithFilename[0].DirectoryName;
            }
            else
            {
                // Subfolders are searched depth first in the order the file system returns them,
                // and the first folder that holds the file wins.
                DirectoryInfo[] scanDirectories = directoryToScan.GetDirectories();

                foreach (DirectoryInfo directory in scanDirectories)
                {
                    folderName = ScanDirectoriesRecursiveForFilename(directory, filename);
                    if (!string.IsNullOrEmpty(folderName))
                    {
                        break;
                    }
                }
            }

            return folderName;
        }

        /// <summary>
        /// Seaches the parent folder of the file with the given name in the structure of the specified root folder.
        /// </summary>
        /// <param name="ddRootFolderPath">Root folder where to search for the file.</param>
        /// <param name="ddFileName">File name to search for.</param>
        /// <returns>Path of the folder containing the file. Returns empty if nothing has been found.</returns>
        private static string SearchParentFolderPath(string ddRootFolderPath, string ddFileName)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(ddRootFolderPath);

            return ScanDirectoriesRecursiveForFilename(directoryInfo, ddFileName);
        }
        #endregion DD File search
        #endregion Internal
        #endregion Methods

        #region Fields

        private String _ddFileName;

        private String _ddFileParentFolderPath;

        private IInterpreterInfrastructure _interpreterInfrastructure;

        private ILanguageService _languageService;

        private IPersistenceService _persistenceService;

        private ISettings _settings;
        private IUnitService _unitService;
        #endregion Fields
    }
}
