/*
 * Builds the device identity model from the DeviceIdentity section of a parsed IODD 1.1 document.
 * Names, family, vendor text and vendor URL are stored as text ids rather than resolved strings,
 * and both the identity and each variant get the session's language service. Additional device ids
 * are recorded only when present. The logo, icons, symbols and variant names and descriptions
 * become empty strings when their XML element is missing. Each entry of the device variant
 * collection becomes one DeviceVariant, registered under its product id.
 */
using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    internal class DeviceIdentityInstantiator_IODD_1_1
    {
        private readonly ISessionInfrastructure _sessionInfrastructure;

        public DeviceIdentityInstantiator_IODD_1_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }


        internal DeviceIdentity Instantiate(IODevice deviceToInstantiate)
        {
            var di = new DeviceIdentity(_sessionInfrastructure.LanguageService);
            // These elements are dereferenced directly, so the parsed document must contain
            // DeviceName, DeviceFamily, VendorText and VendorUrl; a missing one throws
            // NullReferenceException.
            var deviceName = deviceToInstantiate.ProfileBody.DeviceIdentity.DeviceName.textId;
            var deviceFamily = deviceToInstantiate.ProfileBody.DeviceIdentity.DeviceFamily.textId;
            var deviceId = deviceToInstantiate.ProfileBody.DeviceIdentity.deviceId;
            var vendorId = deviceToInstantiate.ProfileBody.DeviceIdentity.vendorId;
            var vendorName = deviceToInstantiate.ProfileBody.DeviceIdentity.vendorName;
            var vendorText = deviceToInstantiate.ProfileBody.DeviceIdentity.VendorText.textId;
            var vendorUrl = deviceToInstantiate.ProfileBody.DeviceIdentity.VendorUrl.textId;

            di.DeviceName = deviceName;
            di.DeviceFamily = deviceFamily;
            di.DeviceId = deviceId;
            di.VendorId = vendorId;
            di.VendorName = vendorName;
            di.VendorText = vendorText;
            di.VendorUrl = vendorUrl;

            var additionalDeviceIds = deviceToInstantiate.ProfileBody.DeviceIdentity.additionalDeviceIds;
            // Without the attribute, SetSupportedProfileCharacteristics is not called and the
            // identity keeps whatever it starts with.
            if (additionalDeviceIds != null)
            {
                di.SetSupportedProfileCharacteristics(additionalDeviceIds);
            }

            // A missing VendorLogo element yields an empty file name rather than null.
            if (deviceToInstantiate.ProfileBody.DeviceIdentity.VendorLogo != null)
            {
                di.VendorLogoFileName = deviceToInstantiate.ProfileBody.DeviceIdentity.VendorLogo.name;
            }
            else
            {
                di.VendorLogoFileName = string.Empty;
            }

            // DeviceVariantCollection and its DeviceVariant array are assumed non-null; an empty
            // array leaves the identity with no variants.
            foreach(var deviceVariant in deviceToInstantiate.ProfileBody.DeviceIdentity.DeviceVariantCollection.DeviceVariant)
            {
                var dv = new DeviceVariant(_sessionInfrastructure.LanguageService);

                if (deviceVariant.deviceIcon != null)
                {
                    dv.DeviceIconFileName = deviceVariant.deviceIcon;
                }
                else
                {
                    dv.DeviceIconFileName = string.Empty;
                }

                if (deviceVariant.deviceSymbol != null)
                {
                    dv.DeviceSymbolFileName = deviceVariant.deviceSymbol;
                }
                else
                {
                    dv.DeviceSymbolFileName = string.Empty;
                }

                var productId = deviceVariant.productId;
                dv.ProductId = productId;

                // Starts empty so that a variant without a Name element still gets a non-null
                // product name; when present, the text id is stored.
                var productName = string.Empty;
                if (deviceVariant.Name != null)
                {
                    productName = deviceVariant.Name.textId;
                }
                dv.ProductName = productName;

                var productText = string.Empty;
                if (deviceVariant.Description != null)
                {
                    productText = deviceVariant.Description.textId;
                }
                dv.ProductText = productText;

                // The variant is registered under the same product id that was assigned to it.
                di.AddDeviceVariantEntry(productId, dv);
            }

			return di;
        }
    }
}
