/*
 * Checks that ExportXmlConverter turns an FDT 1 export document into FDT 3 import data. Export
 * holds one network with a gateway DTM. The gateway has a DTM info document, a parameter list
 * nested under several Contents levels, and one communication channel with a slave DTM, which the
 * converter must find through the nesting and the namespace prefixes. A second test expects false
 * for broken XML or a missing Network element, and success with null DtmNodes for a network
 * without devices.
 */
using System;
using System.Linq;
using Fdt.Frame.ImportExport;
using SydaRio.FdtContainer.ExportXmlConverters;
using Xunit;

namespace ExportXmlConverters.Tests
{
    public class ExportXmlConverterTests
    {
        /// <summary>
        /// Declares the prefixes fc, fcd, df and fgd; without these declarations the prefixed
        /// elements in Export would not be well-formed XML.
        /// </summary>
        private const string Ns =
            "xmlns:fc='http://www.fdtgroup.org/XMLSchema/FC/v1_0' xmlns:fcd='http://www.fdtgroup.org/XMLSchema/FCD/v5_0' " +
            "xmlns:df='http://www.fdtgroup.org/XMLSchema/DF/v1_0' xmlns:fgd='http://www.fdtgroup.org/XMLSchema/FGD/v1_0'";

        /// <summary>
        /// Fixed tags, so the parsed DtmSystemTag values can be compared with what was written into
        /// Export.
        /// </summary>
        private static readonly Guid GatewayTag = new Guid("11111111-2222-3333-4444-555555555555");
        private static readonly Guid SlaveTag = new Guid("66666666-7777-8888-9999-000000000000");

        // A gateway with a parameter set and one channel holding a slave with a generic description.
        private static readonly string Export =
            "<FdtData " + Ns + "><TIN><Network tag='NET1' label='Plant network'><TopologicalContents>" +
            "<FdCommunicationChannel><Contents><FdCommunicationChannel><Contents><FdtGroup><Contents>" +
            "<FdDtm tag='" + GatewayTag + "' label='Gateway'>" +
            "<df:FdtDocument><df:DtmInfo name='GW'/></df:FdtDocument>" +
            "<fcd:Contents><fcd:Contents><fcd:Contents><fcd:Contents><fgd:DAT-ParamElementList><fgd:P id='1'/></fgd:DAT-ParamElementList></fcd:Contents></fcd:Contents></fcd:Contents></fcd:Contents>" +
            "<fcd:Contents><fcd:Contents><fcd:FdtChannel><fcd:Contents><fcd:Contents><fcd:Contents>" +
            "<fc:FdCommunicationChannel tag='CH1' label='Channel 1' descriptor='Profibus DP'><fc:Contents><fcd:FdtGroup><fcd:Contents><fcd:Contents><fcd:Contents><fcd:FcDtm><fcd:Contents>" +
            "<fcd:FdDtm tag='" + SlaveTag + "' label='Slave'><fgd:Generic><fgd:Id>7</fgd:Id></fgd:Generic></fcd:FdDtm>" +
            "</fcd:Contents></fcd:FcDtm></fcd:Contents></fcd:Contents></fcd:Contents></fcd:FdtGroup></fc:Contents></fc:FdCommunicationChannel>" +
            "</fcd:Contents></fcd:Contents></fcd:Contents></fcd:FdtChannel></fcd:Contents></fcd:Contents>" +
            "</FdDtm></Contents></FdtGroup></Contents></FdCommunicationChannel></Contents></FdCommunicationChannel>" +
            "</TopologicalContents></Network></TIN></FdtData>";

        [Fact]
        public void ExportWithDevicesAndChannelsBecomesImportData()
        {
            var converter = new ExportXmlConverter();

            // True signals success; the result is read from ImportData afterwards.
            Assert.True(converter.ConvertFdt1ExportXmlToFdt3ImportData(Export));

            var data = converter.ImportData;
            Assert.Equal("NET1", data.SourceInfo.Id);
            Assert.Equal("Plant network", data.SourceInfo.Label);
            // The gateway is the only top-level node; the channel and the slave are reached
            // through it.
            var gateway = Assert.IsType<Fdt1DtmNode>(Assert.Single(data.DtmNodes));
            Assert.Equal("Gateway", gateway.DtmSystemGuiLabel);
            Assert.Equal(GatewayTag, gateway.DtmSystemTag);
            // DtmInfoXml keeps the df:FdtDocument element as outer XML, starting at its own tag.
            Assert.StartsWith("<df:FdtDocument", gateway.DtmInfoXml);
            // The source used single quotes, the dataset has double ones, so the dataset is
            // re-serialised XML rather than a copy of the input text.
            Assert.Contains("<fgd:P id=\"1\"", gateway.Dataset);
            var channel = Assert.Single(gateway.ChannelNodes);
            Assert.Equal(new[] { "CH1", "Channel 1", "Profibus DP" }, new[] { channel.Id, channel.Label, channel.Descriptor });
            var slave = Assert.IsType<Fdt1DtmNode>(Assert.Single(channel.ChildDtmNodes));
            Assert.Equal(SlaveTag, slave.DtmSystemTag);
            Assert.StartsWith("<fgd:Generic", slave.DtmInfoXml);
            // A DTM without a parameter list gets an empty dataset, and one without channels gets
            // null ChannelNodes rather than an empty list.
            Assert.Equal(string.Empty, slave.Dataset);
            Assert.Null(slave.ChannelNodes);
        }

        [Fact]
        public void BrokenXmlOrMissingNetworkReturnsFalse()
        {
            var converter = new ExportXmlConverter();

            // Unclosed tags: parsing fails, and the method returns false instead of throwing.
            Assert.False(converter.ConvertFdt1ExportXmlToFdt3ImportData("<FdtData><TIN>"));
            // Well-formed but without a Network element: also false.
            Assert.False(converter.ConvertFdt1ExportXmlToFdt3ImportData("<FdtData><TIN/></FdtData>"));
            Assert.True(converter.ConvertFdt1ExportXmlToFdt3ImportData("<FdtData><TIN><Network tag='N' label='L'/></TIN></FdtData>"));
            // ImportData reflects the last, successful call.
            Assert.Null(converter.ImportData.DtmNodes);
        }
    }
}
