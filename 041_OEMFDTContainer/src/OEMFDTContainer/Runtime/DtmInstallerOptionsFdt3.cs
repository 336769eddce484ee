namespace OEMFDTContainer.Runtime
{
    /// <summary>
    /// Options passed to BeginInstallation. The UI package depends on the BL package, so a
    /// combination with InstallDtmUi true and InstallDtmBl false is one the installer may reject.
    /// </summary>
    public class DtmInstallerOptionsFdt3
    {
        public DtmInstallerOptionsFdt3()
        {
            // Both parts default to true, so a bare new instance installs the full DTM. LicenseKey
            // stays null unless it is set.
            InstallDtmBl = true;
            InstallDtmUi = true;
        }
        /// <summary>
        /// Specifies whether the BusinessLogic (BL) package (namespace code)
        /// should be installed. The presentation part of the DTM (UI) should not be installed,
        /// if the BL was not installed. If this value is set to false, the default type description will be installed.
        /// </summary>
        public bool InstallDtmBl { get; set; }

        /// <summary>
        /// Specifies whether the UserInterface (UI) package (namespace presentation)
        /// should be installed. If this value is set to true, the BusinessLogic (BL) (namespace code) part
        /// should be installed too, otherwise the installer might fail or the DTM won't work.
        /// </summary>
        public bool InstallDtmUi { get; set; }

        /// <summary>
        /// Contains the license key that should be checked to authenticate the setup. This might be used if a 
        /// company want to sell DTMs which are downloadable from the Internet.
        /// </summary>
        public string LicenseKey { get; set; }
    }
}
