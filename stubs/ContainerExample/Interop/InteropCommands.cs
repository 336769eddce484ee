// Stand-in frame jobs: network data and DTM parameter XML (036).
using System;
using System.IO;
using System.Linq;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using OEMFDTContainer.DtmInterop.Utilities;

namespace ContainerExample.Commands
{
    public static class InteropCommands
    {
        /// <summary>
        /// ParameterXml parameters.xml [networkDataId newValue]: reads the DTM parameter XML into data
        /// types and prints them; with a network data id and value, tells whether that value is a
        /// change, replaces it and prints the XML written back.
        /// </summary>
        public static int ParameterXml(string[] args)
        {
            var transformer = new DtmParameterSchemaTransformer();
            var data = DtmParameterData.CreateFromXml(transformer, File.ReadAllText(args[0]));
            Console.WriteLine("device type: " + data.DeviceTypeInfo?.DeviceTypeId + " (" + data.DeviceTypeInfo?.Manufacturer + ")");
            Console.WriteLine("modification in device: " + data.ModificationInDevice);
            Console.WriteLine("active protocols: " + string.Join(", ", data.ActiveProtocols));
            if (args.Length > 2 && data.NetworkDataInfo != null)
            {
                var changed = new NetworkData { Id = args[1], Value = args[2] };
                var same = FindNetworkData(data.NetworkDataInfo.NetworkDataItems, args[1]);
                if (same != null)
                {
                    changed.Name = same.Name;
                    changed.ReadOnly = same.ReadOnly;
                }

                Console.WriteLine("unchanged: " + (NetworkDataIterop.CheckForChanges(data.NetworkDataInfo, changed)?.ToString() ?? "not found"));
                Console.WriteLine("replaced: " + NetworkDataIterop.ReplaceNetworkData(data.NetworkDataInfo, changed));
            }

            Console.WriteLine(data.CreateXml(transformer, Path.GetFileNameWithoutExtension(args[0])));
            return 0;
        }

        private static NetworkData FindNetworkData(Fdt.FdtList<NetworkDataItem> items, string id) =>
            items?.OfType<NetworkData>().FirstOrDefault(d => d.Id == id) ??
            items?.OfType<NetworkDataGroup>().Select(g => FindNetworkData(g.NetworkDataItems, id)).FirstOrDefault(d => d != null);
    }
}
