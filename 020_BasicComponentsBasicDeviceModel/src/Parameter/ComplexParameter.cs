using BasicComponents.BasicDeviceModel.Communication;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Class for all complex parameters (parameters grouping other parameters)
    /// </summary>
    public class ComplexParameter : ParameterBase
    {
        /// <summary>
        /// Created in the constructor and never replaced, so the same collection is shared by
        /// SubParameters and ParameterCollection.
        /// </summary>
        private readonly ParameterCollection _subParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexParameter" /> class.
        /// </summary>
        public ComplexParameter()
        {
            _subParameters = new ParameterCollection();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Parameter is active or not
        /// When parameters are Inactive they don't take action on their values
        /// </summary>
        public override bool Active
        {
            set
            {
                // The base setter raises StateChanged for the parent before the children change.
                base.Active = value;

		// Make all child parameters comply with the changes
                if (_subParameters != null)
                {
                    // Each child setter runs too, so nested complex parameters pass the value all
                    // the way down.
                    foreach (ParameterBase parameter in _subParameters)
                    {
                        parameter.Active = value;
                    }
                }
            }
            get
            {
                return base.Active;
            }
        }
	
        /// <summary>
        /// Gets the interface of the data package item to store or provides the parameters value within a data package.
        /// </summary>
        public override IDataPackageItem DataPackageItem
        {
            get
            {
                // A group holds no value of its own, so it has no data package item.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the device model infrastructure.
        /// </summary>
        /// <value>The device model infrastructure which will be used for various functions (access of readers/language service, ...) of the parameter</value>
        public override BasicComponents.BasicDeviceModel.IDeviceModelInfrastructure DeviceModelInfrastructure
        {
            get
            {
                return base.DeviceModelInfrastructure;
            }
            set
            {
                base.DeviceModelInfrastructure = value;
                // Only sub-parameters present at assignment time receive the infrastructure; later
                // additions must be set separately.
                foreach (ParameterBase param in _subParameters)
                {
                    param.DeviceModelInfrastructure = value;
                }
            }
        }

        /// <summary>
        /// Gets the subParameters.
        /// </summary>
        /// <value>The subparameters of the complex parameter</value>
        public ParameterCollection SubParameters
        {
            get
            {
                return _subParameters;
            }
        }

        /// <summary>
        /// Gets the parameter collection for inheritors of that class.
        /// </summary>
        protected ParameterCollection ParameterCollection
        {
            get
            {
                return _subParameters;
            }
        }
    }
}
