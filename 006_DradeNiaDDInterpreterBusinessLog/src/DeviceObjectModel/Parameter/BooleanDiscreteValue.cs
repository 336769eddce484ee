using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    ///Specializes <see cref="IBoolDiscreteValue"/>.
    /// </summary>
    public class BooleanDiscreteValue : NamedBooleanDiscreteValue, IBoolDiscreteValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanDiscreteValue"/> class.
        /// </summary>
        /// <param name="namedBooleanDiscreteValue">The discrete value whose infrastructure, name key and value are taken over.</param>
        /// <exception cref="System.ArgumentNullException">namedBooleanDiscreteValue</exception>
        public BooleanDiscreteValue(NamedBooleanDiscreteValue namedBooleanDiscreteValue)
        {
            // Fail early: each field below is read from the source, so a null source would
            // otherwise surface as a NullReferenceException.
            if (null == namedBooleanDiscreteValue)
            {
                throw new ArgumentNullException("namedBooleanDiscreteValue");
            }

            // The wrapper copies the infrastructure first, because Name is looked up through it
            // with NameKey.
            DeviceModelInfrastructure = namedBooleanDiscreteValue.DeviceModelInfrastructure;
            NameKey = namedBooleanDiscreteValue.NameKey;
            // base.Value is written directly, since the interface's Value member has a getter
            // only.
            base.Value = namedBooleanDiscreteValue.Value;
        }
        #endregion

        #region IBoolDiscreteValue Members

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
        /// Specializes <see cref="NamedBooleanDiscreteValue.Value"/> by converting
        /// the result into a <c>Boolean</c> value.
        /// </summary>
        bool IBoolDiscreteValue.Value
        {
            // The explicit interface member returns the inherited Value unchanged.
            get { return Value; }
        }

        #endregion
    }
}
