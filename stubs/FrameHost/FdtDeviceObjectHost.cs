// Stand-in for the frame's FDT device object at work (see FdtDeviceObject): the start
// `FrameHost.exe --fdt-device-object DIR` keeps a project in the runtime's project store (012) on a
// persistent-data tree, reopens it, keeps the DTM catalogue with its icons under DIR, and scans
// the diagnosis state (031) of project nodes whose stand-in devices have a state set here.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Text;
using DiagnosisDevices;
using Fdt.Dtm;
using IxmeLix5;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using PWID.Classes;
using PWID.Enumerations;

namespace FrameHost
{
    /// <summary>Project nodes with a stand-in device each, as the frame's project shows them.</summary>
    public class DiagnosisProject
    {
        public DiagnosisProject(Host host)
        {
            Project project = host.Kernel.Project;
            var bus = new ProjectNode("Plant", "PLANT", "", null, null);
            project.Add(bus);

            Fdt1 = new Fdt1DeviceDtm { State = (int)QuaneVelEnumProjectNodeDiagnosisState.OK };
            Fdt1Node = Add(project, new ProjectNode("FDT 1.2 device", "TT-100", "1", new CatalogueNode("Temperature", "Sample Vendor", "Temperature", "FDT 1.2", "1.0"), bus), Fdt1);
            Fdt1.Container = new NodeDtmEvents(Fdt1Node);

            Fdt2 = new StandInDtm.Fdt2.DeviceDtm();
            Fdt2Status = StatusFlag.FdtOk;
            Fdt2Node = Add(project, new ProjectNode("FDT .NET device", "FT-200", "2", new CatalogueNode("Flow", "Sample Vendor", "Flow", "FDT 2", "1.0"), bus), Fdt2);

            Hart = new HartDevice("PT-101", 3);
            HartChannel = new Channel("Channel1", Channel.HartProtocolId, Hart);
            HartNode = AddOnChannel(project, bus, "HART modem", HartChannel, new ProjectNode("HART device", Hart.Tag, "3", new CatalogueNode("Pressure Transmitter", "Sample Vendor", "Pressure", "HART", "2.1"), null), Hart);

            Profibus = new ProfibusPaDevice("LT-301", 12);
            ProfibusChannel = new Channel("DP1", Channel.ProfibusProtocolId, Profibus);
            ProfibusNode = AddOnChannel(project, bus, "Profibus master", ProfibusChannel, new ProjectNode("Profibus PA device", Profibus.Tag, "12", new CatalogueNode("Level Sensor", "Sample Vendor", "Level", "Profibus DP/V1", "3.02"), null), Profibus);
        }

        public Fdt1DeviceDtm Fdt1 { get; private set; }
        public ProjectNode Fdt1Node { get; private set; }
        public StandInDtm.Fdt2.DeviceDtm Fdt2 { get; private set; }

        /// <summary>The FDT .NET device's status: the file device.status beside its DTM.</summary>
        public StatusFlag Fdt2Status
        {
            set { File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(StandInDtm.Fdt2.DeviceDtm).Assembly.Location), "device.status"), value.ToString()); }
        }

        public ProjectNode Fdt2Node { get; private set; }
        public HartDevice Hart { get; private set; }
        public Channel HartChannel { get; private set; }
        public ProjectNode HartNode { get; private set; }
        public ProfibusPaDevice Profibus { get; private set; }
        public Channel ProfibusChannel { get; private set; }
        public ProjectNode ProfibusNode { get; private set; }

        private static ProjectNode Add(Project project, ProjectNode node, object dtm)
        {
            node.ObjectPointer = dtm;
            project.Add(node);
            return node;
        }

        /// <summary>communication DTM node → channel node → device node (a device on that channel).</summary>
        private static ProjectNode AddOnChannel(Project project, ProjectNode bus, string dtmName, Channel channel, ProjectNode template, object dtm)
        {
            var dtmNode = Add(project, new ProjectNode(dtmName, "", "", null, bus), new CommunicationDtm(dtmName, channel));
            var channelNode = Add(project, new ProjectNode(channel.Name, "", "", null, dtmNode) { NodeTyp = QuaneVelEnumProjectNodeTyp.FdtChannel }, null);
            return Add(project, new ProjectNode(template.Caption, template.Tagname, template.Address, template.CatalogueObject, channelNode), dtm);
        }
    }

    public static class FdtDeviceObjectHost
    {
        public static int Run(Host host, string dir)
        {
            Directory.CreateDirectory(dir);
            bool ok = true;
            var runtime = new PersistenceRuntimeFrame(Console.Out);
            var user = new UserInformation();
            UserInformation lockedBy;
            var tree = new PersistentDataItem("PWDO_FDT");

            using (var device = new FdtDeviceObject(host, runtime, Path.Combine(dir, "Catalog", "DtmCatalog.xml")))
            {
                device.SetPersistentData(tree);
                IDBAdapter2 store = device.DbAdapter;
                IProjectRecord2 project = store.CreateNewProjectRecord("Demo", user);
                project.Lock(user, out lockedBy);
                project.SaveEngineeringData(Encoding.UTF8.GetBytes("project engineering data"));
                project.SaveCustomAttributes("<Attributes owner=\"demo\"/>");
                IDTMRecord2 dtm = project.DTMTable.Add("DTM1");
                dtm.Lock(user, out lockedBy);
                dtm.SaveEngineeringData(new byte[] { 1, 2, 3 });
                dtm.InstanceData.Lock(user, out lockedBy);
                dtm.InstanceData.FormatId = Guid.NewGuid();
                dtm.InstanceData.AddRecord("Parameters").WriteData(Encoding.UTF8.GetBytes("<Parameters/>"));
                dtm.InstanceData.Unlock();
                dtm.Unlock();
                ITopologyRecord2 node = project.TopologyTable.Add("NODE1");
                node.Lock(user, out lockedBy);
                node.SaveEngineeringData(new byte[] { 9 });
                node.Unlock();
                project.Unlock();
                try
                {
                    project.SaveCustomAttributes("<Attributes/>");
                    ok = false;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Saving an unlocked project record: " + e.GetType().Name + ": " + e.Message);
                }
            }

            using (var device = new FdtDeviceObject(host, runtime, Path.Combine(dir, "Catalog", "DtmCatalog.xml")))
            {
                device.SetPersistentData(tree);
                UserInformation[] others;
                IProjectRecord2 project = device.DbAdapter.GetProjectRecord("Demo", user, DataAccessModeEnum.ReadOnly, out others);
                IDTMRecord2 dtm = project.DTMTable["DTM1"];
                Console.WriteLine("Project '" + project.ProjectName + "': " + Encoding.UTF8.GetString(project.LoadEngineeringData()) + ", " + project.LoadCustomAttributes() +
                    "; DTMs " + project.DTMTable.Count() + " (" + dtm.DTMID + ": " + BitConverter.ToString(dtm.LoadEngineeringData()) + ", instance record '" +
                    Encoding.UTF8.GetString(dtm.InstanceData["Parameters"].ReadData()) + "'), topology nodes " + project.TopologyTable.Count());

                IDTMCatalogRecord2 catalogue = device.DbAdapter.GetDtmCatalogRecord();
                catalogue.Lock(user, out lockedBy);
                catalogue.Save("<DtmCatalog><Dtm id=\"DTM1\"/></DtmCatalog>");
                catalogue.SaveIcons(new ReadOnlyCollection<DTMCatalogIcon>(new[] { new DTMCatalogIcon(Guid.NewGuid(), "Device", SystemIcons.Information) }));
                catalogue.Unlock();
                Console.WriteLine("DTM catalogue: " + catalogue.Load() + ", icons " + catalogue.LoadIcons().Count);
            }

            var old = new PersistentDataItem("PWDO_FDT");
            old.AddItem("ENGINEERINGDATA", new byte[] { 1 });
            try
            {
                using (var device = new FdtDeviceObject(host, runtime, Path.Combine(dir, "Catalog", "DtmCatalog.xml")))
                {
                    device.SetPersistentData(old);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Upgrading a project without adapter version: the conversion's type name is hidden (" + e.GetType().Name + ": " + e.Message + ")");
            }

            var devices = new DiagnosisProject(host);
            devices.Fdt1.State = (int)QuaneVelEnumProjectNodeDiagnosisState.OutOfSpecification;
            devices.Fdt2Status = StatusFlag.FdtMaintenance;
            devices.Hart.DeviceStatus = 0x80;
            devices.Profibus.Diagnosis = 0x00080000;
            host.Kernel.Diagnosis.ProjectNodeDiagnosisUpdateEvent += (s, e) => Console.WriteLine("Diagnosis of '" + e.DataItem.Node.Caption + "': " + e.DataItem.State + " at " + e.DataItem.TimeStamp.ToString("s"));
            using (var device = new FdtDeviceObject(host, runtime, Path.Combine(dir, "Catalog", "DtmCatalog.xml")))
            {
                foreach (ProjectNode n in new[] { devices.Fdt1Node, devices.Fdt2Node, devices.HartNode, devices.ProfibusNode })
                {
                    var scanner = device.CreateScanner(n);
                    var result = device.StartDiagnosis(scanner);
                    if (!result.AsyncWaitHandle.WaitOne(10000))
                    {
                        Console.WriteLine("No diagnosis of '" + n.Caption + "'");
                        ok = false;
                    }
                    scanner.Dispose();
                }
            }
            return ok ? 0 : 1;
        }
    }
}
