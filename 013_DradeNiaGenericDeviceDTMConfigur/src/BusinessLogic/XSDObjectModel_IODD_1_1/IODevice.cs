using System.Xml.Serialization;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.XSDObjectModel_IODD_1_1
{
    /// <summary>
    /// Root of an IODD 1.1 device description (schema namespace http://www.io-link.com/IODD/2010/10).
    /// </summary>
    [XmlRoot(Namespace = "http://www.io-link.com/IODD/2010/10", IsNullable = false)]
    public partial class IODevice : IODeviceT
    {
    }
}
