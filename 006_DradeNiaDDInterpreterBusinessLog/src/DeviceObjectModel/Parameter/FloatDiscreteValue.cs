using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    ///Specializes <see cref="IFloatDiscreteValue"/>.
    /// </summary>
    public class FloatDiscreteValue : NamedSingleDiscreteValue, IFloatDiscreteValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatDiscreteValue"/> class.
        /// </summary>
        /// <param name="namedSingleDiscreteValue">The discrete value whose infrastructure, name key and value are taken over.</param>
        /// <exception cref="System.ArgumentNullException">namedSingleDiscreteValue</exception>
        public FloatDiscreteValue(NamedSingleDiscreteValue namedSingleDiscreteValue)
        {
            // Fail early: each field below is read from the source, so a null source would
            // otherwise surface as a NullReferenceException.
            if (null == namedSingleDiscreteValue)
            {
                throw new ArgumentNullException("namedSingleDiscreteValue");
            }

            // The wrapper copies the infrastructure first, because Name is looked up through it
            // with NameKey.
            DeviceModelInfrastructure = namedSingleDiscreteValue.DeviceModelInfrastructure;
            NameKey = namedSingleDiscreteValue.NameKey;
            // base.Value is written directly, since the interface's Value member has a getter
            // only.
            base.Value = namedSingleDiscreteValue.Value;
        }
        #endregion

        #region IFloatDiscreteValue Members

        /// <summary>
        /// Specialization of <see cref="ValueConstraintBase.Name"/>, only returning
        /// a <c>String</c>.
        /// </summary>
        public string NameTxt
        {
            // The text is resolved on every read, so it follows the infrastructure's current
            // language.
            get { return Name; }
        }

        /// <summary>
        /// Specializes <see cref="NamedSingleDiscreteValue.Value"/> by converting
        /// the result into a <c>Single</c> value.
        /// </summary>
        float IFloatDiscreteValue.Value
        {
            // The explicit interface member returns the inherited Value unchanged.
            get { return Value; }
        }
        #endregion
    }
}
