using System;
using System.ComponentModel;

namespace DradeNia.DDFinderClient
{
    /// <summary>
    /// What the host hands to the DownloadManager: URLs, folders, logging and the synchronizer
    /// that callbacks are marshalled through.
    /// </summary>
    public interface IEnvironment
    {
        bool LogDownloadedIoddInfo { get; }

        ISynchronizeInvoke Synchronizer { get; }

        void LogError(string message, string details = null);

        void LogMessage(string message, string details);

        /// <summary>{0} = page number.</summary>
        string DownloadIoddInfoUrlFormatString { get; }

        /// <summary>{0} = page number, {1} = DownloadIoddInfoFilter.GetFilterQuery().</summary>
        string DownloadFilteredIoddInfoUrlFormatString { get; }

        /// <summary>{0} = vendor ID, {1} = IODD ID.</summary>
        string DownloadIoddZipArchiveUrlFormatString { get; }

        /// <summary>Header name and value sent with a ZIP download.</summary>
        Tuple<string, string> XapiKey { get; }

        string ZipArchiveDownloadFolderPath { get; }

        /// <summary>{0} vendor name, {1} vendor ID, {2} device ID, {3} revision, {4} version.</summary>
        string ZipArchiveNameFormatString { get; }

        string ExtractBaseFolderPath { get; }
    }
}
