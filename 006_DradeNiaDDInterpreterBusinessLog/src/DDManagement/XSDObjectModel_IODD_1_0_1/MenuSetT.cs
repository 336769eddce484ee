namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1
{
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class MenuSetT {
        
        private UIMenuRefSimpleT identificationMenuField;
        
        private UIMenuRefSimpleT parameterMenuField;
        
        private UIMenuRefSimpleT observationMenuField;
        
        private UIMenuRefSimpleT diagnosisMenuField;
        
        /// <remarks/>
        public UIMenuRefSimpleT IdentificationMenu {
            get {
                return this.identificationMenuField;
            }
            set {
                this.identificationMenuField = value;
            }
        }
        
        /// <remarks/>
        public UIMenuRefSimpleT ParameterMenu {
            get {
                return this.parameterMenuField;
            }
            set {
                this.parameterMenuField = value;
            }
        }
        
        /// <remarks/>
        public UIMenuRefSimpleT ObservationMenu {
            get {
                return this.observationMenuField;
            }
            set {
                this.observationMenuField = value;
            }
        }
        
        /// <remarks/>
        public UIMenuRefSimpleT DiagnosisMenu {
            get {
                return this.diagnosisMenuField;
            }
            set {
                this.diagnosisMenuField = value;
            }
        }
    }
}
