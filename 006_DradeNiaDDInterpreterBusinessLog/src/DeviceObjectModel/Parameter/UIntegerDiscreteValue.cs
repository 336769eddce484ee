using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    ///Specializes <see cref="IUIntegerDiscreteValue"/>.
    /// </summary>
    public class UIntegerDiscreteValue : NamedUnsignedIntegerDiscreteValue, IUIntegerDiscreteValue
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UIntegerDiscreteValue"/> class.
        /// </summary>
        /// <param name="namedUnsignedIntegerDiscreteValue">The discrete value whose infrastructure, name key and value are taken over.</param>
        /// <exception cref="System.ArgumentNullException">namedUnsignedIntegerDiscreteValue</exception>
        public UIntegerDiscreteValue(NamedUnsignedIntegerDiscreteValue namedUnsignedIntegerDiscreteValue)
        {
            // Fail early: each field below is read from the source, so a null source would
            // otherwise surface as a NullReferenceException.
            if (null == namedUnsignedIntegerDiscreteValue)
            {
                throw new ArgumentNullException("namedUnsignedIntegerDiscreteValue");
            }

            // The wrapper copies the infrastructure first, because Name is looked up through it
            // with NameKey.
            DeviceModelInfrastructure = namedUnsignedIntegerDiscreteValue.DeviceModelInfrastructure;
            NameKey = namedUnsignedIntegerDiscreteValue.NameKey;
            // base.Value is written directly, since the interface's Value member has a getter
            // only.
            base.Value = namedUnsignedIntegerDiscreteValue.Value;
        }
        #endregion

        #region IUIntegerDiscreteValue Members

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
        /// Specializes <see cref="NamedUnsignedIntegerDiscreteValue.Value"/> by converting
        /// the result into a <c>ULong</c> value.
        /// </summary>
        ulong IUIntegerDiscreteValue.Value
        {
            // The explicit interface member returns the inherited Value as a ulong.
            get { return Value; }
        }

        #endregion
    }
}
