using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    ///Specializes <see cref="IIntegerDiscreteValue"/>.
    /// </summary>
    internal class IntegerDiscreteValue : NamedSignedIntegerDiscreteValue, IIntegerDiscreteValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerDiscreteValue"/> class.
        /// </summary>
        /// <param name="namedSignedIntegerDiscreteValue">The discrete value whose infrastructure, name key and value are taken over.</param>
        public IntegerDiscreteValue(NamedSignedIntegerDiscreteValue namedSignedIntegerDiscreteValue)
        {
            // The infrastructure, name key and value are copied from the source, so the source is
            // dereferenced right away.
            DeviceModelInfrastructure = namedSignedIntegerDiscreteValue.DeviceModelInfrastructure;
            NameKey = namedSignedIntegerDiscreteValue.NameKey;
            // base.Value is written directly, since the interface's Value member has a getter
            // only.
            base.Value = namedSignedIntegerDiscreteValue.Value;
        }
        #endregion

        #region IIntegerDiscreteValue Members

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
        /// Specializes <see cref="NamedSignedIntegerDiscreteValue.Value"/> by converting
        /// the result into a <c>Long</c> value.
        /// </summary>
        long IIntegerDiscreteValue.Value
        {
            // The explicit interface member returns the inherited Value as a long.
            get { return Value; }
        }

        #endregion
    }
}
