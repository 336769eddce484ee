namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// The interface definition of a device model value transformer.
    /// </summary>
    /// <remarks>
    /// Value transformers can be set at all primitive parameters to transform the raw value of the device
    /// into a interface value an vice versa
    /// </remarks>
    public interface IValueTransformer
    {
        /// <summary>
        /// Transformation from the raw value of the device into an engineering value to be displayed at the
        /// technical interface
        /// </summary>
        /// <param name="rawValue">the value of the device</param>
        /// <returns>the value to display at the technical interface</returns>
        double ToEngineeringValue(double rawValue);

        /// <summary>
        /// Transformation from an interface value to the raw value to be sent to the device
        /// </summary>
        /// <param name="engineeringValue">the engineering value</param>
        /// <returns>the raw value to be sent to the device</returns>
        double ToRawValue(double engineeringValue);
    }
}
