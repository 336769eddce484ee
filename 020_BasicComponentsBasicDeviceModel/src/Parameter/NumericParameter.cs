namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Base class for all implementations of numeric type parameters.
    /// </summary>
    public abstract class NumericParameter : PrimitiveParameter
    {
        /// <summary>
        /// Adds no members; it exists as the shared base for numeric parameter types.
        /// </summary>
        protected NumericParameter()
        {
        }
    }
}
