/*
 * Holds one package row for the package overview grid. UpdateList fills the descriptive strings
 * from the tool's list output, and the grid binds to them and to IsChecked. Two rows compare equal
 * only when number, id, version and location all match; names and device data play no part in
 * that. IsChecked raises a change notice only on a real change, and the remove command reads it to
 * pick the rows to remove.
 */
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
            // A null part adds empty text, so a row with every name null shows as " -  - ".
            return this.ManufacturerName + " - " + this.DeviceTypeName + " - " + this.DeviceTypeRevisionList;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // An object of any other type becomes null here and so compares unequal.
            FDIPackage objAsPart = obj as FDIPackage;

            if (objAsPart == null)
                return false;

            return this.Equals(objAsPart);
        }

        /// <summary>
        /// Hash and equality use PackageNumber, PackageId, PackageVersion and PackageLocation,
        /// so listed packages stay distinct even when PackageNumber is not set.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiply by 31 wrap instead of throwing; a row with number 0
                // and all three strings null hashes to 0.
                int hash = PackageNumber;
                hash = hash * 31 + (PackageId == null ? 0 : PackageId.GetHashCode());
                hash = hash * 31 + (PackageVersion == null ? 0 : PackageVersion.GetHashCode());
                hash = hash * 31 + (PackageLocation == null ? 0 : PackageLocation.GetHashCode());
                return hash;
            }
        }

        public bool Equals(FDIPackage other)
        {
            if (other == null)
                return false;
            // The string comparison is ordinal and counts two nulls as equal, which matches the
            // null-as-0 rule in GetHashCode.
            return PackageNumber.Equals(other.PackageNumber)
                && string.Equals(PackageId, other.PackageId)
                && string.Equals(PackageVersion, other.PackageVersion)
                && string.Equals(PackageLocation, other.PackageLocation);
        }

        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                // Setting the same value again raises no notice.
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

    }
}
