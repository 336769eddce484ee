namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
    public enum AccessRightsT {

        ro,

        rw,

        wo,

        none,
    }
}
