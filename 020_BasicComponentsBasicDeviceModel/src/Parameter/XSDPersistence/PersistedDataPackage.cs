using System.Xml.Serialization;

namespace BasicComponents.BasicDeviceModel.Parameter.XSDPersistence
{
    /// <summary>
    /// The persisted form of a data package: &lt;PersistedDataPackage id persistenceFormat&gt;
    /// holding PersistedDataPackageItem elements with id and value attributes.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class PersistedDataPackage
    {
        [XmlElement("PersistedDataPackageItem")]
        public PersistedDataPackagePersistedDataPackageItem[] PersistedDataPackageItem { get; set; }

        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string persistenceFormat { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class PersistedDataPackagePersistedDataPackageItem
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }
}
