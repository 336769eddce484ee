namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
    public enum CharacterEncodingT {

        [System.Xml.Serialization.XmlEnumAttribute("UTF-8")]
        UTF8,

        [System.Xml.Serialization.XmlEnumAttribute("US-ASCII")]
        USASCII,
    }
}
