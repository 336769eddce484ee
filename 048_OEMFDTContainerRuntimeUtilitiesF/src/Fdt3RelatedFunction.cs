/*
 * Works out where FDT 3 DTMs and protocols live under the common application data folder, and
 * converts DTM paths between absolute and relative forms. DeploymentAndRegistryFdt3 reads protocol
 * manifests and assembly locations from the protocols folder, logs through an optional logging
 * provider, and turns manifest AssemblyInfo into an AssemblyName. Fdt3DatatypeHelper turns empty
 * lists into null, builds AssemblyInfo from a loaded assembly, normalizes URI strings, and
 * converts between bus protocol and bus category types. It also patches matched positions in a
 * byte buffer and decodes icons and bitmaps from bytes. The static path fields are computed once,
 * when the type is first initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Fdt;
using Fdt.Deployment;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Exceptions;

namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    public static class DeploymentAndRegistryFdt3
    {
        public static readonly string FDT3_Root = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Constants.FDT3LibFolderName);

        public static readonly string FDT_DTMs = System.IO.Path.Combine(FDT3_Root, Constants.DTMsFolderName);

        /// <summary>
        /// Adding one accounts for the separator after the DTMs folder, so a substring from this
        /// index starts at the first character of the relative part.
        /// </summary>
        public static readonly int FDT_DTMs_PathLength = FDT_DTMs.Length + 1; // With "\"

        public static readonly string FDT_Protocols = System.IO.Path.Combine(FDT3_Root, Constants.ProtocolsFolderName);

        public const string DtmManifestPattern = @"*.dtm.manifest";

        public const string DtmWebUiManifestPattern = @"*.dtmWebUI.manifest";

        public const string ClrExtensionManifestPattern = @"*.ClrExtension.manifest";

        public const string TransformerManifestPattern = @"*.transformer.manifest";

        public const string ProtocolManifestPattern = @"*.protocol.manifest";

        /// <summary>
        /// The folder is walked upward until a directory is found whose parent has the DTMs folder
        /// name, and that directory is returned. For example, DTMs\Vendor\Bin\Sub gives the full
        /// path of DTMs\Vendor. If the root is reached without a match, an exception is thrown.
        /// </summary>
        public static string GetDtmRootFolder(string dtmFolder)
        {
            if (string.IsNullOrEmpty(dtmFolder))
            {
                throw new ArgumentException(@"dtmFolder is null or empty.");
            }
            if (!Path.IsPathRooted(dtmFolder))
            {
                throw new ArgumentException(@"dtmFolder is a relative path, it should be a absolute path.");
            }
            var curDir = new DirectoryInfo(dtmFolder);
            while (curDir != null)
            {
                var parentDir = curDir.Parent;
                if (parentDir?.Name == Constants.DTMsFolderName)
                {
                    return curDir.FullName;
                }
                curDir = parentDir;
            }
            throw new ArgumentException(@"The folder '" + dtmFolder + @"' is not located at DTC3.0('" +
                                        Constants.DTMsFolderName + @"') folder.");
        }

        public static string GetDtmLibFolder(string dtmRootFolder)
        {
            Guard(dtmRootFolder);
            return Path.Combine(dtmRootFolder, Constants.DTMsLibFolderName);
        }

        /// <summary>
        /// Null, empty and relative paths are returned unchanged. A rooted path outside FDT_DTMs is
        /// also returned unchanged. Only a path starting with FDT_DTMs loses that prefix and its
        /// separator, so FDT_DTMs\A\b.dll becomes A\b.dll.
        /// </summary>
        public static string DtmFilePathToRelative(string dtmFilePath)
        {
            if (string.IsNullOrEmpty(dtmFilePath) || !Path.IsPathRooted(dtmFilePath))
            {
                return dtmFilePath;
            }
            // The prefix is compared case-insensitively with the current culture. No check is made
            // that the prefix ends at a directory boundary.
            if (dtmFilePath.StartsWith(FDT_DTMs, StringComparison.CurrentCultureIgnoreCase))
            {
                return dtmFilePath.Substring(FDT_DTMs_PathLength, dtmFilePath.Length - FDT_DTMs_PathLength);
            }
            return dtmFilePath;
        }

        public static bool IsInDtmsFolder(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            return filePath.StartsWith(FDT_DTMs, StringComparison.CurrentCultureIgnoreCase);
        }

        public static string AssemblyPathToAbsolute(string assemblyPath)
        {
            if (string.IsNullOrEmpty(assemblyPath))
            {
                throw new ArgumentException(@"assemblyPath is either null or empty.", @"assemblyPath");
            }
            if (Path.IsPathRooted(assemblyPath))
            {
                throw new ArgumentException(@"assemblyPath is already an absolute path, should be a relative path.",
                    @"assemblyPath");
            }
            // This is the inverse of DtmFilePathToRelative. A relative path such as A\b.dll is
            // resolved against FDT_DTMs.
            return Path.Combine(FDT_DTMs, assemblyPath);
        }

        public static string GetDtmGuiFolder(string dtmRootFolder)
        {
            Guard(dtmRootFolder);
            return Path.Combine(dtmRootFolder, Constants.DTMsGUIFolderName);
        }

        public static ReadOnlyCollection<ProtocolManifest> GetProtocolManifests(ILoggingAspectProvider loggingAspectProvider)
        {
            string traceEventMessage;

            var protocolManifests = new List<ProtocolManifest>();
            // A missing protocols folder is not an error. It only gives an empty collection.
            var dir = new DirectoryInfo(FDT_Protocols);
            traceEventMessage = string.Format(CultureInfo.InvariantCulture, "Reading Protocol Manifests from {0}", dir.FullName);
            LogEvent(loggingAspectProvider, LogEventTypeEnum.Verbose, traceEventMessage);

            if (dir.Exists)
            {
                var protocolManifestFiles = dir.GetFiles(ProtocolManifestPattern, SearchOption.AllDirectories);
                foreach (var file in protocolManifestFiles)
                {
                    traceEventMessage = string.Format(CultureInfo.InvariantCulture, "Reading Protocol Manifests from {0}", file.Name);
                    LogEvent(loggingAspectProvider, LogEventTypeEnum.Verbose, traceEventMessage);

                    // Each manifest is deserialized on its own. A file that cannot be read or
                    // parsed is logged and skipped, and the other manifests are still returned.
                    try
                    {
                        using (var sr = new StreamReader(file.FullName))
                        {
                            var protocolManifest = DataContractHelper.Deserialize<ProtocolManifest>(sr.ReadToEnd());
                            protocolManifests.Add(protocolManifest);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogEvent(loggingAspectProvider, LogEventTypeEnum.Exception, ex.Message);

                        traceEventMessage = string.Format(CultureInfo.InvariantCulture,
                            "Can't deserialize '{0}'! (file might be corrupt)", file.FullName);
                        LogEvent(loggingAspectProvider, LogEventTypeEnum.Verbose, traceEventMessage, ex);
                    }
                }
            }
            return new ReadOnlyCollection<ProtocolManifest>(protocolManifests);
        }

        public static string GetProtocolAssemblyFile(ProtocolManifest protocolManifest)
        {
            var dir = new DirectoryInfo(FDT_Protocols);
            // The search runs recursively through all protocol subfolders for Name plus .dll. The
            // first match is returned, or null if none is found.
            var fileList = dir.GetFiles(protocolManifest.AssemblyInfo.Name + @".dll", SearchOption.AllDirectories);
            if (fileList == null)
            {
                return null;
            }
            var firstFile = fileList.FirstOrDefault();
            return firstFile?.FullName;
        }

        public static AssemblyName ConvertToAssemblyName(AssemblyInfo assemblyInfo)
        {
            var assemblyName = new AssemblyName(assemblyInfo.Name);
            // The manifest's Path URI becomes the CodeBase. If PublicKeyToken is non-empty, it is
            // parsed as a hex string, so an odd length or a non-hex character throws.
            assemblyName.CodeBase = assemblyInfo.Path.ToString();
            if (!string.IsNullOrEmpty(assemblyInfo.PublicKeyToken))
            {
                assemblyName.SetPublicKeyToken(ConvertStringToByteArray(assemblyInfo.PublicKeyToken));
            }
            assemblyName.Version = assemblyInfo.Version;
            return assemblyName;
        }

        /// <summary>
        /// The GetAssemblyPath method builds the absolute path to the assembly referenced in the given Protocol AssemblyInfo element.
        /// </summary>
        /// <param name="protocolAssemblyInfo"></param>
        /// <param name="loggingAspectProvider"></param>
        /// <returns>Path to the assembly as built within this method</returns>
        public static string GetAssemblyPath(AssemblyInfo protocolAssemblyInfo,
            ILoggingAspectProvider loggingAspectProvider)
        {
            var localPath = protocolAssemblyInfo.Path.LocalPath;
            var fileName = protocolAssemblyInfo.Name;

            var assemblyPath = Path.Combine(localPath, fileName);

            // The extension check ignores case. A name such as Proto.Lib becomes Proto.Lib.dll,
            // while X.DLL is left as it is.
            if (string.Compare(Path.GetExtension(assemblyPath), @".dll", true, CultureInfo.InvariantCulture) != 0)
            {
                assemblyPath = assemblyPath + @".dll";
            }
            if (!File.Exists(assemblyPath))
            {
                var errorMessage = string.Format(CultureInfo.InvariantCulture,
                    "A protocol library file for the communication protocol ({0}) could not be found.", assemblyPath);
                // The file must exist. Otherwise an FdtInteropException is thrown with the path
                // that was built, rather than the path being returned.
                throw new FdtInteropException(loggingAspectProvider, errorMessage);
            }
            return assemblyPath;
        }

        private static void LogEvent(ILoggingAspectProvider loggingAspectProvider, LogEventTypeEnum type, string message,
            params object[] data)
        {
            // Logging is optional. If the provider or its event logging aspect is null, the call
            // does nothing.
            var eventLoggingAspect = loggingAspectProvider?.EventLoggingAspect;
            if (eventLoggingAspect == null) return;

            var logEvent = new LogEvent
            {
                Type = type,
                Source = ResourceConstants.ComponentName_DTC,
                Message = message,
                Data = data
            };
            eventLoggingAspect.LogEvent(logEvent);
        }

        // Convert a byte array from a hex string.  The string will
        // consist of bytes of the format "FF" with no leading 0x.
        // The length of teh string must be an even multiple of 2.
        private static byte[] ConvertStringToByteArray(String str)
        {
            int dataSize = str.Length;
            if ((dataSize % 2) != 0)
                throw new FormatException(
                    Interop.Constants.HexStringMustHaveAnEvenLength);
            // Every two characters form one byte. For example, 0A1B has length 4, so two bytes are
            // produced: 0x0A, then 0x1B.
            int dataCount = dataSize / 2;
            byte[] data = new byte[dataCount];
            int dataIndex = 0;
            int strIndex = 0;
            while (dataIndex < dataCount)
            {
                if (!byte.TryParse(str.Substring(strIndex, 2), NumberStyles.HexNumber,
                        CultureInfo.InvariantCulture, out data[dataIndex]))
                    throw new ArgumentException(@"System.ExceptionResources.Format_BadHexChar",
                        Interop.Extensions.Fdt2TemporaryExtensionParameterNames.NameOrId);
                dataIndex += 1;
                strIndex += 2;
            }
            return data;
        }

        /// <summary>
        /// Used by the folder getters. The argument must be an absolute path whose immediate parent
        /// is named as the DTMs folder, which is the layout GetDtmRootFolder returns.
        /// </summary>
        private static void Guard(string rootFolder)
        {
            if (string.IsNullOrEmpty(rootFolder))
            {
                throw new ArgumentException(@"rootFolder is null or empty.");
            }
            if (!Path.IsPathRooted(rootFolder))
            {
                throw new ArgumentException(@"rootFolder is a relative path, it should be a absolute path.");
            }
            var curDir = new DirectoryInfo(rootFolder);
            if (curDir.Parent?.Name != Constants.DTMsFolderName)
            {
                throw new ArgumentException(@"The folder is not located at DTC3.0('" +
                                            Constants.DTMsFolderName + @"') folder.");
            }
        }
    }

    public static class Fdt3DatatypeHelper
    {
        private static readonly byte[] PublicKeyToken = Encoding.ASCII.GetBytes(@"89710c3460e73a85");
        private static readonly Regex _AssemblyNameVersionRegex = new Regex(@"HartDD(,\sVersion=)(\d+\.)(\d+\.)(\d+\.)(\d+)");

        /// <summary>
        /// Null and empty lists are both turned into null, so callers only have to check for null.
        /// </summary>
        public static FdtList<T> GetValidList<T>(FdtList<T> fdtList) where T : FdtDatatype<T>
        {
            if (fdtList == null || fdtList.Count <= 0)
            {
                return null;
            }
            return fdtList;
        }

        public static string GetFdtAssemblyQualifiedName(Type t)
        {
            if (t == null)
            {
                throw new ArgumentNullException(nameof(t));
            }
            return FixFdt3AssemblyNameVersion(t.AssemblyQualifiedName);
        }

        /// <summary>
        /// ASCII decoding maps each byte to one character, so each regex match index is also a byte
        /// offset into the buffer. At each occurrence of HartDD followed by a four-part version,
        /// the PublicKeyToken bytes are written into the buffer at that offset.
        /// </summary>
        public static void FixFdt3AssemblyNameVersion(byte[] buffer)
        {
            var bufferString = Encoding.ASCII.GetString(buffer);

            foreach (Match match in _AssemblyNameVersionRegex.Matches(bufferString))
            {
                WriteCurrentAssemblyPublicKeyToken(buffer, match.Index);
            }
        }

        /// <summary>
        /// The name is returned unchanged, so GetFdtAssemblyQualifiedName returns the type's
        /// AssemblyQualifiedName as it is.
        /// </summary>
        public static string FixFdt3AssemblyNameVersion(string name)
        {
            return name;
        }

        public static AssemblyInfo CreateAssemblyInfo(Assembly assembly)
        {
            var assemblyName = assembly.GetName();
            // The target version comes from the major version of the running runtime. For example,
            // Environment.Version 4.0.30319 gives 4.0.0.0.
            var version = new Version(Environment.Version.Major, 0, 0, 0);
            var assemblyInfo = new AssemblyInfo(assemblyName.Name, assemblyName.Version,
                Utility.ByteArrayToBinHex(assemblyName.GetPublicKeyToken()), new FdtList<TargetNetStandard>(
                    new TargetNetStandard(version)));
            // Path is set only when a directory can be taken from the assembly's Location.
            // Otherwise it is left as the constructor set it.
            var directory = System.IO.Path.GetDirectoryName(assembly.Location);
            if (directory != null)
            {
                assemblyInfo.Path = new Uri(directory);
            }
            return assemblyInfo;
        }

        private static void WriteCurrentAssemblyPublicKeyToken(byte[] buffer, int index)
        {
            Array.Copy(PublicKeyToken, 0, buffer, index, PublicKeyToken.Length);
        }

        public static string MakeWellFormedUri(string uri)
        {
            try
            {
                if (Uri.IsWellFormedUriString(uri, UriKind.Absolute))
                {
                    return uri;
                }

                string schema = null;
                var index = uri.IndexOf(Uri.SchemeDelimiter, StringComparison.InvariantCulture);
                if (index > -1)
                {
                    schema = uri.Substring(0, index);
                }
                if (string.IsNullOrEmpty(schema))
                {
                    if (!Path.IsPathRooted(uri))
                    {
                        uri = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, uri);
                    }
                    uri = new Uri(uri).AbsoluteUri;
                }
                else
                {
                    uri = uri.Replace('\\', '/');
                    uri = Uri.EscapeUriString(uri);

                    if (string.Compare(schema, Uri.UriSchemeFile, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        var rest = uri.Substring((schema + Uri.SchemeDelimiter).Length);
                        if (!rest.StartsWith(@"/"))
                        {
                            uri = string.Format(CultureInfo.InvariantCulture, @"{0}{1}{2}{3}", schema, Uri.SchemeDelimiter,
                                @"/", rest);
                        }
                    }
                }

                if (Uri.IsWellFormedUriString(uri, UriKind.Absolute))
                {
                    return uri;
                }
            }
            catch
            {
                // Causes a ArgumentException below
            }
            throw new ArgumentException(@"uri is not well formed", @"uri");
        }

        public static BusProtocol ToBusProtocol(this BusCategory busCategory)
        {
            return new BusProtocol(busCategory.ProtocolId, busCategory.ProtocolName);
        }

        public static BusCategory ToBusCategory(this BusProtocol busProtocol, BusCategory.CategoryType categoryType)
        {
            return new BusCategory(busProtocol.ProtocolId, busProtocol.ProtocolName, categoryType);
        }

        /// <summary>
        /// Returns null rather than an empty collection when the input is null or has no elements.
        /// </summary>
        public static ReadOnlyCollection<BusProtocol> ToBusProtocolCollection(this IEnumerable<BusCategory> busCategories)
        {
            var busProtocols = busCategories?.Select(busCategory => busCategory.ToBusProtocol()).ToList();
            if (busProtocols == null || busProtocols.Count <= 0)
            {
                return null;
            }
            return busProtocols.AsReadOnly();
        }

        /// <summary>
        /// Returns null for null input, and also for an empty result through GetValidList.
        /// </summary>
        public static FdtList<BusCategory> ToBusCategoryList(this IEnumerable<BusProtocol> busProtocols,
            BusCategory.CategoryType categoryType)
        {
            if (busProtocols == null)
            {
                return null;
            }
            var busCategories = new FdtList<BusCategory>();
            busCategories.AddRange(busProtocols.Select(busProtocol => busProtocol.ToBusCategory(categoryType)));
            return GetValidList(busCategories);
        }
     

        /// <summary>
        /// The result holds the distinct protocols in the first sequence that also appear in the
        /// second, using BusProtocol's equality. If either input is null, null is returned.
        /// </summary>
        public static IReadOnlyCollection<BusProtocol> GetMatches(this IEnumerable<BusProtocol> busProtocols, IEnumerable<BusProtocol> otherBusProtocols)
        {
            if (busProtocols == null || otherBusProtocols == null)
            {
                return null;
            }
            return busProtocols.Intersect(otherBusProtocols).ToList().AsReadOnly();
        }

        public static Icon GetIcon(byte[] buffer)
        {
            using (var stream = new MemoryStream(buffer))
            {
                return new Icon(stream);
            }
        }

        public static Bitmap GetBitmap(byte[] buffer)
        {
            using (var stream = new MemoryStream(buffer))
            {
                // Image.FromStream needs its stream to stay open. Copying the image into a new
                // Bitmap gives a result that does not depend on the stream disposed here.
                return new Bitmap(Image.FromStream(stream));
            }
        }
    }
}
