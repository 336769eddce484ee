/*
 * Supplies what the DDFinderClient library needs through IEnvironment: logging, a key pair, URL
 * format strings and the local folders for downloads. Log calls go to the injected logging service
 * under the "DTMConfigurator" source, with errors and informational messages told apart only by
 * level. Settings-based values are read from Program.Settings at each access, and downloaded
 * archives and extracted files share one temporary folder.
 */
using System;
using System.ComponentModel;
using System.IO;

using DradeNia.DDFinderClient;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    internal class IoddFinderClientEnvironmentProvider 
        : IEnvironment
    {
        private DDInterpreter.ILoggingService _loggingService;
        private readonly ISynchronizeInvoke _synchronizer;

        private static string classificatonProductID = "X-API-KEY";
        private static string classificationProductQualifier = "YOUR-API-KEY";

        /// <summary>
        /// Builds a new tuple on each access, with classificatonProductID as Item1 and
        /// classificationProductQualifier as Item2.
        /// </summary>
        public Tuple<string, string> XapiKey
        {
            get
            {
                return new Tuple<string, string>(classificatonProductID, classificationProductQualifier);
            }
        }

        /// <summary>
        /// The logging service is required and checked for null; the synchronizer is stored without
        /// a check and handed out unchanged by Synchronizer.
        /// </summary>
        internal IoddFinderClientEnvironmentProvider(DDInterpreter.ILoggingService loggingService, ISynchronizeInvoke synchronizer)
        {
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            _loggingService = loggingService;

            _synchronizer = synchronizer;
        }

        #region IEnvironment implementation

        public void LogError(
            string message, 
            string details)
        {
            _loggingService.LogMessage(
                DDInterpreter.LoggingLevel.Error,
                "DTMConfigurator",
                string.Empty,
                message,
                details);
        }

        public void LogMessage(
            string message, 
            string details)
        {
            _loggingService.LogMessage(
                DDInterpreter.LoggingLevel.InformationalMessage,
                "DTMConfigurator",
                string.Empty,
                message,
                details);
        }

        public bool LogDownloadedIoddInfo
        {
            get
            {
                return Configurator.Program.Settings.IoddFinderLogDownloadedIoddInfo;
            }
        }

        public string DownloadIoddInfoUrlFormatString
        {
            get
            {
                return Configurator.Program.Settings.IoddFinderUrlDownloadIoddInfo;
            }
        }

        public string DownloadFilteredIoddInfoUrlFormatString
        {
            get
            {
                return Configurator.Program.Settings.IoddFinderUrlDownloadFilteredIoddInfo;
            }
        }

        public string DownloadIoddZipArchiveUrlFormatString
        {
            get
            {
                return Configurator.Program.Settings.IoddFinderUrlDownloadIodd;
            }
        }

        public string ZipArchiveNameFormatString
        {
            get
            {
                // Takes five format arguments, {0} to {4}, which are filled in by whoever formats
                // the archive name.
                return "{0}({1})-Device({2})-DradeNiaRev{3}-{4}.zip";
            }
        }

        public string ZipArchiveDownloadFolderPath
        {
            get
            {
                // Path.GetTempPath ends with a directory separator, so plain concatenation yields
                // a subfolder of the temp folder.
                return Path.GetTempPath() + "__ConfiguratorDownloadFromIODDFinder";
            }
        }

        public string ExtractBaseFolderPath
        {
            get
            {
                // Extraction uses the download folder itself, so archives and their extracted
                // contents end up side by side.
                return this.ZipArchiveDownloadFolderPath;
            }
        }

        public ISynchronizeInvoke Synchronizer
        {
            get
            {
                return this._synchronizer;
            }
        }
        #endregion
    }
}
