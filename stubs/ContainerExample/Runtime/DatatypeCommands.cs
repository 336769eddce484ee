// Stand-in frame jobs: the FDT data-type helpers (047, 048) on files given.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Fdt;
using OEMFDTContainer.Runtime.Utilities.Fdt3;

namespace ContainerExample.Commands
{
    public static class DatatypeCommands
    {
        /// <summary>
        /// MatchProtocols dtmCategories.txt channelProtocols.txt: each line "guid name". The first
        /// file is a DTM's device categories, the second a channel's protocols; prints the
        /// protocols both support and the channel categories that the match gives.
        /// </summary>
        public static int MatchProtocols(string[] args)
        {
            var dtmCategories = ReadLines(args[0]).Select(p => new BusCategory(p.Item1, p.Item2, BusCategory.CategoryType.Device));
            var channelProtocols = ReadLines(args[1]).Select(p => new BusProtocol(p.Item1, p.Item2)).ToList();
            var dtmProtocols = dtmCategories.ToBusProtocolCollection();
            var matches = dtmProtocols.GetMatches(channelProtocols);
            Console.WriteLine("DTM protocols: " + (dtmProtocols == null ? "none" : string.Join(", ", dtmProtocols.Select(p => p.ProtocolName))));
            Console.WriteLine("Matches: " + (matches == null ? "none" : string.Join(", ", matches.Select(p => p.ProtocolName))));
            var masterCategories = matches.ToBusCategoryList(BusCategory.CategoryType.MasterOrGateway);
            Console.WriteLine("Channel categories: " + (masterCategories == null ? "none" : string.Join(", ", masterCategories.Select(c => c.ProtocolName + " (" + c.Category + ")"))));
            return matches != null && matches.Count > 0 ? 0 : 1;
        }

        private static Tuple<Guid, string>[] ReadLines(string file)
        {
            return File.ReadAllLines(file).Where(l => l.Trim().Length > 0)
                .Select(l => l.Trim().Split(new[] { ' ' }, 2))
                .Select(p => Tuple.Create(new Guid(p[0]), p.Length > 1 ? p[1] : null)).ToArray();
        }

        /// <summary>
        /// FixAssemblyNames file: prints the file's ASCII text after 047 has set every
        /// Fdt.Deployment 4.x.x.x version in it to 4.0.0.0, in place in the byte buffer.
        /// </summary>
        public static int FixAssemblyNames(string[] args)
        {
            var buffer = File.ReadAllBytes(args[0]);
            OEMFDTContainer.Runtime.Utilities.Fdt2.Fdt2DatatypeHelper.FixFdtAssemblyNameToFdt20(buffer);
            Console.WriteLine(Encoding.ASCII.GetString(buffer));
            return 0;
        }

        /// <summary>ParseType assemblyQualifiedName: the type that 048's TypeParser resolves.</summary>
        public static int ParseType(string[] args)
        {
            var type = TypeParser.GetType(args[0]);
            Console.WriteLine(type == null ? "not found: " + args[0] : type.AssemblyQualifiedName);
            return type == null ? 1 : 0;
        }
    }
}
