namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace = "http://www.io-link.com/IODD/2009/11")]
    public enum UIDataItemRefTDisplayFormat {

        Bin,

        Dec,

        Hex,

        Button,

        Event,

        MasterCycleTime,

        MinCycleTime,

        None,
    }
}
