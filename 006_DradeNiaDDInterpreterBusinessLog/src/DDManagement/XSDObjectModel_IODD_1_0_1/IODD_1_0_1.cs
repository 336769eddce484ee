// Object model of the IODD device description files, generated from the schema shipped with
// the interpreter (xsd /classes) and kept with the members the interpreter reads.
namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1 {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2009/11")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.io-link.com/IODD/2009/11", IsNullable=false)]
    public partial class IODevice {
        
        private DocumentInfoT documentInfoField;
        
        private ProfileHeaderT profileHeaderField;
        
        private ProfileBodyT profileBodyField;
        
        private CommNetworkProfileT commNetworkProfileField;
        
        private ExternalTextCollectionT externalTextCollectionField;
        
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
        public ProfileHeaderT ProfileHeader {
            get {
                return this.profileHeaderField;
            }
            set {
                this.profileHeaderField = value;
            }
        }
        
        /// <remarks/>
        public ProfileBodyT ProfileBody {
            get {
                return this.profileBodyField;
            }
            set {
                this.profileBodyField = value;
            }
        }
        
        /// <remarks/>
        public CommNetworkProfileT CommNetworkProfile {
            get {
                return this.commNetworkProfileField;
            }
            set {
                this.commNetworkProfileField = value;
            }
        }
        
        /// <remarks/>
        public ExternalTextCollectionT ExternalTextCollection {
            get {
                return this.externalTextCollectionField;
            }
            set {
                this.externalTextCollectionField = value;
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UnitCollectionT {
        
        private UnitCollectionTUnit[] unitField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Unit")]
        public UnitCollectionTUnit[] Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UnitCollectionTUnit {
        
        private string codeField;
        
        private string abbrField;
        
        private string textIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string abbr {
            get {
                return this.abbrField;
            }
            set {
                this.abbrField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string textId {
            get {
                return this.textIdField;
            }
            set {
                this.textIdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class IODDStandardEventCollectionT {
        
        private EventT[] eventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Event")]
        public EventT[] Event {
            get {
                return this.eventField;
            }
            set {
                this.eventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class EventT {
        
        private TextRefT nameField;
        
        private TextRefT descriptionField;
        
        private ushort codeField;
        
        private EventTType typeField;
        
        private bool typeFieldSpecified;
        
        private EventTMode modeField;
        
        private bool modeFieldSpecified;
        
        /// <remarks/>
        public TextRefT Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EventTType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool typeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EventTMode mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool modeSpecified {
            get {
                return this.modeFieldSpecified;
            }
            set {
                this.modeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class TextRefT {
        
        private string textIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string textId {
            get {
                return this.textIdField;
            }
            set {
                this.textIdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class IODDStandardVariableCollectionT {
        
        private IODDStandardVariableT[] variableField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Variable")]
        public IODDStandardVariableT[] Variable {
            get {
                return this.variableField;
            }
            set {
                this.variableField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class IODDStandardVariableT : VariableT {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IODDStandardVariableT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class VariableT : AbstractVariableT {
        
        private ushort indexField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort index {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariableT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IODDStandardVariableT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class AbstractVariableT : DataItemT {
        
        private RecordItemInfoT[] recordItemInfoField;
        
        private TextRefT nameField;
        
        private TextRefT descriptionField;
        
        private AccessRightsT accessRightsField;
        
        private string defaultValueField;
        
        private bool dynamicField;
        
        private bool modifiesOtherVariablesField;
        
        private bool excludedFromDataStorageField;
        
        public AbstractVariableT() {
            this.dynamicField = false;
            this.modifiesOtherVariablesField = false;
            this.excludedFromDataStorageField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RecordItemInfo")]
        public RecordItemInfoT[] RecordItemInfo {
            get {
                return this.recordItemInfoField;
            }
            set {
                this.recordItemInfoField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AccessRightsT accessRights {
            get {
                return this.accessRightsField;
            }
            set {
                this.accessRightsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string defaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool dynamic {
            get {
                return this.dynamicField;
            }
            set {
                this.dynamicField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool modifiesOtherVariables {
            get {
                return this.modifiesOtherVariablesField;
            }
            set {
                this.modifiesOtherVariablesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool excludedFromDataStorage {
            get {
                return this.excludedFromDataStorageField;
            }
            set {
                this.excludedFromDataStorageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class RecordItemInfoT {
        
        private byte subindexField;
        
        private string defaultValueField;
        
        private bool modifiesOtherVariablesField;
        
        private bool excludedFromDataStorageField;
        
        public RecordItemInfoT() {
            this.modifiesOtherVariablesField = false;
            this.excludedFromDataStorageField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte subindex {
            get {
                return this.subindexField;
            }
            set {
                this.subindexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string defaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool modifiesOtherVariables {
            get {
                return this.modifiesOtherVariablesField;
            }
            set {
                this.modifiesOtherVariablesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool excludedFromDataStorage {
            get {
                return this.excludedFromDataStorageField;
            }
            set {
                this.excludedFromDataStorageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessDataItemT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractVariableT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VariableT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IODDStandardVariableT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class DataItemT {
        
        private object itemField;
        
        private string idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Datatype", typeof(DatatypeT))]
        [System.Xml.Serialization.XmlElementAttribute("DatatypeRef", typeof(DatatypeRefT))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ComplexDatatypeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ArrayT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SimpleDatatypeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeSpanT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OctetStringT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StringT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NumberT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32T))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class DatatypeT {
        
        private string idField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ArrayT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class ComplexDatatypeT : DatatypeT {
        
        private bool subindexAccessSupportedField;
        
        public ComplexDatatypeT() {
            this.subindexAccessSupportedField = true;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool subindexAccessSupported {
            get {
                return this.subindexAccessSupportedField;
            }
            set {
                this.subindexAccessSupportedField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class RecordT : ComplexDatatypeT {
        
        private RecordItemT[] recordItemField;
        
        private ushort bitLengthField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("RecordItem")]
        public RecordItemT[] RecordItem {
            get {
                return this.recordItemField;
            }
            set {
                this.recordItemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort bitLength {
            get {
                return this.bitLengthField;
            }
            set {
                this.bitLengthField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class RecordItemT {
        
        private object itemField;
        
        private TextRefT nameField;
        
        private TextRefT descriptionField;
        
        private byte subindexField;
        
        private ushort bitOffsetField;
        
        private AccessRightsT accessRightRestrictionField;
        
        private bool accessRightRestrictionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DatatypeRef", typeof(DatatypeRefT))]
        [System.Xml.Serialization.XmlElementAttribute("SimpleDatatype", typeof(SimpleDatatypeT))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte subindex {
            get {
                return this.subindexField;
            }
            set {
                this.subindexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort bitOffset {
            get {
                return this.bitOffsetField;
            }
            set {
                this.bitOffsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AccessRightsT accessRightRestriction {
            get {
                return this.accessRightRestrictionField;
            }
            set {
                this.accessRightRestrictionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool accessRightRestrictionSpecified {
            get {
                return this.accessRightRestrictionFieldSpecified;
            }
            set {
                this.accessRightRestrictionFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DatatypeRefT {
        
        private string datatypeIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string datatypeId {
            get {
                return this.datatypeIdField;
            }
            set {
                this.datatypeIdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeSpanT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OctetStringT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StringT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NumberT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32T))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class SimpleDatatypeT : DatatypeT {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class TimeSpanT : SimpleDatatypeT {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class TimeT : SimpleDatatypeT {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class OctetStringT : SimpleDatatypeT {
        
        private byte fixedLengthField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte fixedLength {
            get {
                return this.fixedLengthField;
            }
            set {
                this.fixedLengthField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StringT : SimpleDatatypeT {
        
        private byte fixedLengthField;
        
        private CharacterEncodingT encodingField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte fixedLength {
            get {
                return this.fixedLengthField;
            }
            set {
                this.fixedLengthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public CharacterEncodingT encoding {
            get {
                return this.encodingField;
            }
            set {
                this.encodingField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32T))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class NumberT : SimpleDatatypeT {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class Float32T : NumberT {
        
        private AbstractValueT[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(Float32ValueT))]
        [System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(Float32ValueRangeT))]
        public AbstractValueT[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class Float32ValueT : SingleValueT {
        
        private float valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StdDataItemRefTSingleValue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanValueT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class SingleValueT : AbstractValueT {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ValueRangeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StdDataItemRefTValueRange))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueRangeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueRangeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueRangeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SingleValueT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StdDataItemRefTSingleValue))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanValueT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class AbstractValueT {
        
        private TextRefT nameField;
        
        /// <remarks/>
        public TextRefT Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StdDataItemRefTValueRange))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Float32ValueRangeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IntegerValueRangeT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIntegerValueRangeT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class ValueRangeT : AbstractValueT {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StdDataItemRefTValueRange : ValueRangeT {
        
        private string lowerValueField;
        
        private string upperValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lowerValue {
            get {
                return this.lowerValueField;
            }
            set {
                this.lowerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string upperValue {
            get {
                return this.upperValueField;
            }
            set {
                this.upperValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class Float32ValueRangeT : ValueRangeT {
        
        private float lowerValueField;
        
        private float upperValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float lowerValue {
            get {
                return this.lowerValueField;
            }
            set {
                this.lowerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float upperValue {
            get {
                return this.upperValueField;
            }
            set {
                this.upperValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class IntegerValueRangeT : ValueRangeT {
        
        private long lowerValueField;
        
        private long upperValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long lowerValue {
            get {
                return this.lowerValueField;
            }
            set {
                this.lowerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long upperValue {
            get {
                return this.upperValueField;
            }
            set {
                this.upperValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UIntegerValueRangeT : ValueRangeT {
        
        private ulong lowerValueField;
        
        private ulong upperValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong lowerValue {
            get {
                return this.lowerValueField;
            }
            set {
                this.lowerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong upperValue {
            get {
                return this.upperValueField;
            }
            set {
                this.upperValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StdDataItemRefTSingleValue : SingleValueT {
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class IntegerValueT : SingleValueT {
        
        private long valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UIntegerValueT : SingleValueT {
        
        private ulong valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class BooleanValueT : SingleValueT {
        
        private bool valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class IntegerT : NumberT {
        
        private AbstractValueT[] itemsField;
        
        private ushort bitLengthField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(IntegerValueT))]
        [System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(IntegerValueRangeT))]
        public AbstractValueT[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort bitLength {
            get {
                return this.bitLengthField;
            }
            set {
                this.bitLengthField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UIntegerT : NumberT {
        
        private AbstractValueT[] itemsField;
        
        private ushort bitLengthField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(UIntegerValueT))]
        [System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(UIntegerValueRangeT))]
        public AbstractValueT[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort bitLength {
            get {
                return this.bitLengthField;
            }
            set {
                this.bitLengthField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class BooleanT : SimpleDatatypeT {
        
        private BooleanValueT[] singleValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SingleValue")]
        public BooleanValueT[] SingleValue {
            get {
                return this.singleValueField;
            }
            set {
                this.singleValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ArrayT : ComplexDatatypeT {
        
        private object itemField;
        
        private uint countField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DatatypeRef", typeof(DatatypeRefT))]
        [System.Xml.Serialization.XmlElementAttribute("SimpleDatatype", typeof(SimpleDatatypeT))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint count {
            get {
                return this.countField;
            }
            set {
                this.countField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ProcessDataItemT : DataItemT {
        
        private TextRefT nameField;
        
        private ushort bitLengthField;
        
        /// <remarks/>
        public TextRefT Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort bitLength {
            get {
                return this.bitLengthField;
            }
            set {
                this.bitLengthField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StampT {
        
        private StampTChecker checkerField;
        
        private uint crcField;
        
        /// <remarks/>
        public StampTChecker Checker {
            get {
                return this.checkerField;
            }
            set {
                this.checkerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint crc {
            get {
                return this.crcField;
            }
            set {
                this.crcField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StampTChecker {
        
        private string nameField;
        
        private string versionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class TextDefinitionT {
        
        private string idField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PrimaryLanguageT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class LanguageT {
        
        private TextDefinitionT[] textField;
        
        private string langField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Text")]
        public TextDefinitionT[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
        public string lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class PrimaryLanguageT : LanguageT {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ExternalTextCollectionT {
        
        private PrimaryLanguageT primaryLanguageField;
        
        private LanguageT[] languageField;
        
        /// <remarks/>
        public PrimaryLanguageT PrimaryLanguage {
            get {
                return this.primaryLanguageField;
            }
            set {
                this.primaryLanguageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Language")]
        public LanguageT[] Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ConditionT {
        
        private string variableIdField;
        
        private byte subindexField;
        
        private bool subindexFieldSpecified;
        
        private byte valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string variableId {
            get {
                return this.variableIdField;
            }
            set {
                this.variableIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte subindex {
            get {
                return this.subindexField;
            }
            set {
                this.subindexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool subindexSpecified {
            get {
                return this.subindexFieldSpecified;
            }
            set {
                this.subindexFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIRecordItemRefT))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UIVariableRefT))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public abstract partial class UIDataItemRefT {
        
        private string variableIdField;
        
        private string buttonValueField;
        
        private decimal gradientField;
        
        private bool gradientFieldSpecified;
        
        private decimal offsetField;
        
        private bool offsetFieldSpecified;
        
        private string unitCodeField;
        
        private AccessRightsT accessRightRestrictionField;
        
        private bool accessRightRestrictionFieldSpecified;
        
        private UIDataItemRefTDisplayFormat displayFormatField;
        
        private bool displayFormatFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string variableId {
            get {
                return this.variableIdField;
            }
            set {
                this.variableIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string buttonValue {
            get {
                return this.buttonValueField;
            }
            set {
                this.buttonValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal gradient {
            get {
                return this.gradientField;
            }
            set {
                this.gradientField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool gradientSpecified {
            get {
                return this.gradientFieldSpecified;
            }
            set {
                this.gradientFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool offsetSpecified {
            get {
                return this.offsetFieldSpecified;
            }
            set {
                this.offsetFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string unitCode {
            get {
                return this.unitCodeField;
            }
            set {
                this.unitCodeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AccessRightsT accessRightRestriction {
            get {
                return this.accessRightRestrictionField;
            }
            set {
                this.accessRightRestrictionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool accessRightRestrictionSpecified {
            get {
                return this.accessRightRestrictionFieldSpecified;
            }
            set {
                this.accessRightRestrictionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public UIDataItemRefTDisplayFormat displayFormat {
            get {
                return this.displayFormatField;
            }
            set {
                this.displayFormatField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool displayFormatSpecified {
            get {
                return this.displayFormatFieldSpecified;
            }
            set {
                this.displayFormatFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UIRecordItemRefT : UIDataItemRefT {
        
        private byte subindexField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte subindex {
            get {
                return this.subindexField;
            }
            set {
                this.subindexField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UIVariableRefT : UIDataItemRefT {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class MenuT {
        
        private TextRefT nameField;
        
        private object[] itemsField;
        
        private string idField;
        
        /// <remarks/>
        public TextRefT Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MenuRef", typeof(UIMenuRefT))]
        [System.Xml.Serialization.XmlElementAttribute("RecordItemRef", typeof(UIRecordItemRefT))]
        [System.Xml.Serialization.XmlElementAttribute("VariableRef", typeof(UIVariableRefT))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UserInterfaceT {
        
        private UserInterfaceTMenuCollection menuCollectionField;
        
        private MenuSetT observerRoleMenuSetField;
        
        private MenuSetT maintenanceRoleMenuSetField;
        
        private MenuSetT specialistRoleMenuSetField;
        
        /// <remarks/>
        public UserInterfaceTMenuCollection MenuCollection {
            get {
                return this.menuCollectionField;
            }
            set {
                this.menuCollectionField = value;
            }
        }
        
        /// <remarks/>
        public MenuSetT ObserverRoleMenuSet {
            get {
                return this.observerRoleMenuSetField;
            }
            set {
                this.observerRoleMenuSetField = value;
            }
        }
        
        /// <remarks/>
        public MenuSetT MaintenanceRoleMenuSet {
            get {
                return this.maintenanceRoleMenuSetField;
            }
            set {
                this.maintenanceRoleMenuSetField = value;
            }
        }
        
        /// <remarks/>
        public MenuSetT SpecialistRoleMenuSet {
            get {
                return this.specialistRoleMenuSetField;
            }
            set {
                this.specialistRoleMenuSetField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class UserInterfaceTMenuCollection {
        
        private MenuT[] menuField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Menu")]
        public MenuT[] Menu {
            get {
                return this.menuField;
            }
            set {
                this.menuField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class EventCollectionT {
        
        private EventT[] eventField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Event")]
        public EventT[] Event {
            get {
                return this.eventField;
            }
            set {
                this.eventField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ProcessDataT {
        
        private ConditionT conditionField;
        
        private ProcessDataItemT processDataInField;
        
        private ProcessDataItemT processDataOutField;
        
        private string idField;
        
        /// <remarks/>
        public ConditionT Condition {
            get {
                return this.conditionField;
            }
            set {
                this.conditionField = value;
            }
        }
        
        /// <remarks/>
        public ProcessDataItemT ProcessDataIn {
            get {
                return this.processDataInField;
            }
            set {
                this.processDataInField = value;
            }
        }
        
        /// <remarks/>
        public ProcessDataItemT ProcessDataOut {
            get {
                return this.processDataOutField;
            }
            set {
                this.processDataOutField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ProcessDataCollectionT {
        
        private ProcessDataT[] processDataField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProcessData")]
        public ProcessDataT[] ProcessData {
            get {
                return this.processDataField;
            }
            set {
                this.processDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StdVariableRefTStdRecordItemRef {
        
        private object[] itemsField;
        
        private byte subindexField;
        
        private string defaultValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(StdDataItemRefTSingleValue))]
        [System.Xml.Serialization.XmlElementAttribute("StdSingleValueRef", typeof(StdSingleValueRefT))]
        [System.Xml.Serialization.XmlElementAttribute("StdValueRangeRef", typeof(StdValueRangeRefT))]
        [System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(StdDataItemRefTValueRange))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte subindex {
            get {
                return this.subindexField;
            }
            set {
                this.subindexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string defaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StdSingleValueRefT {
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StdValueRangeRefT {
        
        private string lowerValueField;
        
        private string upperValueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lowerValue {
            get {
                return this.lowerValueField;
            }
            set {
                this.lowerValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string upperValue {
            get {
                return this.upperValueField;
            }
            set {
                this.upperValueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class StdVariableRefT {
        
        private object[] itemsField;
        
        private StdVariableRefTStdRecordItemRef[] stdRecordItemRefField;
        
        private string idField;
        
        private string defaultValueField;
        
        private byte fixedLengthRestrictionField;
        
        private bool fixedLengthRestrictionFieldSpecified;
        
        private bool excludedFromDataStorageField;
        
        private bool excludedFromDataStorageFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SingleValue", typeof(StdDataItemRefTSingleValue))]
        [System.Xml.Serialization.XmlElementAttribute("StdSingleValueRef", typeof(StdSingleValueRefT))]
        [System.Xml.Serialization.XmlElementAttribute("StdValueRangeRef", typeof(StdValueRangeRefT))]
        [System.Xml.Serialization.XmlElementAttribute("ValueRange", typeof(StdDataItemRefTValueRange))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("StdRecordItemRef")]
        public StdVariableRefTStdRecordItemRef[] StdRecordItemRef {
            get {
                return this.stdRecordItemRefField;
            }
            set {
                this.stdRecordItemRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string defaultValue {
            get {
                return this.defaultValueField;
            }
            set {
                this.defaultValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte fixedLengthRestriction {
            get {
                return this.fixedLengthRestrictionField;
            }
            set {
                this.fixedLengthRestrictionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fixedLengthRestrictionSpecified {
            get {
                return this.fixedLengthRestrictionFieldSpecified;
            }
            set {
                this.fixedLengthRestrictionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool excludedFromDataStorage {
            get {
                return this.excludedFromDataStorageField;
            }
            set {
                this.excludedFromDataStorageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool excludedFromDataStorageSpecified {
            get {
                return this.excludedFromDataStorageFieldSpecified;
            }
            set {
                this.excludedFromDataStorageFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class VariableCollectionT {
        
        private StdVariableRefT[] stdVariableRefField;
        
        private AbstractVariableT stdDirectParameterRefField;
        
        private VariableT[] variableField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("StdVariableRef")]
        public StdVariableRefT[] StdVariableRef {
            get {
                return this.stdVariableRefField;
            }
            set {
                this.stdVariableRefField = value;
            }
        }
        
        /// <remarks/>
        public AbstractVariableT StdDirectParameterRef {
            get {
                return this.stdDirectParameterRefField;
            }
            set {
                this.stdDirectParameterRefField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Variable")]
        public VariableT[] Variable {
            get {
                return this.variableField;
            }
            set {
                this.variableField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DatatypeCollectionT {
        
        private DatatypeT[] datatypeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Datatype")]
        public DatatypeT[] Datatype {
            get {
                return this.datatypeField;
            }
            set {
                this.datatypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DeviceFunctionT {
        
        private DatatypeCollectionT datatypeCollectionField;
        
        private VariableCollectionT variableCollectionField;
        
        private ProcessDataCollectionT processDataCollectionField;
        
        private EventCollectionT eventCollectionField;
        
        private UserInterfaceT userInterfaceField;
        
        /// <remarks/>
        public DatatypeCollectionT DatatypeCollection {
            get {
                return this.datatypeCollectionField;
            }
            set {
                this.datatypeCollectionField = value;
            }
        }
        
        /// <remarks/>
        public VariableCollectionT VariableCollection {
            get {
                return this.variableCollectionField;
            }
            set {
                this.variableCollectionField = value;
            }
        }
        
        /// <remarks/>
        public ProcessDataCollectionT ProcessDataCollection {
            get {
                return this.processDataCollectionField;
            }
            set {
                this.processDataCollectionField = value;
            }
        }
        
        /// <remarks/>
        public EventCollectionT EventCollection {
            get {
                return this.eventCollectionField;
            }
            set {
                this.eventCollectionField = value;
            }
        }
        
        /// <remarks/>
        public UserInterfaceT UserInterface {
            get {
                return this.userInterfaceField;
            }
            set {
                this.userInterfaceField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DeviceVariantT {
        
        private TextRefT productNameField;
        
        private TextRefT productTextField;
        
        private string productIdField;
        
        private string hardwareRevisionField;
        
        private string firmwareRevisionField;
        
        private string deviceSymbolField;
        
        private string deviceIconField;
        
        /// <remarks/>
        public TextRefT ProductName {
            get {
                return this.productNameField;
            }
            set {
                this.productNameField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT ProductText {
            get {
                return this.productTextField;
            }
            set {
                this.productTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string productId {
            get {
                return this.productIdField;
            }
            set {
                this.productIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hardwareRevision {
            get {
                return this.hardwareRevisionField;
            }
            set {
                this.hardwareRevisionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string firmwareRevision {
            get {
                return this.firmwareRevisionField;
            }
            set {
                this.firmwareRevisionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deviceSymbol {
            get {
                return this.deviceSymbolField;
            }
            set {
                this.deviceSymbolField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string deviceIcon {
            get {
                return this.deviceIconField;
            }
            set {
                this.deviceIconField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DeviceIdentityT {
        
        private TextRefT vendorTextField;
        
        private TextRefT vendorUrlField;
        
        private DeviceIdentityTVendorLogo vendorLogoField;
        
        private TextRefT deviceNameField;
        
        private TextRefT deviceFamilyField;
        
        private DeviceIdentityTDeviceVariantCollection deviceVariantCollectionField;
        
        private ushort vendorIdField;
        
        private string vendorNameField;
        
        private uint deviceIdField;
        
        private uint[] additionalDeviceIdsField;
        
        /// <remarks/>
        public TextRefT VendorText {
            get {
                return this.vendorTextField;
            }
            set {
                this.vendorTextField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT VendorUrl {
            get {
                return this.vendorUrlField;
            }
            set {
                this.vendorUrlField = value;
            }
        }
        
        /// <remarks/>
        public DeviceIdentityTVendorLogo VendorLogo {
            get {
                return this.vendorLogoField;
            }
            set {
                this.vendorLogoField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT DeviceName {
            get {
                return this.deviceNameField;
            }
            set {
                this.deviceNameField = value;
            }
        }
        
        /// <remarks/>
        public TextRefT DeviceFamily {
            get {
                return this.deviceFamilyField;
            }
            set {
                this.deviceFamilyField = value;
            }
        }
        
        /// <remarks/>
        public DeviceIdentityTDeviceVariantCollection DeviceVariantCollection {
            get {
                return this.deviceVariantCollectionField;
            }
            set {
                this.deviceVariantCollectionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort vendorId {
            get {
                return this.vendorIdField;
            }
            set {
                this.vendorIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vendorName {
            get {
                return this.vendorNameField;
            }
            set {
                this.vendorNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint deviceId {
            get {
                return this.deviceIdField;
            }
            set {
                this.deviceIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint[] additionalDeviceIds {
            get {
                return this.additionalDeviceIdsField;
            }
            set {
                this.additionalDeviceIdsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DeviceIdentityTVendorLogo {
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class DeviceIdentityTDeviceVariantCollection {
        
        private DeviceVariantT[] deviceVariantField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DeviceVariant")]
        public DeviceVariantT[] DeviceVariant {
            get {
                return this.deviceVariantField;
            }
            set {
                this.deviceVariantField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ProfileBodyT {
        
        private DeviceIdentityT deviceIdentityField;
        
        private DeviceFunctionT deviceFunctionField;
        
        /// <remarks/>
        public DeviceIdentityT DeviceIdentity {
            get {
                return this.deviceIdentityField;
            }
            set {
                this.deviceIdentityField = value;
            }
        }
        
        /// <remarks/>
        public DeviceFunctionT DeviceFunction {
            get {
                return this.deviceFunctionField;
            }
            set {
                this.deviceFunctionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    public partial class ProfileHeaderT {
        
        private ProfileHeaderTProfileIdentification profileIdentificationField;
        
        private string profileRevisionField;
        
        private ProfileHeaderTProfileName profileNameField;
        
        private ProfileHeaderTProfileSource profileSourceField;
        
        private ProfileHeaderTProfileClassID profileClassIDField;
        
        /// <remarks/>
        public ProfileHeaderTProfileIdentification ProfileIdentification {
            get {
                return this.profileIdentificationField;
            }
            set {
                this.profileIdentificationField = value;
            }
        }
        
        /// <remarks/>
        public string ProfileRevision {
            get {
                return this.profileRevisionField;
            }
            set {
                this.profileRevisionField = value;
            }
        }
        
        /// <remarks/>
        public ProfileHeaderTProfileName ProfileName {
            get {
                return this.profileNameField;
            }
            set {
                this.profileNameField = value;
            }
        }
        
        /// <remarks/>
        public ProfileHeaderTProfileSource ProfileSource {
            get {
                return this.profileSourceField;
            }
            set {
                this.profileSourceField = value;
            }
        }
        
        /// <remarks/>
        public ProfileHeaderTProfileClassID ProfileClassID {
            get {
                return this.profileClassIDField;
            }
            set {
                this.profileClassIDField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    [System.Xml.Serialization.XmlRootAttribute("IODDStandardDefinitions", Namespace="http://www.io-link.com/IODD/2009/11", IsNullable=false)]
    public partial class IODDStandardDefinitionsT {
        
        private DocumentInfoT documentInfoField;
        
        private DatatypeCollectionT datatypeCollectionField;
        
        private IODDStandardVariableCollectionT variableCollectionField;
        
        private IODDStandardEventCollectionT eventCollectionField;
        
        private ExternalTextCollectionT externalTextCollectionField;
        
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
        public DatatypeCollectionT DatatypeCollection {
            get {
                return this.datatypeCollectionField;
            }
            set {
                this.datatypeCollectionField = value;
            }
        }
        
        /// <remarks/>
        public IODDStandardVariableCollectionT VariableCollection {
            get {
                return this.variableCollectionField;
            }
            set {
                this.variableCollectionField = value;
            }
        }
        
        /// <remarks/>
        public IODDStandardEventCollectionT EventCollection {
            get {
                return this.eventCollectionField;
            }
            set {
                this.eventCollectionField = value;
            }
        }
        
        /// <remarks/>
        public ExternalTextCollectionT ExternalTextCollection {
            get {
                return this.externalTextCollectionField;
            }
            set {
                this.externalTextCollectionField = value;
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.io-link.com/IODD/2009/11")]
    [System.Xml.Serialization.XmlRootAttribute("IODDStandardUnitDefinitions", Namespace="http://www.io-link.com/IODD/2009/11", IsNullable=false)]
    public partial class IODDStandardUnitDefinitionsT {
        
        private DocumentInfoT documentInfoField;
        
        private UnitCollectionT unitCollectionField;
        
        private ExternalTextCollectionT externalTextCollectionField;
        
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
        public UnitCollectionT UnitCollection {
            get {
                return this.unitCollectionField;
            }
            set {
                this.unitCollectionField = value;
            }
        }
        
        /// <remarks/>
        public ExternalTextCollectionT ExternalTextCollection {
            get {
                return this.externalTextCollectionField;
            }
            set {
                this.externalTextCollectionField = value;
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
