// Stand-in frame jobs: the interop broker (032 with 033, 034), device matching and
// the interop log, on the engine's stand-in frame and stand-in DTMs and containers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using OEMFDTContainer.DtmInterop;
using OEMFDTContainer.DtmRuntime;
using OEMFDTContainer.DtmRuntime.Data;
using OEMFDTContainer.Runtime;
using StandInDtm;
using StandInDtm.Fdt1;
using StandInDtm.Fdt3;

namespace ContainerExample.Commands
{
    public static class InteropBrokerCommands
    {
        private static Dictionary<string, Func<object[], object>> Members(params (string Name, object Value)[] members) =>
            members.ToDictionary(m => m.Name, m => (Func<object[], object>)(args => m.Value));

        private static PersistenceRuntimeFrame Frame(string interopLogPath)
        {
            var frame = new PersistenceRuntimeFrame(Console.Out);
            if (interopLogPath != null)
            {
                ((RuntimeSettings)frame.Settings).SetSetting("InteropLogPath", interopLogPath);
            }

            DtmInteropFactory.RegisterTypeInModule(frame, StandInObject.Create<IDtmRuntimeProject>(Members()));
            return frame;
        }

        /// <summary>
        /// InteropBroker [interopLogFolder]: an FDT 3 stand-in DTM used through the FDT 2 interfaces
        /// (its proxy and its channel, writing and reading a device register), and an FDT 1.2
        /// stand-in DTM used through the FDT 3 interfaces; with a folder, the interop log is written there.
        /// </summary>
        public static int InteropBroker(string[] args)
        {
            var frame = Frame(args.Length > 0 ? args[0] : null);
            var manager = frame.IocContainer.Resolve<IDtmInteropManager>();
            var logger = frame.IocContainer.Resolve<IInteropLogger>();

            var typeInfo3 = StandInObject.Create<ITypeInfoProviderFdt3>(Members(("get_Fdt3TypeInfo", new TypeInfo { DatasetFormats = new DatasetFormats { Used = new DatasetFormat { Id = "StandIn-DS-3" } } })));
            var container3 = StandInObject.Create<IDtmContainerFdt3>(Members(
                ("get_Dtm", new DeviceDtm3("7")), ("get_SystemTag", Guid.NewGuid()), ("get_DtmTag", "FDT 3 device"), ("get_DtmReferences", new DtmReferences()),
                ("get_DtmData", StandInObject.Create<IDtmData>(Members(("get_DeviceTypeInfo", typeInfo3))))));
            var fdt2Factory = (IDtmInteropFactoryFdt2)manager.FindInteropFactory(2, 3);
            var proxy2 = fdt2Factory.Adapt(null, container3, Guid.NewGuid());
            Console.WriteLine("FDT 3 DTM for FDT 2 callers (" + fdt2Factory.GetType().Name + "): " + proxy2.DtmSystemGuiLabel + ", data set " + proxy2.DtmType.DatasetFormats.Used.Id + ", network data " + (proxy2.NetworkData != null));
            logger?.LogInfo("FDT 3 DTM adapted for FDT 2: " + proxy2.DtmSystemGuiLabel);

            var channel = ((IDtmInteropManagerFdt2)manager).GetFdt2Channel(StandInObject.Create<ICommChannelContainerFdt3>(Members(("get_Fdt3CommunicationChannel", new Channel()), ("get_DtmId", "fdt3-device"))), Guid.NewGuid());
            var communication = channel.Communication;
            Console.WriteLine("  connected: " + communication.EndConnect(communication.BeginConnect(new ConnectRequest(), null, null, null, null)).Connected);
            FdtList<TransactionResponse> Transfer(params byte[] data) =>
                communication.EndCommunicationRequest(communication.BeginCommunicationRequest(new FdtList<TransactionRequest>(new TransactionRequest { Data = data }), Guid.Empty, null, null, null));
            Transfer(4, 42);
            Console.WriteLine("  register 4 read back: " + BitConverter.ToString(Transfer(4).Single().Data));

            var typeInfo1 = StandInObject.Create<ITypeInfoProviderFdt1>(Members(("get_CurrentDataSetFormat", new DatasetFormat { Id = "StandIn-DS-1" })));
            var container1 = StandInObject.Create<IDtmContainerFdt1>(Members(
                ("get_SystemTag", Guid.NewGuid()), ("GetDtmTag", "FDT 1.2 device"), ("get_DtmDeviceTypeInfo", typeInfo1), ("get_Fdt12XDtmObject", new Fdt1Dtm("StandIn.Fdt1Dtm.1"))));
            var fdt3Factory = (IDtmInteropFactoryFdt3)manager.FindInteropFactory(3, 1);
            var proxy3 = fdt3Factory.Adapt(null, container1, Guid.NewGuid());
            Console.WriteLine("FDT 1.2 DTM for FDT 3 callers (" + fdt3Factory.GetType().Name + "): " + proxy3.DtmSystemGuiLabel + ", data set " + proxy3.DtmType.DatasetFormats.Used.Id);
            Console.WriteLine("FDT 1.2 DTM for FDT 1.2 callers: " + ((Fdt1Dtm)((IDtmInteropManagerFdt1)manager).GetFdt1Dtm(container1, Guid.Empty)).ProgId);
            logger?.LogInfo("FDT 1.2 DTM adapted for FDT 3: " + proxy3.DtmSystemGuiLabel);
            return 0;
        }

        /// <summary>
        /// MatchDevice catalogue.txt manufacturer deviceType softwareRevision hardwareRevision: the
        /// catalogue file has one device type a line ("manufacturer deviceType software hardware
        /// supportLevel fdt1"); prints the matches of the scanned identification, best first.
        /// </summary>
        public static int MatchDevice(string[] args)
        {
            var frame = Frame(null);
            frame.IocContainer.RegisterInstance(StandInObject.Create<IDeviceIdentInfoManagerFdt3>(Members(("MatchDeviceScanInfo", null))), true);
            var entries = File.ReadAllLines(args[0]).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where(f => f.Length == 6)
                .Select(f => StandInObject.Create<IDeviceIdentificationEntry>(Members(
                    ("get_ManufacturerId", new SimpleIdentAttribute("Manufacturer", f[0])), ("get_DeviceTypeId", new SimpleIdentAttribute("DeviceType", f[1])),
                    ("get_SoftwareRevision", new SimpleIdentAttribute("SoftwareRevision", f[2])), ("get_HardwareRevision", new SimpleIdentAttribute("HardwareRevision", f[3])),
                    ("get_SupportLevel", new SimpleIdentAttribute("SupportLevel", f[4])), ("get_SupportsFdt1Versions", f[5] == "yes"), ("ToString", string.Join(" ", f)))))
                .ToArray();
            var catalog = StandInObject.Create<IDTMCatalog>(Members(("DeviceIdentificationQuery", entries)));
            var scan = new DeviceScanInfo
            {
                ManufacturerId = new DeviceScanValue("Manufacturer", args[1]), DeviceTypeId = new DeviceScanValue("DeviceType", args[2]),
                SoftwareRevision = new DeviceScanValue("SoftwareRevision", args[3]), HardwareRevision = new DeviceScanValue("HardwareRevision", args[4]),
            };
            foreach (MatchingDeviceResultFdt3 result in DtmInteropFactory.CreateDeviceIdentInfoManager(frame, catalog).MatchDeviceScanInfoFdt3(scan))
            {
                Console.WriteLine(result.MatchResult.MatchLevel + ": " + (result.DeviceIdentificationEntry?.ToString() ?? "no device type"));
            }

            return 0;
        }
    }
}
