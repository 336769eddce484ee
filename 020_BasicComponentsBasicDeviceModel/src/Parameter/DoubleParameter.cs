namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Double parameter (name, id, value, minimum, maximum,..).
    /// </summary>
    public class DoubleParameter : FloatParameter
    {
        IPrimitiveValue<double> _value;

        public void ConnectValue(IPrimitiveValue<double> value)
        {
            _value = value;
            Active = true;
        }

        /// <summary>
        /// A double parameter has no value constraints, so every value is allowed.
        /// </summary>
        protected override bool IsCurrentValueAllowed()
        {
            return true;
        }

        /// <summary>
        /// Returns the data package item the parameter is connected to.
        /// </summary>
        /// <returns>
        /// The DataPackageItem to be returned.
        /// </returns>
        public override IDataPackageItem DataPackageItem 
        {
            get { return _value; }
        }
    }
}
