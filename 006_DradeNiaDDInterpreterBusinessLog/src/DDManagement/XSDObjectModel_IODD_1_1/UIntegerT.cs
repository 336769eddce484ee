namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1
{
    /// <remarks>
    /// The items as read from the file, kept before the instantiation normalizes them.
    /// </remarks>
    public partial class UIntegerT
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public AbstractValueT[] BackupOfItems { get; set; }
    }
}
