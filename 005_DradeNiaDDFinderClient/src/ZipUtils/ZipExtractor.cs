using System.IO.Compression;

namespace DradeNia.DDFinderClient.ZipUtils
{
    internal static class ZipExtractor
    {
        /// <summary>
        /// Unpacks every entry of the archive into the (existing) folder, keeping the archive's
        /// sub folders.
        /// </summary>
        internal static void ExtractAllFilesFromZipArchive(string zipArchiveFilePath, string folderPath)
        {
            ZipFile.ExtractToDirectory(zipArchiveFilePath, folderPath);
        }
    }
}
