// Persistence jobs, run by the container example (stand-in for the frame): save and load 4.0
// engineering data, convert 2.x / 3.0 data, migrate a whole project store.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using ContainerExample.ProjectStores;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.ProjectConversion;
using OEMFDTContainer.Runtime.Persistence.Utilities;
using OEMFDTContainer.Runtime.Utilities;
using V400 = OEMFDTContainer.Runtime.Persistence.Version400;

namespace ContainerExample.Commands
{
    public static class PersistenceCommands
    {
        /// <summary>4.0 engineering data round trip, integrity hash and type whitelist.</summary>
        public static int SaveLoad400(string[] args)
        {
            var frame = OldProjects.CreateFrame();
            var dtm = new V400.DtmEngineeringData
            {
                DtmId = "DTM-1",
                XmlParameterTag = "param-1",
                BusAddressesFdt1 = new[] { new BusAddress("<BusInformation/>", "7") { IsActiveBusAddress = true } },
                DeviceTypeInfo = frame.RuntimeFactoryFdt1.CreateTypeInfoProvider(DtmCategory.Device, "Vendor.Dtm.1", "<DtmDeviceType/>", FDTVersion.FdtVersion12),
            };
            dtm.BusAddressesFdt2.Add(new AddressInfo());
            dtm.BusAddressesFdt3.AddRange(new[] { new AddressInfo(), new AddressInfo() });
            var loadedDtm = V400.DtmEngineeringData.Deserialize(dtm.Serialize(), frame.IocContainer);
            Console.WriteLine("DTM {0} tag {1}: FDT1 address {2} (active {3}), FDT2 addresses {4}, FDT3 addresses {5}, type {6} {7}",
                loadedDtm.DtmId, loadedDtm.XmlParameterTag, loadedDtm.BusAddressesFdt1[0].BusAddressString, loadedDtm.BusAddressesFdt1[0].IsActiveBusAddress,
                loadedDtm.BusAddressesFdt2.Count, loadedDtm.BusAddressesFdt3.Count, ((ITypeInfoProviderFdt1)loadedDtm.DeviceTypeInfo).DtmProgId, loadedDtm.FdtVersion);

            var node = new V400.TopologyNodeEngineeringData("NODE-1") { Type = TopologyNodeType.Device, ChannelCaption = "Channel 1", SupportedProtocols = new[] { new BusProtocol(Guid.NewGuid(), "Bus") } };
            node.ChildNodes.Add("NODE-2");
            var loadedNode = V400.TopologyNodeEngineeringData.Deserialize(node.Serialize());
            Console.WriteLine("Node {0} ({1}) caption {2}, children {3}, protocol {4}", loadedNode.NodeId, loadedNode.Type, loadedNode.ChannelCaption, string.Join(",", loadedNode.ChildNodes), loadedNode.SupportedProtocols[0].ProtocolName);

            var project = new V400.ProjectEngineeringData();
            project.SetData(new SortedList { { "device", SystemIcons.Information } }, new[] { "NODE-1" });
            var loadedProject = V400.ProjectEngineeringData.Deserialize(project.Serialize());
            Console.WriteLine("Project root nodes {0}, icon 'device' {1}", string.Join(",", loadedProject.RootNodes), loadedProject.GetDeviceIconByName("device")?.Size);

            var hashed = new StandardSerializer(new Sha256HashCalculator());
            var blob = hashed.Serialize(node);
            var at = System.Text.Encoding.UTF8.GetString(blob).IndexOf("\"c\":\"", StringComparison.Ordinal) + 5;
            blob[at] = (byte)(blob[at] == 'A' ? 'B' : 'A');
            try
            {
                hashed.Deserialize<V400.TopologyNodeEngineeringData>(blob);
                Console.WriteLine("changed data was not noticed");
                return 1;
            }
            catch (DataCorruptionException e)
            {
                Console.WriteLine("changed byte reported: " + e.Message);
            }

            var saved = SafeKnownTypes.WhiteListEntries;
            SafeKnownTypes.WhiteListEntries = saved.Where(e => !e.ToString().EndsWith(typeof(V400.ProjectEngineeringData).FullName)).ToList();
            try
            {
                V400.ProjectEngineeringData.Deserialize(project.Serialize());
                Console.WriteLine("type off the whitelist was read");
                return 1;
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine("type off the whitelist refused: " + e.Message);
            }
            finally
            {
                SafeKnownTypes.WhiteListEntries = saved;
            }

            return 0;
        }

        /// <summary>Read 2.x and 3.0 engineering data and convert it to 4.0.</summary>
        public static int ConvertOld(string[] args)
        {
            var frame = OldProjects.CreateFrame();
            var factory = new DbAdapterConverterFactory();
            var failures = 0;

            var project300 = OldProjects.Project300(new[] { "NODE-1" });
            var version = factory.GetProjectEngineeringDataVersion(project300);
            var converter = factory.CreateEngineeringDataConverter(frame, version);
            var project = V400.ProjectEngineeringData.Deserialize(converter.ConvertProjectEngineeringData(project300));
            Console.WriteLine("3.0 project ({0}): root nodes {1}, icons {2}", version, string.Join(",", project.RootNodes), project.CloneDeviceIcons().Count);

            var dtm = V400.DtmEngineeringData.Deserialize(converter.ConvertDtmEngineeringData(OldProjects.Dtm300("DTM-1")), frame.IocContainer);
            Console.WriteLine("3.0 DTM: {0} tag {1}, address {2}, type {3} ({4})", dtm.DtmId, dtm.XmlParameterTag, dtm.BusAddressesFdt1[0].BusAddressString, ((ITypeInfoProviderFdt1)dtm.DeviceTypeInfo).DtmProgId, dtm.DtmCategory);

            foreach (var blob in new[] { OldProjects.DtmNode300("NODE-1", "CH-1"), OldProjects.ChannelNode300("CH-1") })
            {
                var node = V400.TopologyNodeEngineeringData.Deserialize(converter.ConvertTopologyNodeEngineeringData(blob));
                Console.WriteLine("3.0 node -> {0} id {1} channel id {2} caption {3} protocols {4}", node.Type, node.NodeId, node.ChannelId, node.ChannelCaption, node.SupportedProtocols?.Length ?? 0);
            }

            // 2.x project data has the 3.0 layout. The 2.x DTM and topology records need the 2.x
            // reader's hidden strings (stored type names, whitelisted assembly), and so does the
            // reflection factory (assembly and type it loads): these paths stop there.
            var converter2x = factory.CreateEngineeringDataConverter(frame, EngineeringDataVersions.V2X);
            failures += Report("2.x project data", () => converter2x.ConvertProjectEngineeringData(project300));
            failures += Report("2.x topology node", () => converter2x.ConvertTopologyNodeEngineeringData(OldProjects.DtmNode2x("NODE-9", "CH-9")));
            failures += Report("2.x DTM data", () => converter2x.ConvertDtmEngineeringData(OldProjects.Dtm2x("DTM-2")));
            failures += Report("reflection factory", () => new DbAdapterConverterReflectionFactory());
            return failures == 3 ? 0 : 1;
        }

        /// <summary>Migrate a 2.x project store and a 3.0 project store to the current one.</summary>
        public static int MigrateProject(string[] args)
        {
            var frame = OldProjects.CreateFrame();
            var result = OldProjects.Migrate(frame, OldProjects.CreateDb2x("Plant", false), "Plant", new MemoryDbAdapter2(), "Plant-2x", cancel: false, Console.Out);
            result &= OldProjects.MigrateFdt2(frame, OldProjects.CreateDb300("Plant300"), "Plant300", new MemoryDbAdapter2(), "Plant-30", Console.Out);

            // 2.x topology records need the 2.x reader's hidden strings: that run fails.
            var withNodes = OldProjects.Migrate(frame, OldProjects.CreateDb2x("Plant", true), "Plant", new MemoryDbAdapter2(), "Plant-nodes", cancel: false, Console.Out);
            var cancelled = OldProjects.Migrate(frame, OldProjects.CreateDb2x("Plant", false), "Plant", new MemoryDbAdapter2(), "Plant-cancelled", cancel: true, Console.Out);
            Console.WriteLine("results: 2.x and 3.0 stores {0}, 2.x store with 2.x nodes {1}, cancelled run {2}", result, withNodes, cancelled);
            return result && !withNodes && !cancelled ? 0 : 1;
        }

        private static int Report(string what, Action action)
        {
            try
            {
                action();
                Console.WriteLine(what + ": converted");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("{0}: stopped ({1}: {2})", what, e.GetType().Name, e.GetBaseException().Message);
                return 1;
            }
        }
    }
}
