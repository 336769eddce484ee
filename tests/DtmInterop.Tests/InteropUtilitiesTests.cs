/*
 * Tests the interop utilities for network data and DTM parameter XML. Nested builds a
 * NetworkDataInfo with a baud rate item and, inside a group, the given address item, so lookups
 * must search groups as well as the top level. One test compares and replaces the nested item; the
 * other writes DtmParameterData to XML and reads it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using OEMFDTContainer.DtmInterop.Utilities;
using Xunit;

public class InteropUtilitiesTests
{
    private static NetworkData Address(string value, bool readOnly = false) => new NetworkData { Id = "address", Name = "Bus address", Value = value, ReadOnly = readOnly };

    private static NetworkDataInfo Nested(NetworkData data) => new NetworkDataInfo
    {
        NetworkDataItems = new FdtList<NetworkDataItem>(
            new NetworkData { Id = "baudrate", Value = "9600" },
            new NetworkDataGroup { Name = "slave", NetworkDataItems = new FdtList<NetworkDataItem>(data) }),
    };

    [Fact]
    public void NestedNetworkDataIsComparedAndReplaced()
    {
        var info = Nested(Address("7"));

        // Expected results: true for an identical item, false when the value or ReadOnly differs,
        // and null when no item with that Id exists.
        Assert.True(NetworkDataIterop.CheckForChanges(info, Address("7")));
        Assert.False(NetworkDataIterop.CheckForChanges(info, Address("8")));
        Assert.False(NetworkDataIterop.CheckForChanges(info, Address("7", readOnly: true)));
        Assert.Null(NetworkDataIterop.CheckForChanges(info, new NetworkData { Id = "unknown" }));

        // Replacing reports true when the Id is found, and CheckForChanges then sees the new value
        // 8; an unknown Id gives false.
        Assert.True(NetworkDataIterop.ReplaceNetworkData(info, Address("8")));
        Assert.True(NetworkDataIterop.CheckForChanges(info, Address("8")));
        Assert.False(NetworkDataIterop.ReplaceNetworkData(info, new NetworkData { Id = "unknown" }));
    }

    [Fact]
    public void ParameterXmlIsReadIntoDataTypesAndWrittenBack()
    {
        var protocol = Guid.NewGuid();
        // The protocol guid passed here must reappear as the single entry of ActiveProtocols after
        // reading.
        var data = new DtmParameterData(new[] { protocol })
        {
            DeviceTypeInfo = new DeviceTypeInfo { DeviceTypeId = "4711", Manufacturer = "Stand-in" },
            ModificationInDevice = ModificationInDevice.Modified,
            NetworkDataInfo = Nested(Address("7")),
        };
        var transformer = new DtmParameterSchemaTransformer();

        var xml = data.CreateXml(transformer, "Device 1");
        var read = DtmParameterData.CreateFromXml(transformer, xml);

        Assert.Equal("4711", read.DeviceTypeInfo.DeviceTypeId);
        Assert.Equal(ModificationInDevice.Modified, read.ModificationInDevice);
        Assert.Equal(new List<Guid> { protocol }, read.ActiveProtocols);
        Assert.True(NetworkDataIterop.CheckForChanges(read.NetworkDataInfo, Address("7")));
        // Writing the read data again must give the same XML text, so the round trip keeps every
        // field set above.
        Assert.Equal(xml, read.CreateXml(transformer, "Device 1"));
    }
}
