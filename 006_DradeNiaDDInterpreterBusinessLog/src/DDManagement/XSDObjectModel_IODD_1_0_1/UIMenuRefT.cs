namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UIMenuRefT : UIMenuRefSimpleT {
        
        private ConditionT conditionField;
        
        /// <remarks/>
        public ConditionT Condition {
            get {
                return this.conditionField;
            }
            set {
                this.conditionField = value;
            }
        }
    }
}
