using System;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Allows a commonly used octet string type with a predefined set of restrictions.
    /// </summary>
    public sealed class OctetStringProcessDataItem : OctetStringType, IProcessDataItem
    {
        /// <summary>
        /// Process data properties are kept by this helper, built over this parameter in the
        /// constructor.
        /// </summary>
        private readonly ProcessDataItem _processDataItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="OctetStringProcessDataItem"/> class.
        /// </summary>
        public OctetStringProcessDataItem()
        {
            // Building the helper over this instance links its access right and name to this
            // parameter.
            _processDataItem = new ProcessDataItem(this);
        }
        #region IProcessDataItem Members


        /// <summary>
        /// Access right of the process data item
        /// </summary>
        public AccessRight AccessRight
        {
            get { return _processDataItem.AccessRight; }
            set { _processDataItem.AccessRight = value; }
        }


        /// <summary>
        /// Process Data direction
        /// </summary>
        public ProcessDataDirection Direction
        {
            get { return _processDataItem.Direction; }
            set { _processDataItem.Direction = value; }
        }

        /// <summary>
        /// Gets the proper text of the name of the ProcessDataItem, depending on the selected UI language. The text can
        /// vary between multiple languages. If there is no translation for the selected UI language, a translation for
        /// the main UI language is delivered.
        /// </summary>
        public String NameTxt
        {
            get { return _processDataItem.NameTxt; }
        }

        /// <summary>
        /// Length of the process data in bits
        /// </summary>
        /// <remarks>
        /// XSD type: UInt16
        /// </remarks>
        public ushort ProcessDataBitLength
        {
            // Length in bits, not bytes; for example 16 means two bytes.
            get { return _processDataItem.ProcessDataBitLength; }
            set { _processDataItem.ProcessDataBitLength = value; }
        }

        #endregion IProcessDataItem Members
    }
}
