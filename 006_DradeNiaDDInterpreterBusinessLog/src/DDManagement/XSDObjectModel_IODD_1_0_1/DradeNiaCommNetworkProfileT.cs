namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DradeNiaCommNetworkProfileT : CommNetworkProfileT {
        
        private DradeNiaCommNetworkProfileTTransportLayers transportLayersField;
        
        private string dradeniaRevisionField;
        
        public DradeNiaCommNetworkProfileT() {
            this.dradeniaRevisionField = "V1.0";
        }
        
        /// <remarks/>
        public DradeNiaCommNetworkProfileTTransportLayers TransportLayers {
            get {
                return this.transportLayersField;
            }
            set {
                this.transportLayersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string dradeniaRevision {
            get {
                return this.dradeniaRevisionField;
            }
            set {
                this.dradeniaRevisionField = value;
            }
        }
    }
}
