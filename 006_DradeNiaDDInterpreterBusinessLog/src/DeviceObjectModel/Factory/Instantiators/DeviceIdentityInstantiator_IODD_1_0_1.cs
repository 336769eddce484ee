/*
 * Builds a DeviceIdentity from the DeviceIdentity section of a parsed IODD 1.0.1 device
 * description. It copies the vendor and device fields, then creates one DeviceVariant for each
 * variant entry and adds it to the identity. Both object types receive the same LanguageService
 * from the session infrastructure given to the constructor.
 */
using System;

using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Factory.Instantiators
{
    internal class DeviceIdentityInstantiator_IODD_1_0_1
    {
        /// <summary>
        /// Supplies the LanguageService that is passed to the DeviceIdentity and to every
        /// DeviceVariant this class creates.
        /// </summary>
        private readonly ISessionInfrastructure _sessionInfrastructure;

        public DeviceIdentityInstantiator_IODD_1_0_1(ISessionInfrastructure sessionInfrastructure)
        {
            _sessionInfrastructure = sessionInfrastructure;
        }

        /// <summary>
        /// Required parts (DeviceIdentity, DeviceFamily, VendorText, VendorUrl,
        /// DeviceVariantCollection) are dereferenced without null checks, so a missing one throws
        /// NullReferenceException. Optional parts become string.Empty.
        /// </summary>
        internal DeviceIdentity Instantiate(IODevice deviceToInstantiate)
        {
            DeviceIdentity deviceIdentity = new DeviceIdentity(_sessionInfrastructure.LanguageService);

			// Only text ids are copied here, not resolved text, and no lookup happens in this
			// method.
			string deviceFamily = deviceToInstantiate.ProfileBody.DeviceIdentity.DeviceFamily.textId;
        	uint deviceId = deviceToInstantiate.ProfileBody.DeviceIdentity.deviceId;
        	UInt16 vendorId = deviceToInstantiate.ProfileBody.DeviceIdentity.vendorId;
        	string vendorName = deviceToInstantiate.ProfileBody.DeviceIdentity.vendorName;
        	string vendorText = deviceToInstantiate.ProfileBody.DeviceIdentity.VendorText.textId;
        	string vendorUrl = deviceToInstantiate.ProfileBody.DeviceIdentity.VendorUrl.textId;

            deviceIdentity.DeviceFamily = deviceFamily;
        	deviceIdentity.DeviceId = deviceId;
        	deviceIdentity.VendorId = vendorId;
        	deviceIdentity.VendorName = vendorName;
        	deviceIdentity.VendorText = vendorText;
        	deviceIdentity.VendorUrl = vendorUrl;
        	
            // VendorLogo is optional, and the empty-string fallback keeps VendorLogoFileName from
            // ever being set to null.
            if (deviceToInstantiate.ProfileBody.DeviceIdentity.VendorLogo != null)
            {
                deviceIdentity.VendorLogoFileName = deviceToInstantiate.ProfileBody.DeviceIdentity.VendorLogo.name;
            }
            else
            {
                deviceIdentity.VendorLogoFileName = string.Empty;
            }

            // Each entry becomes its own DeviceVariant with fresh defaults, so values from one
            // variant never carry over to the next.
            foreach (DeviceVariantT deviceVariantEntry in deviceToInstantiate.ProfileBody.DeviceIdentity.DeviceVariantCollection.DeviceVariant)
            {
                DeviceVariant deviceVariant = new DeviceVariant(_sessionInfrastructure.LanguageService);
                
                if (deviceVariantEntry.deviceIcon != null)
                {
                    deviceVariant.DeviceIconFileName = deviceVariantEntry.deviceIcon;
                }
                else
                {
                    deviceVariant.DeviceIconFileName = string.Empty;
                }
                
                if (deviceVariantEntry.deviceSymbol != null)
                {
                    deviceVariant.DeviceSymbolFileName = deviceVariantEntry.deviceSymbol;
                }
                else
                {
                    deviceVariant.DeviceSymbolFileName = string.Empty;
                }

                // The same productId is both stored on the variant and used as its key in
                // AddDeviceVariantEntry. For example, an entry with productId "A" and no
                // ProductText is added under "A" with ProductText "".
                string productId = deviceVariantEntry.productId;
                deviceVariant.ProductId = productId;
                string productName = string.Empty;
                if (deviceVariantEntry.ProductName != null)
                {
                    productName = deviceVariantEntry.ProductName.textId;
                }
                deviceVariant.ProductName = productName;

                string productText = string.Empty;
                if (deviceVariantEntry.ProductText != null)
                {
                    productText = deviceVariantEntry.ProductText.textId;
                }

                deviceVariant.ProductText = productText;

                deviceIdentity.AddDeviceVariantEntry(productId, deviceVariant);
            }

        	return deviceIdentity;
        }
    }
}
