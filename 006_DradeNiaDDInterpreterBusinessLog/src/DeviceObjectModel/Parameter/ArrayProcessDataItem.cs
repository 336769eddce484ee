using BasicComponents.BasicDeviceModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized <see cref="ArrayType"/>, which is a 
    /// process data item.
    /// </summary>
    public class ArrayProcessDataItem : ArrayType, IProcessDataItem
    {
        #region Member

        /// <summary>
        /// Specialized <see cref="ProcessDataItem"/> instance.
        /// </summary>
        private readonly ProcessDataItem _processDataItem;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayProcessDataItem"/> class.
        /// </summary>
        public ArrayProcessDataItem()
        {
            // The helper is given this instance, so its name text and its data refer to this
            // array. The field is readonly, so the helper is never swapped out.
            _processDataItem = new ProcessDataItem(this);

        }

        #region IProcessDataItem Members

        /// <summary>
        /// Not nullable specialization of <see cref="IProcessDataItem.AccessRight"/>.
        /// </summary>
        public AccessRight AccessRight
        {
            // The access right lives only in the helper and is not stored on this object.
            get { return _processDataItem.AccessRight; }
            set { _processDataItem.AccessRight = value; }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IProcessDataItem.BitOffset"/>.
        /// </summary>
        public ushort BitOffset
        {
            // The bit offset of the process data item is kept in the helper. It is not related to
            // the BitOffset of any array element.
            get { return _processDataItem.BitOffset; }
            set { _processDataItem.BitOffset = value; }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IProcessDataItem.Direction"/>.
        /// </summary>
        public ProcessDataDirection Direction
        {
            // The direction is kept in the helper; reads and writes go straight through to it.
            get { return _processDataItem.Direction; }
            set { _processDataItem.Direction = value; }
        }

        /// <summary>
        /// Specialization of <see cref="IProcessDataItem.NameTxt"/>, which always
        /// returns a value.
        /// </summary>
        public string NameTxt
        {
            // The name text comes from the helper, which was built around this instance.
            get { return _processDataItem.NameTxt; }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IProcessDataItem.ProcessDataBitLength"/>.
        /// </summary>
        public ushort ProcessDataBitLength
        {
            // The bit length is stored in the helper, not in the array parameter.
            get { return _processDataItem.ProcessDataBitLength; }
            set { _processDataItem.ProcessDataBitLength = value; }
        }

        #endregion
    }
}
