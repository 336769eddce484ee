/*
 * Exercises the DTM interop layer through a PersistenceRuntimeFrame. RegisteredFrame registers the
 * interop types in the frame's IoC container, and each test then resolves a manager, factory,
 * identification matcher or logger from it. Containers, type info providers and the catalog are
 * objects made by StandInObject.Create from a name-to-function map. The tests cover adapting an
 * FDT 3 DTM for FDT 2 callers and an FDT 1 DTM for FDT 3 callers, and matching a scan against
 * catalogue entries. They also check the interop log file and a channel log that writes while
 * another writer holds its file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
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
using Xunit;

public class InteropManagerTests
{
    /// <summary>
    /// Turns name/value pairs into members; getters use names such as "get_Dtm". Each function
    /// ignores its arguments and returns the same value, and a duplicate name makes ToDictionary
    /// throw ArgumentException.
    /// </summary>
    private static Dictionary<string, Func<object[], object>> Members(params (string Name, object Value)[] members) =>
        members.ToDictionary(m => m.Name, m => (Func<object[], object>)(args => m.Value));

    private static PersistenceRuntimeFrame RegisteredFrame(string interopLogPath = null)
    {
        // TextWriter.Null discards whatever the frame writes as text output.
        var frame = new PersistenceRuntimeFrame(TextWriter.Null);
        // The log path setting is applied only when a folder is given; the logger test relies on a
        // frame without it resolving a null logger.
        if (interopLogPath != null)
        {
            ((RuntimeSettings)frame.Settings).SetSetting("InteropLogPath", interopLogPath);
        }

        // Registers the interop types with an empty project object; every test resolves its
        // services only after this call.
        DtmInteropFactory.RegisterTypeInModule(frame, StandInObject.Create<IDtmRuntimeProject>(Members()));
        return frame;
    }

    [Fact]
    public void Fdt3DtmIsUsedThroughFdt2InterfacesAndItsChannelAnswers()
    {
        var manager = RegisteredFrame().IocContainer.Resolve<IDtmInteropManager>();
        var tag = Guid.NewGuid();
        var typeInfo = StandInObject.Create<ITypeInfoProviderFdt3>(Members(("get_Fdt3TypeInfo", new TypeInfo { DatasetFormats = new DatasetFormats { Used = new DatasetFormat { Id = "ds3" } } })));
        var references = new DtmReferences();
        var container = StandInObject.Create<IDtmContainerFdt3>(Members(
            ("get_Dtm", new DeviceDtm3("7")), ("get_SystemTag", tag), ("get_DtmTag", "Device 3"), ("get_DtmReferences", references),
            ("get_DtmData", StandInObject.Create<IDtmData>(Members(("get_DeviceTypeInfo", typeInfo))))));

        // FindInteropFactory(2, 3) is cast to the FDT 2 factory interface, so the proxy is what an
        // FDT 2 caller sees of the FDT 3 container.
        var proxy = ((IDtmInteropFactoryFdt2)manager.FindInteropFactory(2, 3)).Adapt(null, container, Guid.NewGuid());

        Assert.Equal(tag, proxy.DtmSystemTag);
        Assert.Equal("Device 3", proxy.DtmSystemGuiLabel);
        Assert.Equal("ds3", proxy.DtmType.DatasetFormats.Used.Id);
        Assert.NotNull(proxy.NetworkData);
        // Adapting adds one entry to the container's DtmReferences, and disposing the proxy
        // removes it again: the count goes 1, then 0.
        Assert.Equal(1, references.Count);
        ((IDisposable)proxy).Dispose();
        Assert.Equal(0, references.Count);

        var channelContainer = StandInObject.Create<ICommChannelContainerFdt3>(Members(("get_Fdt3CommunicationChannel", new Channel()), ("get_DtmId", "dtm3")));
        var communication = ((IDtmInteropManagerFdt2)manager).GetFdt2Channel(channelContainer, tag).Communication;
        // The connect must report Connected before requests are sent over the channel.
        Assert.True(communication.EndConnect(communication.BeginConnect(new ConnectRequest(), null, null, null, null)).Connected);
        // Two round trips: the first sends bytes 4, 42 and the second sends only 4; the assertion
        // expects the second answer to hold the single byte 42.
        communication.EndCommunicationRequest(communication.BeginCommunicationRequest(new FdtList<TransactionRequest>(new TransactionRequest { Data = new byte[] { 4, 42 } }), tag, null, null, null));
        var read = communication.EndCommunicationRequest(communication.BeginCommunicationRequest(new FdtList<TransactionRequest>(new TransactionRequest { Data = new byte[] { 4 } }), tag, null, null, null));
        Assert.Equal(new byte[] { 42 }, read.Single().Data);
    }

    [Fact]
    public void Fdt1DtmIsUsedThroughFdt3InterfacesViaTheFdt2Factory()
    {
        var manager = RegisteredFrame().IocContainer.Resolve<IDtmInteropManager>();
        var tag = Guid.NewGuid();
        var fdt1Dtm = new Fdt1Dtm("StandIn.Dtm.1");
        var typeInfo = StandInObject.Create<ITypeInfoProviderFdt1>(Members(("get_CurrentDataSetFormat", new DatasetFormat { Id = "ds1" })));
        var container = StandInObject.Create<IDtmContainerFdt1>(Members(
            ("get_SystemTag", tag), ("GetDtmTag", "Device 1"), ("get_DtmDeviceTypeInfo", typeInfo), ("get_Fdt12XDtmObject", fdt1Dtm)));

        // The reverse direction: factory (3, 1) adapts an FDT 1 container for FDT 3 callers, and
        // the dataset format id comes from the FDT 1 CurrentDataSetFormat getter.
        var proxy = ((IDtmInteropFactoryFdt3)manager.FindInteropFactory(3, 1)).Adapt(null, container, Guid.NewGuid());

        Assert.Equal(tag, proxy.DtmSystemTag);
        Assert.Equal("Device 1", proxy.DtmSystemGuiLabel);
        Assert.Equal("ds1", proxy.DtmType.DatasetFormats.Used.Id);
        // GetFdt1Dtm must hand back the very object the container exposed, not a wrapper around
        // it.
        Assert.Same(fdt1Dtm, ((IDtmInteropManagerFdt1)manager).GetFdt1Dtm(container, tag));
        // A pairing without a factory, here 4 and 1, throws NotImplementedException rather than
        // returning null.
        Assert.Throws<NotImplementedException>(() => manager.FindInteropFactory(4, 1));
    }

    /// <summary>
    /// Device type "0x10" and support level "partial" are fixed; only the manufacturer, the
    /// revisions and the FDT 1 flag vary between entries.
    /// </summary>
    private static IDeviceIdentificationEntry Entry(string manufacturer, string software, string hardware, bool fdt1 = true) =>
        StandInObject.Create<IDeviceIdentificationEntry>(Members(
            ("get_ManufacturerId", new SimpleIdentAttribute("Manufacturer", manufacturer)), ("get_DeviceTypeId", new SimpleIdentAttribute("DeviceType", "0x10")),
            ("get_SoftwareRevision", new SimpleIdentAttribute("SoftwareRevision", software)), ("get_HardwareRevision", new SimpleIdentAttribute("HardwareRevision", hardware)),
            ("get_SupportLevel", new SimpleIdentAttribute("SupportLevel", "partial")), ("get_SupportsFdt1Versions", fdt1)));

    [Fact]
    public void ScannedDeviceMatchesCatalogueDeviceTypesBestRevisionFirst()
    {
        var frame = RegisteredFrame();
        // Registers an FDT 3 identification manager whose MatchDeviceScanInfo returns null.
        frame.IocContainer.RegisterInstance(StandInObject.Create<IDeviceIdentInfoManagerFdt3>(Members(("MatchDeviceScanInfo", null))), true);
        var hardwareOnly = Entry("0x2A", "2.0", "1.0");
        var both = Entry("0x2A", "1.1", "1.0");
        // Of these four entries, the assertion expects only hardwareOnly and both back: one has
        // manufacturer 0x99, and one has SupportsFdt1Versions false.
        var entries = new[] { hardwareOnly, Entry("0x99", "1.1", "1.0"), both, Entry("0x2A", "1.1", "1.0", fdt1: false) };
        // The lambda captures the entries variable itself, so reassigning entries later changes
        // what the next query returns.
        var catalog = StandInObject.Create<IDTMCatalog>(new Dictionary<string, Func<object[], object>> { ["DeviceIdentificationQuery"] = args => entries });
        var scan = new DeviceScanInfo
        {
            ProtocolId = Guid.NewGuid(), ManufacturerId = new DeviceScanValue("Manufacturer", "0x2a"), DeviceTypeId = new DeviceScanValue("DeviceType", "0x10"),
            SoftwareRevision = new DeviceScanValue("SoftwareRevision", "1.1"), HardwareRevision = new DeviceScanValue("HardwareRevision", "1.0"),
        };
        var matcher = DtmInteropFactory.CreateDeviceIdentInfoManager(frame, catalog);

        var results = matcher.MatchDeviceScanInfoFdt3(scan).Cast<MatchingDeviceResultFdt3>().ToList();

        // both, whose software 1.1 and hardware 1.0 match the scan, must come before hardwareOnly,
        // whose software 2.0 differs from the scanned 1.1.
        Assert.Equal(new[] { both, hardwareOnly }, results.Select(r => r.DeviceIdentificationEntry));
        Assert.All(results, r => Assert.Equal(MatchLevel.PartialMatch, r.MatchResult.MatchLevel));
        entries = new IDeviceIdentificationEntry[0];
        // With an empty catalogue the matcher still returns exactly one result, at NoMatch.
        Assert.Equal(MatchLevel.NoMatch, ((MatchingDeviceResultFdt3)matcher.MatchDeviceScanInfoFdt3(scan).Single()).MatchResult.MatchLevel);
    }

    [Fact]
    public void InteropLoggerWritesItsLogFileOnlyWithTheSetting()
    {
        var folder = Path.Combine(Path.GetTempPath(), "interop-log-" + Guid.NewGuid().ToString("N"));
        var logger = RegisteredFrame(folder).IocContainer.Resolve<IInteropLogger>();

        logger.LogInfo("connected to the stand-in DTM");
        logger.LogXml("parameters", "<a><b>1</b></a>");
        logger.LogException(new InvalidOperationException("outer", new IOException("inner")));

        // Single expects exactly one .log file in the folder, so all three calls write to the same
        // file.
        var text = File.ReadAllText(Directory.GetFiles(folder, "*.log").Single());
        Assert.Contains("connected to the stand-in DTM", text);
        Assert.Contains("<b>1</b>", text);
        // The inner IOException is expected under an INNER EXCEPTION heading.
        Assert.Contains("INNER EXCEPTION", text);
        Assert.Null(RegisteredFrame().IocContainer.Resolve<IInteropLogger>());
    }

    [Fact]
    public void ChannelLogWritesAnExceptionWhileAnotherThreadWritesALine()
    {
        // Loaded by name with throwOnError true, so a missing type fails here. The second
        // constructor argument is the DTM id.
        var type = Type.GetType("CommunicationLog, OEMFDTContainer.DtmInterop.Fdt2From3", true);
        var log = Activator.CreateInstance(type, Path.Combine(Path.GetTempPath(), "channel-log-" + Guid.NewGuid().ToString("N")), "dtm3");
        // Reads the private field to learn which file this log instance writes to.
        var path = (string)type.GetField("_logFilePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(log);
        Exception error = null;
        // Catching inside the thread keeps any exception, including the reflection wrapper, for
        // the assertion instead of losing it on the worker.
        var thread = new Thread(() => { try { type.GetMethod("LogException").Invoke(log, new object[] { new IOException("device gone") }); } catch (Exception e) { error = e; } });

        // Holding the lock and the append handle, the worker starts inside. Join(300) gives it
        // time to hit the busy file, and then the line is written and both are released.
        lock (path)
        using (var line = new StreamWriter(path, true)) // what WriteLine holds while it writes a line
        {
            thread.Start();
            thread.Join(300);
            line.WriteLine("Communication.CancelConnect");
        }
        // Waits without limit for the worker once the file is free.
        thread.Join();

        Assert.Null(error);
        // The exception's message must still reach the file despite the contention.
        Assert.Contains("Message: device gone", File.ReadAllText(path));
    }
}
