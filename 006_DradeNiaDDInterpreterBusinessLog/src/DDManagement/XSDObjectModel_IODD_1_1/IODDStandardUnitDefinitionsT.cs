namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
    [System.Xml.Serialization.XmlRootAttribute("IODDStandardUnitDefinitions", Namespace = "http://www.io-link.com/IODD/2010/10", IsNullable = false)]
    public class IODDStandardUnitDefinitionsT {

        private DocumentInfoT documentInfoField;

        private UnitCollectionT unitCollectionField;

        private ExternalTextCollectionT externalTextCollectionField;

        private StampT stampField;

        public DocumentInfoT DocumentInfo {
            get {
                return this.documentInfoField;
            }
            set {
                this.documentInfoField = value;
            }
        }

        public UnitCollectionT UnitCollection {
            get {
                return this.unitCollectionField;
            }
            set {
                this.unitCollectionField = value;
            }
        }

        public ExternalTextCollectionT ExternalTextCollection {
            get {
                return this.externalTextCollectionField;
            }
            set {
                this.externalTextCollectionField = value;
            }
        }

        public StampT Stamp {
            get {
                return this.stampField;
            }
            set {
                this.stampField = value;
            }
        }
    }
}
