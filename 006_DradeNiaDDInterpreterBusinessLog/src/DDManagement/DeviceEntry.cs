/*
 * Holds the catalogue's summary of one device description: identity numbers, vendor name, document
 * info, localized device and family names, variant list, file and icon paths and the stamp flag.
 * One of two Init overloads fills it from a deserialized IODD 1.0.1 or 1.1 object, resolving text
 * ids through the given LanguageService and building one DeviceVariantEntry per variant. The
 * catalogue sets file name, path, icon and IsStampValid afterwards. DeviceEntryName composes
 * display names from these values, and because the 1.0.1 Init leaves the device name empty, those
 * entries take the product-name branch.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections;
    using System.Globalization;


    internal class DeviceEntry : IDeviceEntry
    {
        private string                           _ddFileName;
        private string                           _ddFilePath;
        private string                           _ddIconFilePath;
        private string                           _deviceFamilyNameTxt;
        private uint                             _deviceId;
        private string                           _deviceNameTxt;
        /// <summary>
        /// Built by Init; DeviceVariants and DeviceVariantsUntyped both expose this same list.
        /// </summary>
        private List<IDeviceVariantEntry>        _deviceVariants;
        private string                           _documentInfoReleaseDate;
        private string                           _documentInfoVersion;
        /// <summary>
        /// Holds the encoded number produced by GetEncodedDradeNiaRevision, not the raw attribute
        /// text.
        /// </summary>
        private string                           _dradeniaRevision;
        private ReadOnlyCollection<int>          _supportedLanguagesList;
        private ushort                           _vendorId;
        private string                           _vendorName;

        #region IDeviceEntry Members
        public string DDFileName
        {
            get { return this._ddFileName; }
        }

        public string DDFilePath                            
        {
            get { return this._ddFilePath; }
        }

        public string DDIconFilePath
        {
            get { return this._ddIconFilePath; }
        }

        /// <summary>
        /// Conventions 1 and 3 build a product-based name, 2 builds a vendor-based one, and any
        /// other value throws NotImplementedException. Convention 1 also appends the schema
        /// version, while 3 leaves it off.
        /// </summary>
        public string DeviceEntryName(int namingConvention)
        {
            string deviceEntryName;

            if (namingConvention == 1 || namingConvention == 3)
            {
                // An empty device name is what the 1.0.1 Init produces, so the name is derived
                // from the variants' product names instead.
                if (string.IsNullOrEmpty(this._deviceNameTxt))
                {
                    string productName = string.Empty;

                    IDeviceVariantEntry[] tempDeviceVariants = new IDeviceVariantEntry[this.DeviceVariants.Count];
                    String[] productNames = new String[this.DeviceVariants.Count];
                    int i = 0;
                
                    foreach (IDeviceVariantEntry variant in this.DeviceVariants)
                    {
                        productNames[i] = variant.ProductNameTxt;
                        i++;
                    }

                    // Sorting makes the range use alphabetical ends rather than file order:
                    // variants "B", "C", "A" give "A..C", and with convention 1 "A..C IODD1.0.1".
                    Array.Sort(productNames);

                    if(productNames.Length > 1)
                    {
                        string firstProductName = productNames[0];
                        string lastProductName = productNames[productNames.Length - 1];

                        productName = firstProductName + ".." + lastProductName;
                    }
                    else if (tempDeviceVariants.Length == 1)
                    { 
                        // A single variant yields its product name alone; with no variants the
                        // name stays an empty string.
                        productName = productNames[0];
                    }

                    deviceEntryName = productName;

                    if(namingConvention == 1)
                    { 
                        deviceEntryName = deviceEntryName + " IODD1.0.1";
                    }
                }
                else
                {
                    // A non-empty device name, which the 1.1 Init fills from DeviceName, is used
                    // directly.
                    deviceEntryName = this._deviceNameTxt;

                    if (namingConvention == 1)
                    { 
                        deviceEntryName = deviceEntryName + " IODD1.1";
                    }
                }
            }
            else if (namingConvention == 2)
            {
                // Groups by vendor: a vendor named "X" gives "X (IODDs)".
                deviceEntryName = this.VendorName + " (IODDs)";
            }
            else
            {
                throw new NotImplementedException();
            }

            return deviceEntryName;
        }
        
        public string DeviceFamilyNameTxt
        {
            get { return this._deviceFamilyNameTxt; }
        }

        public uint DeviceId
        {
            get { return this._deviceId; }
        }

        public string DeviceNameTxt
        {
            get { return this._deviceNameTxt; }
        }

        public ICollection<IDeviceVariantEntry> DeviceVariants
        {
            get { return this._deviceVariants; }
        }

        public ICollection  DeviceVariantsUntyped
        {
            get { return this._deviceVariants; }
        }

        public string DocumentInfoReleaseDate
        {
            get { return this._documentInfoReleaseDate; }
        }

        public string DocumentInfoVersion
        {
            get { return this._documentInfoVersion; }
        }

        public string DradeNiaRevision
        {
            get { return this._dradeniaRevision; }
        }

        /// <summary>
        /// Set from outside after Init; this class never reads it.
        /// </summary>
        public bool IsStampValid { get; internal set; }

        public ICollection<int> SupportedLanguages
        {
            get { return this._supportedLanguagesList; }
        }

        public ICollection  SupportedLanguagesUntyped
        {
            get { return this._supportedLanguagesList; }
        }

        public ushort VendorId
        {
            get { return this._vendorId; }
        }

        public string VendorName
        { 
            get { return this._vendorName; } 
        }
        #endregion

        internal void Init(IODevice device, LanguageService languageService)
        {
            // Expects ProfileBody, DeviceIdentity, DocumentInfo, DeviceFamily and the variant
            // collection all to be present; a missing one throws NullReferenceException, which
            // ParseDeviceDescription's catch then logs.
            this._vendorId               = device.ProfileBody.DeviceIdentity.vendorId;
            this._deviceId               = device.ProfileBody.DeviceIdentity.deviceId;
            this._vendorName             = device.ProfileBody.DeviceIdentity.vendorName;
            // The collection comes straight from this file's language service and is held as
            // read-only.
            this._supportedLanguagesList = languageService.GetSupportedLanguages;
            this._dradeniaRevision         = GetEncodedDradeNiaRevision(device);
            this._documentInfoVersion    = device.DocumentInfo.version;
            // Keeps only the date part, written as four-digit year, month and day joined by
            // hyphens.
            this._documentInfoReleaseDate= device.DocumentInfo.releaseDate.Date.ToString("yyyy-MM-dd");
            // The 1.0.1 model supplies no device name here, so it stays empty and DeviceEntryName
            // falls back to product names.
            this._deviceNameTxt          = string.Empty;

            // Get texts from language file using the text-IDs from device description
            string deviceFamilyNameId    = device.ProfileBody.DeviceIdentity.DeviceFamily.textId;
            this._deviceFamilyNameTxt    = languageService.GetText(deviceFamilyNameId);

            // Initialize device variants
            this._deviceVariants         = new List<IDeviceVariantEntry>();
            // Each variant gets its own DeviceVariantEntry, added in the order of the description.
            int count               = device.ProfileBody.DeviceIdentity.DeviceVariantCollection.DeviceVariant.Length;
            for (int i = 0; i < count; i++)
            {
                DeviceVariantT variant = device.ProfileBody.DeviceIdentity.DeviceVariantCollection.DeviceVariant[i];

                DeviceVariantEntry deviceVariant = new DeviceVariantEntry();
                deviceVariant.Init(variant, languageService);

                this._deviceVariants.Add(deviceVariant);
            }
        }

        internal void Init(XSDObjectModel_IODD_1_1.IODevice device, LanguageService languageService)
        {
            this._vendorId               = device.ProfileBody.DeviceIdentity.vendorId;
            this._deviceId               = device.ProfileBody.DeviceIdentity.deviceId;
            this._vendorName             = device.ProfileBody.DeviceIdentity.vendorName;
            this._supportedLanguagesList = languageService.GetSupportedLanguages;
            this._dradeniaRevision         = GetEncodedDradeNiaRevision(device);
            this._documentInfoVersion    = device.DocumentInfo.version;
            this._documentInfoReleaseDate= device.DocumentInfo.releaseDate.Date.ToString("yyyy-MM-dd");
            
            // Get texts from language file using the text-IDs from device description
            string deviceNameId = device.ProfileBody.DeviceIdentity.DeviceName.textId;
            // Unlike the 1.0.1 path, the 1.1 model carries a DeviceName text id, so entries from
            // 1.1 files get a device name.
            this._deviceNameTxt = languageService.GetText(deviceNameId);
            string deviceFamilyNameId = device.ProfileBody.DeviceIdentity.DeviceFamily.textId;
            this._deviceFamilyNameTxt = languageService.GetText(deviceFamilyNameId);

            // Initialize device variants
            this._deviceVariants    = new List<IDeviceVariantEntry>();
            int count =  device.ProfileBody.DeviceIdentity.DeviceVariantCollection.DeviceVariant.Length;
            for (int i = 0; i < count; i++)
            {
                XSDObjectModel_IODD_1_1.DeviceVariantT variant 
                    = device.ProfileBody.DeviceIdentity.DeviceVariantCollection.DeviceVariant[i];
                
                DeviceVariantEntry deviceVariant = new DeviceVariantEntry();
                deviceVariant.Init(variant, languageService);

                this._deviceVariants.Add(deviceVariant);
            }
        }

        /// <summary>
        /// Used by the catalogue after Init to attach file-system details that the XML itself does
        /// not carry.
        /// </summary>
        internal void SetDDFileName(string ddFileName)
        {
            this._ddFileName = ddFileName;
        }

        internal void SetDDFilePath(string ddFilePath)
        {
            this._ddFilePath = ddFilePath;
        }

        internal void SetDDIconFilePath(string ddIconFilePath)
        {
            this._ddIconFilePath = ddIconFilePath;
        }

        #region Private Helpers

        private static string GetEncodedDradeNiaRevision(IODevice device)
        {
            // Casts the network profile to the vendor-specific type and reads the single
            // characters at positions 1 and 3, expecting a form like the model's default "V1.0";
            // each one is parsed as a decimal byte.
            string dradeniaRev = ((DradeNiaCommNetworkProfileT)device.CommNetworkProfile).dradeniaRevision;
            byte part1 = Convert.ToByte(dradeniaRev.Substring(1, 1), CultureInfo.InvariantCulture);
            byte part2 = Convert.ToByte(dradeniaRev.Substring(3, 1), CultureInfo.InvariantCulture);

            // Puts the first digit into the high nibble and the second into the low nibble, then
            // renders the byte in decimal: "V1.0" gives "16" and "V1.1" gives "17".
            return Convert.ToString((byte)((byte)(part1 << 4) | part2), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same encoding, applied to the 1.1 model's profile type.
        /// </summary>
        private static string GetEncodedDradeNiaRevision(XSDObjectModel_IODD_1_1.IODevice device)
        {
            string dradeniaRev = ((XSDObjectModel_IODD_1_1.DradeNiaCommNetworkProfileT)device.CommNetworkProfile).dradeniaRevision;
            byte part1 = Convert.ToByte(dradeniaRev.Substring(1, 1), CultureInfo.InvariantCulture);
            byte part2 = Convert.ToByte(dradeniaRev.Substring(3, 1), CultureInfo.InvariantCulture);

            return Convert.ToString((byte)((byte)(part1 << 4) | part2), CultureInfo.InvariantCulture);
        }
        #endregion

    }
}
