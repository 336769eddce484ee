using IxmeLix.WPF.Classes.ViewModel;

namespace PWFDIAddin
{
    /// <summary>
    /// Klasse hält die für die Übersicht benötigten Daten der einzelnen Pakete
    /// </summary>
    public class FDIPackage : clsVMBase, System.IEquatable<FDIPackage>
    {
        private bool m_IsChecked;

        public int PackageNumber { get; set; }
        public string PackageLocation { get; set; }
        public string PackageId { get; set; }
        public string PackageVersion { get; set; }
        public string PackageName { get; set; }
        public string ManufacturerName { get; set; }
        public string ManufacturerCode { get; set; }
        public string DeviceTypeGuid { get; set; }
        public string DeviceTypeName { get; set; }
        public string DeviceTypeCode { get; set; }
        public string DeviceTypeCommunicationProtocols { get; set; }
        public string DeviceTypeRevisionList { get; set; }
        public string DeploymentLocation { get; set; }

        public override string ToString()
        {
            // Display text, for example "Acme - Sensor - 1,2".
            return this.ManufacturerName + " - " + this.DeviceTypeName + " - " + this.DeviceTypeRevisionList;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            FDIPackage objAsPart = obj as FDIPackage;

            if (objAsPart == null)
                return false;

            return this.Equals(objAsPart);
        }

        /// <summary>
        /// Hash and equality use only PackageNumber. UpdateList never sets it, so every listed
        /// package compares equal to every other and hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return PackageNumber;
        }

        public bool Equals(FDIPackage other)
        {
            if (other == null)
                return false;
            return PackageNumber.Equals(other.PackageNumber);
        }

        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

    }
}
