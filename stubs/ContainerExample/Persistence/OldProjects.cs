// Host side of the persistence jobs: the frame set-up (engine stand-in, type whitelist), old
// engineering data made by the project's own 2.x writer and 3.0 types, and the project stores.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using ContainerExample.ProjectStores;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.BackwardCompatible;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.Persistence.ProjectConversion;
using OEMFDTContainer.Runtime.Persistence.Utilities;
using V2x = OEMFDTContainer.Runtime.Persistence.Version2x;
using V300 = OEMFDTContainer.Runtime.Persistence.Version300;
using V400 = OEMFDTContainer.Runtime.Persistence.Version400;

namespace ContainerExample.ProjectStores
{
    public static class OldProjects
    {
        /// <summary>The frame, with the engineering-data types the frame allows to be read.</summary>
        public static PersistenceRuntimeFrame CreateFrame(TextWriter log = null)
        {
            SafeKnownTypes.WhiteListEntries = new[]
            {
                typeof(V400.DtmEngineeringData), typeof(V400.TopologyNodeEngineeringData), typeof(V400.ProjectEngineeringData),
                typeof(TrackingChangeList<AddressInfo>), typeof(AddressInfo),
            }.Select(t => new SafeKnownTypes.WhileListEntry(t)).ToList();
            return new PersistenceRuntimeFrame(log ?? Console.Out);
        }

        // ---- 3.0 records, in the layout the 3.0 reader (044) reads ----

        public static byte[] Project300(IList<string> rootNodes) => Write300((f, s) =>
        {
            f.Serialize(s, 2);
            f.Serialize(s, 1);
            f.Serialize(s, new SortedList { { "device", SystemIcons.Information } });
            f.Serialize(s, 1);
            var nodes = new StringCollection();
            nodes.AddRange(rootNodes.ToArray());
            f.Serialize(s, nodes);
        });

        public static byte[] Dtm300(string dtmId) => Write300((f, s) =>
        {
            f.Serialize(s, 5);
            f.Serialize(s, dtmId);
            f.Serialize(s, "param-" + dtmId);
            f.Serialize(s, DtmCategory.Device);
            var selector = new SurrogateSelector();
            selector.AddSurrogate(typeof(BusAddress), f.Context, new V300.SerializationSurrogate());
            selector.AddSurrogate(typeof(FDTVersion), f.Context, new V300.SerializationSurrogate());
            f.SurrogateSelector = selector;
            f.Serialize(s, new[] { new BusAddress("<BusInformation/>", "12") { IsActiveBusAddress = true } });
            f.Serialize(s, 0);
            f.Serialize(s, FDTVersion.FdtVersion12);
            f.SurrogateSelector = null;
            f.Serialize(s, DtmCategory.Device);
            f.Serialize(s, "Vendor.Dtm.1");
            f.Serialize(s, "<DtmDeviceType/>");
            f.Serialize(s, FDTVersion.FdtVersion12);
        });

        public static byte[] DtmNode300(string nodeId, string channelId) => Write300((f, s) =>
        {
            f.Serialize(s, V300.TopologyNodeType.DTMNode);
            f.Serialize(s, 1);
            f.Serialize(s, new List<string> { channelId });
            WriteNodeLinks300(f, s, nodeId);
        });

        public static byte[] ChannelNode300(string nodeId) => Write300((f, s) =>
        {
            f.Serialize(s, V300.TopologyNodeType.CommChannelNode);
            f.Serialize(s, 2);
            f.Serialize(s, "Channel " + nodeId);
            using (var protocols = new MemoryStream())
            {
                new DataContractSerializer(typeof(BusCategory[])).WriteObject(protocols, new[] { new BusCategory(Guid.NewGuid(), "Bus", BusCategory.CategoryType.MasterOrGateway) });
                f.Serialize(s, protocols.ToArray());
            }

            WriteNodeLinks300(f, s, nodeId);
        });

        private static void WriteNodeLinks300(IFormatter f, Stream s, string nodeId)
        {
            f.Serialize(s, nodeId);
            f.Serialize(s, new StringCollection());
            f.Serialize(s, new StringCollection());
        }

        private static byte[] Write300(Action<IFormatter, Stream> write)
        {
            using (var stream = new MemoryStream())
            {
                write(new BinaryFormatter(), stream);
                return stream.ToArray();
            }
        }

        // ---- 2.x records, written by the 2.x writer (043) ----

        public static byte[] DtmNode2x(string nodeId, string channelId)
        {
            var node = new V2x.TopologyNodeEngineeringData { NodeType = V2x.TopologyNodeType.DTMNode, NodeId = nodeId, ChildNodes = new StringCollection(), ParentNodes = new StringCollection(), ChannelIDs = new StringCollection() };
            node.ChannelIDs.Add(channelId);
            return node.Serialize();
        }

        public static byte[] Dtm2x(string dtmId) => new V2x.DtmEngineeringData
        {
            ProgId = "Vendor.Dtm.1", DtmId = dtmId, XmlParameterTag = "param", FdtDtmXmlInfo = "<DtmDeviceType/>", DtmType = DtmCategory.Device,
            DeviceBusAddress = new[] { new BusAddress("<BusInformation/>", "3") }, SupportedFdtVersion = FDTVersion.FdtVersion12,
        }.Serialize();

        // ---- project stores ----

        /// <summary>A 2.x store with one project: the project data and, if asked, two topology nodes.</summary>
        public static Db2xAdapter CreateDb2x(string projectName, bool withNodes)
        {
            var db = new Db2xAdapter();
            var project = db.CreateNewProjectRecord(projectName, new UserInformation());
            project.SaveEngineeringData(projectName, Project300(new[] { "NODE-1" }));
            project.SaveCustomAttributes(projectName, "<Attributes/>");
            foreach (var id in withNodes ? new[] { "NODE-1", "NODE-2" } : new string[0])
            {
                project.TopologyTable.Add(id).SaveEngineeringData(id, DtmNode2x(id, "CH-" + id));
            }

            return db;
        }

        /// <summary>A current store holding one 3.0 project: a DTM with instance data and a node.</summary>
        public static MemoryDbAdapter2 CreateDb300(string projectName)
        {
            var db = new MemoryDbAdapter2();
            var project = db.CreateNewProjectRecord(projectName, new UserInformation());
            project.SaveEngineeringData(Project300(new[] { "NODE-1" }));
            var dtm = project.DTMTable.Add("DTM-1");
            dtm.SaveEngineeringData(Dtm300("DTM-1"));
            dtm.InstanceData.FormatId = Guid.NewGuid();
            var record = dtm.InstanceData.AddRecord("parameters");
            record.Descriptor = "dataset";
            record.WriteData(new byte[] { 1, 2, 3 });
            project.TopologyTable.Add("NODE-1").SaveEngineeringData(DtmNode300("NODE-1", "CH-1"));
            return db;
        }

        /// <summary>Migrates one 2.x project; with cancel, the run is cancelled at its first progress report.</summary>
        public static bool Migrate(IRuntimeFrame frame, Db2xAdapter source, string projectName, MemoryDbAdapter2 target, string newName, bool cancel, TextWriter output)
        {
            var converter = new DbAdapterConverterFactory().CreateDbAdapterConverter(frame);
            converter.Initialize(newName, target);
            var started = new ManualResetEventSlim();
            IAsyncResult asyncResult = null;
            asyncResult = converter.BeginConvertFdt1DbAdapter(projectName, source, (progress, state) =>
            {
                output.WriteLine("progress {0}%", progress.Progress);
                if (cancel)
                {
                    started.Wait();
                    converter.CancelConvert(asyncResult);
                }
            }, null, null);
            started.Set();
            var result = converter.EndConvert(asyncResult);
            WriteStore(target, output);
            return result;
        }

        public static bool MigrateFdt2(IRuntimeFrame frame, MemoryDbAdapter2 source, string projectName, MemoryDbAdapter2 target, string newName, TextWriter output)
        {
            var converter = new DbAdapterConverterFactory().CreateDbAdapterConverter(frame);
            converter.Initialize(newName, target);
            var asyncResult = converter.BeginConvertFdt2DbAdapter(new[] { projectName }, source, (progress, state) => output.WriteLine("progress {0}%", progress.Progress), null, null);
            var result = converter.EndConvert(asyncResult);
            WriteStore(target, output);
            return result;
        }

        private static void WriteStore(MemoryDbAdapter2 store, TextWriter output)
        {
            foreach (var project in store.Projects.Values)
            {
                output.WriteLine("project {0}: data {1} bytes, attributes {2}, DTMs {3}, nodes {4}", project.ProjectName, project.EngineeringData?.Length ?? 0,
                    project.CustomAttributes, ((IDTMTable2)project).Count(), ((ITopologyTable2)project).Count());
            }
        }
    }
}
