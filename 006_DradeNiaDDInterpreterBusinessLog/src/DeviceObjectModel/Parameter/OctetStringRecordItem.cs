using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized element of a data type, which specifies an
    /// octet string data type.
    /// </summary>
    public class OctetStringRecordItem : OctetStringType, IRecordItem
    {
        #region Member

        /// <summary>
        /// Specialized <see cref="RecordItem"/> instance.
        /// </summary>
        private readonly RecordItem _recordItem;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OctetStringRecordItem"/> class.
        /// </summary>
        /// <param name="parent">The specialization of a data structure, which owns
        /// this object.</param>
        public OctetStringRecordItem(IRecordType parent)
        {
            // The helper works on this instance, so the name text and the record data refer to
            // this octet string item.
            _recordItem = new RecordItem(this, parent);

            // Parent is also kept here, because IRecordItem.Parent is served by this property and
            // not by the helper.
            Parent = parent;
        }

        #region IRecordItem Members

        /// <summary>
        /// Specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IRecordItem.Name"/>.
        /// The name if a record item of the name of its parent's name
        /// concatenanted with its subIndex.
        /// </summary>
        public override string Name
        {
            get
            {
                // Overriding Name makes every use of the base name show the helper's text, so Name
                // and NameTxt always agree.
                return _recordItem.NameTxt;
            }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IRecordItem.AccessRightRestriction"/>.
        /// </summary>
        public AccessRight AccessRightRestriction
        {
            get
            {
                // The access right restriction is stored in the helper only.
                return _recordItem.AccessRightRestriction;
            }
            set
            {
                // Written straight through to the helper, without any check against the parent's
                // access right.
                _recordItem.AccessRightRestriction = value;
            }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IRecordItem.BitOffset"/>.
        /// </summary>
        public uint BitOffset
        {
            get
            {
                // The bit offset is kept in the helper.
                return _recordItem.BitOffset;
            }
            set
            {
                // Written as given, without a check for overlap with other items.
                _recordItem.BitOffset = value;
            }
        }

        /// <summary>
        /// Specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IRecordItem.NameTxt"/>.
        /// </summary>
        public string NameTxt
        {
            // Returns the same text as Name.
            get { return _recordItem.NameTxt; }
        }

        /// <summary>
        /// Specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IRecordItem.Parent"/>, which must be
        /// of type <see cref="IRecordType"/>.
        /// </summary>
        public IRecordType Parent
        {
            // Set once in the constructor; the private setter keeps it fixed.
            get;
            private set;
        }

        /// <summary>
        /// Not nullable specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IRecordItem.SubIndex"/>.
        /// </summary>
        public byte SubIndex
        {
            get
            {
                // The subindex is stored in the helper.
                return _recordItem.SubIndex;
            }
            set
            {
                // A new subindex goes to the helper and can change the name text it returns.
                _recordItem.SubIndex = value;
            }
        }
        #endregion
    }
}
