using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a specialized <see cref="BooleanType"/>, which is a 
    /// process data item.
    /// </summary>
    public class BooleanProcessDataItem : BooleanType, IProcessDataItem
    {
        #region Member

        /// <summary>
        /// Specialized <see cref="ProcessDataItem"/> instance.
        /// </summary>
        private readonly ProcessDataItem _processDataItem;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanProcessDataItem"/> class.
        /// </summary>
        public BooleanProcessDataItem()
        {
            // The helper is given this instance, so its name text and its data refer to this
            // boolean parameter. The field is readonly, so the helper is never swapped out.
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
            get
            {
                // The name text comes from the helper, which was built around this instance.
                return _processDataItem.NameTxt;
            }
        }

        /// <summary>
        /// Not nullable specialization of <see cref="IProcessDataItem.ProcessDataBitLength"/>.
        /// </summary>
        public ushort ProcessDataBitLength
        {
            // The bit length is stored in the helper, not in the boolean parameter.
            get { return _processDataItem.ProcessDataBitLength; }
            set { _processDataItem.ProcessDataBitLength = value; }
        }

        #endregion
    }
}
