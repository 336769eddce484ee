using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents an element of an array of octet string values.
    /// </summary>
    public class OctetStringArrayElement : OctetStringType, IArrayElement
    {
        #region Member

        /// <summary>
        /// Specialized <see cref="ArrayElement"/> instance using some of 
        /// its functionality.
        /// </summary>
        private readonly ArrayElement _arrayElement;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OctetStringArrayElement"/> class.
        /// </summary>
        /// <param name="parent">The specialization of a data structure, which owns
        /// this object.</param>
        public OctetStringArrayElement(IArrayType parent)
        {
            // The helper builds the element name from this parameter's name key and the subindex,
            // so Name depends on it being created here.
            _arrayElement = new ArrayElement(this, parent);

            // Parent is also kept here, because IArrayElement.Parent is served by this property
            // and not by the helper.
            Parent = parent;
        }

        #region IArrayElement Members

        /// <summary>
        /// Not nullable specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IArrayElement.BitOffset"/>.
        /// </summary>
        public uint BitOffset
        {
            // The bit offset is stored in the helper only.
            get { return _arrayElement.BitOffset; }
            set { _arrayElement.BitOffset = value; }
        }

        /// <summary>
        /// Specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.NamedBasicDeviceModelParameter.Name"/>.
        /// The name if a array element of the name of its parent's name
        /// with the subIndex.
        /// </summary>
        public override string Name
        {
            // Overriding Name makes every use of the base name show the formatted text. Example:
            // "Block {0}" with SubIndex 4 gives "Block 4".
            get { return _arrayElement.NameTxt; }
        }

        /// <summary>
        /// Specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IArrayElement.Parent"/>, which must be
        /// of type <see cref="IArrayType"/>.
        /// </summary>
        public IArrayType Parent { get; private set; }

        /// <summary>
        /// Not nullable specialization of <see cref="BasicComponents.BasicDeviceModel.Parameter.IArrayElement.SubIndex"/>.
        /// </summary>
        public byte SubIndex
        {
            // The subindex is stored in the helper. Changing it changes Name at once.
            get { return _arrayElement.SubIndex; }
            set { _arrayElement.SubIndex = value; }
        }
        #endregion
    }
}
