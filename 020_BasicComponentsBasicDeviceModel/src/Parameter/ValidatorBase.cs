using System;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// The base class for all validators
    /// </summary>
    /// <remarks>
    /// Base functionality is not yet implemented
    /// </remarks>
    public abstract class ValidatorBase : IValidator
    {
        /// <summary>
        /// Validates the parameter
        /// </summary>
        /// <returns>True/False depending on validation</returns>
        /// <remarks>
        /// Not yet implemented
        /// </remarks>
        public bool Validate()
        {
            // Every call throws until a derived validator hides or replaces this member. Setting a
            // Validator on a parameter does not make Validate usable.
            throw new NotImplementedException();
        }
    }
}
