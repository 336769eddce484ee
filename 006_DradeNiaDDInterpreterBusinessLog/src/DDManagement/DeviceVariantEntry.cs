/*
 * Holds one device variant's product id, localized name and description, and its firmware and
 * hardware revisions. Each Init overload copies the id from a deserialized 1.0.1 or 1.1 variant
 * and turns its text ids into strings through the given LanguageService. The catalogue's variant
 * lookup matches against the product id stored here.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    using BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;

    internal class DeviceVariantEntry : IDeviceVariantEntry
    {
        private string          _firmwareRevision;
        private string          _hardwareRevision;
        private string          _productDescriptionTxt;
        private string          _productId;
        private string          _productNameTxt;

        #region IDeviceVariantEntry Members
        /// <summary>
        /// Unlike the other entry types, these properties have public setters.
        /// </summary>
        public string FirmwareRevision 
        {   get { return this._firmwareRevision; }
            set { this._firmwareRevision = value; }
        }

        public string HardwareRevision
        {   get { return this._hardwareRevision; }
            set { this._hardwareRevision = value; }
        }

        public string ProductDescriptionTxt
        {   get { return this._productDescriptionTxt; }
            set { this._productDescriptionTxt = value; }
        }

        public string ProductId
        {   get { return this._productId; }
            set { this._productId = value; }
        }

        public string ProductNameTxt
        {   get { return this._productNameTxt; }
            set { this._productNameTxt = value; }
        }
        #endregion
        
        /// <summary>
        /// A 1.0.1 variant carries ProductName and ProductText text ids and both revisions, so
        /// every field gets filled.
        /// </summary>
        internal void Init(DeviceVariantT deviceVariant, LanguageService languageService)
        {
            this._productId                 = deviceVariant.productId;

            string productNameId            = deviceVariant.ProductName.textId;
            this._productNameTxt            = languageService.GetText(productNameId);

            string productTextId            = deviceVariant.ProductText.textId;
            this._productDescriptionTxt     = languageService.GetText(productTextId);

            this._firmwareRevision          = deviceVariant.firmwareRevision;
            this._hardwareRevision          = deviceVariant.hardwareRevision;
        }

        /// <summary>
        /// The 1.1 model names its text ids Name and Description, and this overload copies no
        /// revisions, so FirmwareRevision and HardwareRevision stay null for 1.1 entries.
        /// </summary>
        internal void Init(XSDObjectModel_IODD_1_1.DeviceVariantT deviceVariant, LanguageService languageService)
        {
            this._productId                 = deviceVariant.productId;

            string productNameId            = deviceVariant.Name.textId;
            this._productNameTxt            = languageService.GetText(productNameId);

            string productTextId            = deviceVariant.Description.textId;
            this._productDescriptionTxt     = languageService.GetText(productTextId);
        }
    }
}
