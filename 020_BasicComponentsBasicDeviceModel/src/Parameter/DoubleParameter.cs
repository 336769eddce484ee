namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Double parameter (name, id, value, minimum, maximum,..).
    /// </summary>
    public class DoubleParameter : FloatParameter
    {
        /// <summary>
        /// Readonly and never assigned here, so DataPackageItem stays null unless set elsewhere.
        /// </summary>
        readonly IPrimitiveValue<double> _value;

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
