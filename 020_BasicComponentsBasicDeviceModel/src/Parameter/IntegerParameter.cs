namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Base class for all implementations of integer type parameters
    /// </summary>
    public abstract class IntegerParameter : NumericParameter
    {
        private ushort _bitLength;

        /// <summary>
        /// 64 bits is the default until BitLength is set.
        /// </summary>
        protected IntegerParameter()
        {
            _bitLength = 64;
        }
        /// <summary>
        /// Gets or sets the bit length of the integer parameter.
        /// </summary>
        /// <value>The bit length.</value>
        public ushort BitLength
        {
            get
            {
                return _bitLength;
            }
            set
            {
                // Valid range is 1 to 64; anything else throws and leaves the old value in place.
                if (value > 0 && value <= 64)
                {
                    _bitLength = value;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException("value", value, Resources.InvalidBitlengthSpecified);
                }
            }
        }
    }
}
