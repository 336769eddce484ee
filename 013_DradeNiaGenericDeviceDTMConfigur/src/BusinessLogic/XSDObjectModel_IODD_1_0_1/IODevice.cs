using System.Xml.Serialization;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.XSDObjectModel_IODD_1_0_1
{
    /// <summary>
    /// Root of an IODD 1.0.1 device description (schema namespace http://www.io-link.com/IODD/2009/11).
    /// </summary>
    [XmlRoot(Namespace = "http://www.io-link.com/IODD/2009/11", IsNullable = false)]
    public partial class IODevice : IODeviceT
    {
    }
}
