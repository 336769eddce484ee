namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Float parameter (name, id, value, minimum, maximum,..)
    /// </summary>
    public abstract class FloatParameter : NumericParameter
    {
        /// <summary>
        /// Indicates if the parameter has a default value (true = has default value, false = doesn't have default value)
        /// </summary>
        /// <returns>
        /// true if the parameter has a default value, otherwise false
        /// </returns>
        public bool HasDefaultValue { get; protected set; }

        /// <summary>
        /// Constructor
        /// </summary>
        protected FloatParameter()
        {
            // Every float parameter starts with HasDefaultValue set to true.
            HasDefaultValue = true;
        }
    }
}
