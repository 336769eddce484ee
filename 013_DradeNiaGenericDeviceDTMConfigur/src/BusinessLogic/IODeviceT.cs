using System;
using System.Xml.Serialization;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    // The parts of an IODD that the configurator reads when it adds a device description:
    // identity, document info and the files the description refers to. They are the same in IODD
    // 1.0.1 and 1.1; the elements take the namespace of the IODevice root of each version (see
    // XSDObjectModel_IODD_1_0_1 and XSDObjectModel_IODD_1_1), other elements are skipped.

    public partial class IODeviceT
    {
        public DocumentInfoT DocumentInfo { get; set; }

        public ProfileBodyT ProfileBody { get; set; }
    }

    public partial class DocumentInfoT
    {
        [XmlAttribute]
        public string version { get; set; }

        [XmlAttribute(DataType = "date")]
        public DateTime releaseDate { get; set; }
    }

    public partial class ProfileBodyT
    {
        public DeviceIdentityT DeviceIdentity { get; set; }
    }

    public partial class DeviceIdentityT
    {
        public VendorLogoT VendorLogo { get; set; }

        public DeviceVariantCollectionT DeviceVariantCollection { get; set; }

        [XmlAttribute]
        public ushort vendorId { get; set; }

        [XmlAttribute]
        public string vendorName { get; set; }

        [XmlAttribute]
        public uint deviceId { get; set; }
    }

    public partial class VendorLogoT
    {
        [XmlAttribute]
        public string name { get; set; }
    }

    public partial class DeviceVariantCollectionT
    {
        [XmlElement("DeviceVariant")]
        public DeviceVariantT[] DeviceVariant { get; set; }
    }

    public partial class DeviceVariantT
    {
        [XmlAttribute]
        public string productId { get; set; }

        [XmlAttribute]
        public string deviceSymbol { get; set; }

        [XmlAttribute]
        public string deviceIcon { get; set; }
    }
}
