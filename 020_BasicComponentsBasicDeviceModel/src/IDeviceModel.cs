namespace BasicComponents.BasicDeviceModel
{
    /// <summary>
    /// The base type of every device model.
    /// </summary>
    public interface IDeviceModel
    {
        /// <summary>
        /// Gets the value of Infrastructure
        /// </summary>
        IDeviceModelInfrastructure Infrastructure { get; }
    }
}
