namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// A base class of value constraints. The constraints may be checked on assigning values to parameters.
    /// </summary>
    public class ValueConstraintBase
    {
        /// <summary>
        /// Gets or sets the value of Infrastructure
        /// </summary>
        public IDeviceModelInfrastructure DeviceModelInfrastructure { get; set; }

        /// <summary>
        /// Gets the value of the constraint's display name
        /// </summary>
        public string Name { get { return DeviceModelInfrastructure.LanguageService.GetText(NameKey); } }

        /// <summary>
        /// Gets or sets the value of the constraint's display name key
        /// </summary>
        public string NameKey { get; set; }

        /// <summary>
        /// Public Constructor
        /// </summary>
        public ValueConstraintBase()
        {
        }
    }
}
