/*
 * Pins down rules of the versioned persistence code: change notification on 4.0 engineering data,
 * loading of 4.0 data that lacks a member, refusal messages, type whitelists when reading 3.0 and
 * 3.1 BinaryFormatter records, and migration of FDT2 projects into a MemoryDbAdapter2. Old-format
 * blobs are written by hand in the field order each reader consumes, or come from the OldProjects
 * helpers. Those helpers also create the frame whose IoC container some deserialisation takes as
 * an argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using ContainerExample.ProjectStores;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.Exceptions;
using OEMFDTContainer.Runtime.Persistence.ProjectConversion;
using OEMFDTContainer.Runtime.Persistence.Utilities;
using Xunit;
using V300 = OEMFDTContainer.Runtime.Persistence.Version300;
using V310 = OEMFDTContainer.Runtime.Persistence.Version310;
using V400 = OEMFDTContainer.Runtime.Persistence.Version400;

namespace Persistence.Tests
{
    public class PersistenceRuleTests
    {
        [Fact]
        public void Version400_BusAddressesFdt1_OnlyOtherAddressesRaiseDataChanged()
        {
            // The setter compares the new array with the current one: an equal address raises no
            // DataChanged, while one that differs only in IsActiveBusAddress counts as a change,
            // so the count goes from 0 to 1.
            var data = new V400.DtmEngineeringData { BusAddressesFdt1 = new[] { new BusAddress("<x/>", "1") } };
            var changes = 0;
            data.DataChanged += (sender, reason) => changes++;

            data.BusAddressesFdt1 = new[] { new BusAddress("<x/>", "1") };
            Assert.Equal(0, changes);
            data.BusAddressesFdt1 = new[] { new BusAddress("<x/>", "1") { IsActiveBusAddress = true } };
            Assert.Equal(1, changes);
        }

        [Fact]
        public void Version400_ReplaceOrAddBusAddressFdt2_RaisesDataChanged()
        {
            var data = new V400.DtmEngineeringData();
            var changes = 0;
            data.DataChanged += (sender, reason) => changes++;

            // Whether ReplaceOrAddItem adds or replaces, each call raises DataChanged, which gives
            // 2.
            data.BusAddressesFdt2.ReplaceOrAddItem(a => true, new AddressInfo());
            data.BusAddressesFdt2.ReplaceOrAddItem(a => true, new AddressInfo());
            Assert.Equal(2, changes);
        }

        [Fact]
        public void Version400_DtmDataWithoutProviderMember_LoadsWithoutTypeInfo()
        {
            var frame = OldProjects.CreateFrame(TextWriter.Null);
            // Serialises a record and then edits it: the envelope's "c" field holds Base64 JSON,
            // which is decoded, stripped of its empty "d" member, encoded again and put back in
            // place.
            var envelope = Encoding.UTF8.GetString(new V400.DtmEngineeringData { XmlParameterTag = "p" }.Serialize());
            var content = Regex.Match(envelope, "\"c\":\"([^\"]*)\"").Groups[1].Value;
            // "\\/" is the JSON escape for "/"; it is undone before Base64 decoding and restored
            // at 360 so the edited envelope keeps its form.
            var json = Encoding.UTF8.GetString(Convert.FromBase64String(content.Replace("\\/", "/"))).Replace("\"d\":\"\",", "");
            var blob = Encoding.UTF8.GetBytes(envelope.Replace(content, Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).Replace("/", "\\/")));

            // Without "d" the record still loads: DeviceTypeInfo is null and the other members,
            // such as the parameter tag, are kept.
            var data = V400.DtmEngineeringData.Deserialize(blob, frame.IocContainer);
            Assert.Null(data.DeviceTypeInfo);
            Assert.Equal("p", data.XmlParameterTag);
        }

        [Fact]
        public void Version400_AddDeviceIcon_EmptyNameRefusedWithItsMessage()
        {
            // StartsWith is used because ArgumentException may add the parameter name to the end
            // of its message.
            var e = Assert.Throws<ArgumentException>(() => new V400.ProjectEngineeringData().AddDeviceIcon(string.Empty, System.Drawing.SystemIcons.Information));
            Assert.StartsWith("Parameter could not be empty.", e.Message);
        }

        [Fact]
        public void StandardSerializer_TryDeserialize_OtherStoredTypeGivesNull()
        {
            // The frame is not used afterwards; the call is made only so that the frame has been
            // created before deserialising.
            OldProjects.CreateFrame(TextWriter.Null);
            var blob = new V400.TopologyNodeEngineeringData("N").Serialize();
            // TryDeserialize gives null instead of throwing when the blob holds another stored
            // type, here a topology node instead of project data.
            Assert.Null(new StandardSerializer().TryDeserialize<V400.ProjectEngineeringData>(blob));
        }

        [Fact]
        public void Version300_NewerRecordVersionRefusedWithItsMessage()
        {
            byte[] blob;
            using (var stream = new MemoryStream())
            {
                // A blob holding only the version number 6 is enough: the reader refuses it before
                // reading anything else.
                new BinaryFormatter().Serialize(stream, 6);
                blob = stream.ToArray();
            }

            var e = Assert.Throws<EngineeringDataReadException>(() => new V300.DtmEngineeringData().Deserialize(blob));
            Assert.Equal("DTM engineering data: version 2 expected, version 6 found.", e.Message);
        }

        /// <summary>
        /// Derived address type that is not among the known types the 3.0 reader accepts.
        /// </summary>
        public class StationAddress : AddressInfo { public string Station { get; set; } }

        /// <summary>A 3.0 DTM record with one address, stored with the known types its data contract needs.</summary>
        private static byte[] Dtm300WithAddress(AddressInfo address)
        {
            // Writes the fields in the order the 3.0 reader consumes them: version 5, two strings,
            // category, surrogate-encoded bus addresses, the address count, the known-type list,
            // the data-contract bytes of the address, then FDT version, category, two strings and
            // FDT version again; changing the order or a type breaks the blob.
            using (var stream = new MemoryStream())
            {
                var f = new BinaryFormatter();
                f.Serialize(stream, 5);
                f.Serialize(stream, "DTM-1");
                f.Serialize(stream, "param");
                f.Serialize(stream, DtmCategory.Device);
                // The surrogate is active only for the values the reader expects in surrogate form
                // and is cleared at 423, so the FDT version at 422 is written through it and the
                // one at 427 is not.
                var selector = new SurrogateSelector();
                selector.AddSurrogate(typeof(BusAddress), f.Context, new V300.SerializationSurrogate());
                selector.AddSurrogate(typeof(FDTVersion), f.Context, new V300.SerializationSurrogate());
                f.SurrogateSelector = selector;
                f.Serialize(stream, new BusAddress[0]);
                f.Serialize(stream, 1);
                // The known-type list is stored in the stream, so the reader decides whether to
                // honour it; listing StationAddress lets the serializer write the derived type.
                var knownTypes = new List<Type> { typeof(StationAddress) };
                f.Serialize(stream, knownTypes);
                using (var data = new MemoryStream())
                {
                    new DataContractSerializer(typeof(AddressInfo), knownTypes).WriteObject(data, address);
                    f.Serialize(stream, data.ToArray());
                }

                f.Serialize(stream, FDTVersion.FdtVersion12);
                f.SurrogateSelector = null;
                f.Serialize(stream, DtmCategory.Device);
                f.Serialize(stream, "Vendor.Dtm.1");
                f.Serialize(stream, "<DtmDeviceType/>");
                f.Serialize(stream, FDTVersion.FdtVersion12);
                return stream.ToArray();
            }
        }

        [Fact]
        public void Version300_AddressKnownTypesOffTheWhitelistAreNotUsed()
        {
            var data = new V300.DtmEngineeringData();
            data.Deserialize(Dtm300WithAddress(new AddressInfo()));
            // With a plain AddressInfo the record loads and yields exactly one address of the base
            // type.
            Assert.IsType<AddressInfo>(Assert.Single(data.AddressInfoList));

            // A StationAddress needs the stored known type; the reader does not use it, so the
            // data-contract read fails with a SerializationException.
            Assert.ThrowsAny<SerializationException>(() => new V300.DtmEngineeringData().Deserialize(Dtm300WithAddress(new StationAddress { Station = "3" })));
        }

        [Serializable]
        public class StoredSetting { public string Text = "x"; }

        /// <summary>
        /// 3.1 project layout: version 3, a SortedList of device icons keyed by name, then an array
        /// of root node ids.
        /// </summary>
        private static byte[] Project310(object icon)
        {
            using (var stream = new MemoryStream())
            {
                var f = new BinaryFormatter();
                f.Serialize(stream, 3);
                f.Serialize(stream, new SortedList { { "device", icon } });
                f.Serialize(stream, new[] { "NODE-1" });
                return stream.ToArray();
            }
        }

        [Fact]
        public void Version310_ReadsIconsAndNodes_RefusesTypesOffTheWhitelist()
        {
            var data = new V310.ProjectEngineeringData();
            data.Deserialize(Project310(System.Drawing.SystemIcons.Information));
            Assert.Equal("NODE-1", Assert.Single(data.RootNodes));
            Assert.IsType<System.Drawing.Icon>(data.DeviceIcons["device"]);

            // An icon entry whose type is not an icon makes Deserialize throw
            // InvalidOperationException instead of loading it.
            Assert.Throws<InvalidOperationException>(() => new V310.ProjectEngineeringData().Deserialize(Project310(new StoredSetting())));
        }

        [Fact]
        public void ConverterFactory_UnknownProjectDataRefused()
        {
            // Three arbitrary bytes match no known project data version, so the factory throws
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => new DbAdapterConverterFactory().GetProjectEngineeringDataVersion(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void MigrateFdt2_CopiesDtmInstanceDataAndConvertsItsEngineeringData()
        {
            var frame = OldProjects.CreateFrame(TextWriter.Null);
            // Source is a 3.0 database with project P built by OldProjects; the target starts
            // empty.
            var source = OldProjects.CreateDb300("P");
            var target = new MemoryDbAdapter2();

            Assert.True(OldProjects.MigrateFdt2(frame, source, "P", target, "New", TextWriter.Null));

            var sourceDtm = (IDTMInstanceData)source.Projects["P"].Dtms[0];
            var dtm = target.Projects["New"].Dtms["DTM-1"];
            // The DTM's format id and its "parameters" dataset (descriptor "dataset", bytes 1, 2,
            // 3) must match the source exactly, while its engineering data must read as 4.0 with
            // the tag "param-DTM-1".
            Assert.Equal(sourceDtm.FormatId, dtm.FormatId);
            Assert.Equal("dataset", dtm["parameters"].Descriptor);
            Assert.Equal(new byte[] { 1, 2, 3 }, dtm["parameters"].ReadData());
            Assert.Equal("param-DTM-1", V400.DtmEngineeringData.Deserialize(dtm.EngineeringData, frame.IocContainer).XmlParameterTag);
        }

        [Fact]
        public void MigrateFdt2_SeveralProjectsKeepTheirNames()
        {
            var source = OldProjects.CreateDb300("P");
            // Adds a second project, Q, whose 3.0 project data holds the root node NODE-2.
            source.CreateNewProjectRecord("Q", new UserInformation()).SaveEngineeringData(OldProjects.Project300(new[] { "NODE-2" }));
            var target = new MemoryDbAdapter2();

            var converter = new DbAdapterConverterFactory().CreateDbAdapterConverter(OldProjects.CreateFrame(TextWriter.Null));
            converter.Initialize("New", target);
            // Initialize gives the name "New", yet with two projects each keeps its source name, P
            // and Q.
            Assert.True(converter.EndConvert(converter.BeginConvertFdt2DbAdapter(new[] { "P", "Q" }, source, null, null, null)));
            Assert.Equal(new[] { "P", "Q" }, target.Projects.Keys.OrderBy(k => k));
            Assert.NotNull(target.Projects["P"].Dtms["DTM-1"]);
        }

        [Fact]
        public void MigrateFdt2_CancelledRunReportsFailure()
        {
            var converter = new DbAdapterConverterFactory().CreateDbAdapterConverter(OldProjects.CreateFrame(TextWriter.Null));
            converter.Initialize("New", new MemoryDbAdapter2());
            var started = new System.Threading.ManualResetEventSlim();
            IAsyncResult asyncResult = null;
            // The progress callback waits for the signal and then cancels from inside the running
            // conversion, so the cancel arrives while work is in progress; Set at 517 comes after
            // asyncResult is assigned, so the callback never sees it null.
            asyncResult = converter.BeginConvertFdt2DbAdapter(new[] { "P" }, OldProjects.CreateDb300("P"), (progress, state) =>
            {
                started.Wait();
                converter.CancelConvert(asyncResult);
            }, null, null);
            started.Set();
            // A cancelled run makes EndConvert return false.
            Assert.False(converter.EndConvert(asyncResult));
        }

        [Fact]
        public void MigrateFdt2_ProgressOfAProjectWithDtmsAndNodesStaysWithin100()
        {
            var output = new StringWriter();

            Assert.True(OldProjects.MigrateFdt2(OldProjects.CreateFrame(TextWriter.Null), OldProjects.CreateDb300("P"), "P", new MemoryDbAdapter2(), "New", output));

            // Turns lines such as "progress 42%" into 42: Substring(9) skips "progress ", and
            // TrimEnd removes the percent sign and a carriage return left by Windows line ends.
            var progress = output.ToString().Split('\n').Where(l => l.StartsWith("progress ")).Select(l => int.Parse(l.Substring(9).TrimEnd('%', '\r'))).ToList();
            Assert.Equal(100, progress.Last());
            Assert.All(progress, p => Assert.InRange(p, 0, 100));
        }
    }
}
