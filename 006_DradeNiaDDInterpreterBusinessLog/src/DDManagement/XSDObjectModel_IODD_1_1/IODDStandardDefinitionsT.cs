namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.io-link.com/IODD/2010/10")]
    [System.Xml.Serialization.XmlRootAttribute("IODDStandardDefinitions", Namespace = "http://www.io-link.com/IODD/2010/10", IsNullable = false)]
    public class IODDStandardDefinitionsT {

        private DocumentInfoT documentInfoField;

        private DatatypeCollectionT datatypeCollectionField;

        private IODDStandardVariableCollectionT variableCollectionField;

        private IODDStandardErrorTypeCollectionT errorTypeCollectionField;

        private IODDStandardEventCollectionT eventCollectionField;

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

        public DatatypeCollectionT DatatypeCollection {
            get {
                return this.datatypeCollectionField;
            }
            set {
                this.datatypeCollectionField = value;
            }
        }

        public IODDStandardVariableCollectionT VariableCollection {
            get {
                return this.variableCollectionField;
            }
            set {
                this.variableCollectionField = value;
            }
        }

        public IODDStandardErrorTypeCollectionT ErrorTypeCollection {
            get {
                return this.errorTypeCollectionField;
            }
            set {
                this.errorTypeCollectionField = value;
            }
        }

        public IODDStandardEventCollectionT EventCollection {
            get {
                return this.eventCollectionField;
            }
            set {
                this.eventCollectionField = value;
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
