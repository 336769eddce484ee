namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DradeNiaInterfaceT {
        
        private DradeNiaInterfaceTBaudrate baudrateField;
        
        private bool baudrateFieldSpecified;
        
        private uint physicsField;
        
        private bool physicsFieldSpecified;
        
        private uint minCycleTimeField;
        
        private bool minCycleTimeFieldSpecified;
        
        private bool sioSupportedField;
        
        public DradeNiaInterfaceT() {
            this.physicsField = ((uint)(2));
            this.sioSupportedField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DradeNiaInterfaceTBaudrate baudrate {
            get {
                return this.baudrateField;
            }
            set {
                this.baudrateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool baudrateSpecified {
            get {
                return this.baudrateFieldSpecified;
            }
            set {
                this.baudrateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint physics {
            get {
                return this.physicsField;
            }
            set {
                this.physicsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool physicsSpecified {
            get {
                return this.physicsFieldSpecified;
            }
            set {
                this.physicsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint minCycleTime {
            get {
                return this.minCycleTimeField;
            }
            set {
                this.minCycleTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool minCycleTimeSpecified {
            get {
                return this.minCycleTimeFieldSpecified;
            }
            set {
                this.minCycleTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool sioSupported {
            get {
                return this.sioSupportedField;
            }
            set {
                this.sioSupportedField = value;
            }
        }
    }
}
