// Stand-in for the outside FDI package tool idtm.exe that the FDI package add-in (018) runs. It
// keeps its package list in packages.json beside itself and answers in JSON on standard output:
//   idtm -list                      the installed packages
//   idtm -add "<file.fdix>" ...     adds each existing file as a package (a missing one fails)
//   idtm -remove <guid> ...         removes the packages of these device type guids
// Anything else prints the usage text. A package's device type name is its file name; the
// stand-in reads nothing inside the package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace IdtmStandIn
{
    /// <summary>
    /// Each command loads the whole list from the store file, changes it in memory and writes it
    /// back in full before printing the result, so even -list rewrites the file. Added packages get
    /// fresh random package and device type guids, and fixed placeholder values for every field
    /// except their path and name.
    /// </summary>
    internal class Package
    {
        public string packageLocation;
        public string packageId;
        public string packageVersion;
        public string manufacturerName;
        public string manufacturerCode;
        public string deviceTypeGuid;
        public string deviceTypeName;
        public string deviceTypeCode;
        public string deviceTypeCommunicationProtocols;
        public string deviceTypeRevisionList;
        public string deploymentLocation;
    }

    internal static class Program
    {
        private static readonly string StoreFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages.json");

        private static int Main(string[] args)
        {
            List<Package> packages = File.Exists(StoreFile) ? JsonConvert.DeserializeObject<List<Package>>(File.ReadAllText(StoreFile)) : new List<Package>();
            var messages = new List<object>();
            object result;
            switch (args.Length == 0 ? "" : args[0].ToLowerInvariant())
            {
                case "-list":
                    result = new { header = "idtm stand-in package list", messages, packages };
                    break;
                case "-add":
                    var added = new List<Package>();
                    var failed = new List<object>();
                    foreach (string file in args.Skip(1))
                    {
                        if (!File.Exists(file))
                        {
                            failed.Add(new { package = file, error = "Package file not found.", errorId = "1", errorDetails = file });
                            continue;
                        }
                        var package = new Package
                        {
                            packageLocation = Path.GetFullPath(file),
                            packageId = Guid.NewGuid().ToString(),
                            packageVersion = "1.0.0",
                            manufacturerName = "Unknown manufacturer",
                            manufacturerCode = "0",
                            deviceTypeGuid = Guid.NewGuid().ToString(),
                            deviceTypeName = Path.GetFileNameWithoutExtension(file),
                            deviceTypeCode = "0",
                            deviceTypeCommunicationProtocols = "HART",
                            deviceTypeRevisionList = "1",
                            deploymentLocation = AppDomain.CurrentDomain.BaseDirectory,
                        };
                        packages.Add(package);
                        added.Add(package);
                        messages.Add(new { level = "Info", text = "Added " + file });
                    }
                    result = new { messages, added, failed };
                    break;
                case "-remove":
                    var removed = new List<object>();
                    var notfound = new List<object>();
                    foreach (string guid in args.Skip(1))
                    {
                        // Device type guids match without regard to case, and one guid removes
                        // every package that carries it.
                        if (packages.RemoveAll(p => string.Equals(p.deviceTypeGuid, guid, StringComparison.OrdinalIgnoreCase)) > 0)
                            removed.Add(new { EddGuid = guid });
                        else
                            notfound.Add(new { EddGuid = guid, failure = "Package not installed." });
                    }
                    result = new { messages, removed, failed = notfound };
                    break;
                default:
                    Console.WriteLine("Usage: idtm -list | -add <package.fdix>... | -remove <device type guid>...");
                    return 1;
            }

            File.WriteAllText(StoreFile, JsonConvert.SerializeObject(packages, Formatting.Indented));
            Console.WriteLine(JsonConvert.SerializeObject(result));
            return 0;
        }
    }
}
