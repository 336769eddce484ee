/*
 * Checks the interpreter's device catalogue against the files a DtmHost provides. The first test
 * builds the default catalogue, expects two devices with their variants and a valid stamp, and
 * looks up a variant by vendor, device and product id. The second copies an IODD file with one
 * attribute changed. It expects the stamp check and CRCChecker to tell that copy from the
 * original, a file without a stamp, and a missing file.
 */
using System.IO;
using System.Linq;
using DradeNia.DDInterpreter.BusinessLogic.DDManagement;
using Xunit;

namespace Interpreter.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void CatalogueListsBothFormatsAndFindsAVariant()
        {
            using (var host = new DtmHost())
            {
                IDeviceCatalogue catalogue = host.Interpreter.DeviceCatalogueService.CreateCatalogueWithDefaults();

                // Two entries are expected: the sensor with device id 4660 and the valve with
                // 4661.
                Assert.Equal(2, catalogue.Devices.Count);
                IDeviceEntry sensor = catalogue.Devices.Single(d => d.DeviceId == 4660);
                Assert.Equal(888, sensor.VendorId);
                Assert.Equal("Test Sensor", sensor.DeviceNameTxt);
                Assert.Equal(new[] { "TS-100", "TS-200" }, sensor.DeviceVariants.Select(v => v.ProductId).ToArray());
                Assert.True(sensor.IsStampValid);

                IDeviceEntry valve = catalogue.Devices.Single(d => d.DeviceId == 4661);
                Assert.Equal("1.0", valve.DeviceVariants.Single().FirmwareRevision);

                IDeviceVariantEntry variant = host.Interpreter.DeviceCatalogueService.SearchDeviceVariantEntry(host.IoddFolder, 888, 4660, "TS-200");
                Assert.Equal("Test Sensor 200", variant.ProductNameTxt);
                // The product id lookup is case-sensitive: lower-case "ts-200" finds nothing and
                // yields null.
                Assert.Null(host.Interpreter.DeviceCatalogueService.SearchDeviceVariantEntry(host.IoddFolder, 888, 4660, "ts-200"));
            }
        }

        [Fact]
        public void StampCheckTellsAChangedFileFromTheOriginal()
        {
            using (var host = new DtmHost())
            {
                string original = Path.Combine(host.IoddFolder, "EHR-TestSensor-20261201-IODD1.1.xml");
                // The changed copy goes to the temp folder, so IoddFolder itself stays unchanged.
                string changed = Path.Combine(Path.GetTempPath(), "EHR-Changed-" + Path.GetRandomFileName() + ".xml");
                // Only one attribute value changes, so the stamp is still present but no longer
                // matches the content.
                File.WriteAllText(changed, File.ReadAllText(original).Replace("upperValue=\"1000\"", "upperValue=\"2000\""));
                try
                {
                    Assert.True(host.Interpreter.DeviceCatalogueService.IsStampValid(original));
                    Assert.False(host.Interpreter.DeviceCatalogueService.IsStampValid(changed));
                    Assert.Equal(CRCChecker.ResultCode.crcError, new CRCChecker().CheckCRC(changed));
                    // The standard definitions file carries no stamp at all.
                    Assert.Equal(CRCChecker.ResultCode.noStamp, new CRCChecker().CheckCRC(Path.Combine(host.SchemaFolder, "IODD-StandardDefinitions1.1.xml")));
                    Assert.Equal(CRCChecker.ResultCode.fileNotFound, new CRCChecker().CheckCRC(changed + ".missing"));
                }
                finally
                {
                    // In finally, so a failing assertion leaves no temp file behind.
                    File.Delete(changed);
                }
            }
        }
    }
}
