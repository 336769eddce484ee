namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    [System.Xml.Serialization.XmlRootAttribute("ExternalTextDocument", Namespace="http://www.io-link.com/IODD/2009/11", IsNullable=false)]
    public partial class ExternalTextDocumentT {
        
        private DocumentInfoT documentInfoField;
        
        private LanguageT languageField;
        
        private StampT stampField;
        
        /// <remarks/>
        public DocumentInfoT DocumentInfo {
            get {
                return this.documentInfoField;
            }
            set {
                this.documentInfoField = value;
            }
        }
        
        /// <remarks/>
        public LanguageT Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        /// <remarks/>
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
