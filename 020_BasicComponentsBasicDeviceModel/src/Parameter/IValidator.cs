namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// The validator interface for primitive parameters
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Validates the parameter
        /// </summary>
        /// <returns>True/False depending on validation</returns>
        bool Validate();
    }
}
