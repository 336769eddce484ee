using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    ///Specializes <see cref="IIntegerValueRange"/>.
    /// </summary>
    public class IntegerValueRange : NamedSignedIntegerValueRange, IIntegerValueRange
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerValueRange"/> class.
        /// </summary>
        /// <param name="namedSignedIntegerValueRange">The value range whose infrastructure, limits and name key are taken over.</param>
        /// <exception cref="System.ArgumentNullException">namedSignedIntegerValueRange</exception>
        public IntegerValueRange(NamedSignedIntegerValueRange namedSignedIntegerValueRange)
        {
            // Fail early: the limits and name key below are read from the source.
            if (null == namedSignedIntegerValueRange)
            {
                throw new ArgumentNullException("namedSignedIntegerValueRange");
            }

            // Only the infrastructure, the limits and the name key are copied from the source
            // range.
            DeviceModelInfrastructure = namedSignedIntegerValueRange.DeviceModelInfrastructure;
            // Max and Min are taken over as they are. Their order is neither checked nor swapped
            // here.
            Max = namedSignedIntegerValueRange.Max;
            Min = namedSignedIntegerValueRange.Min;
            NameKey = namedSignedIntegerValueRange.NameKey;
        }
        #endregion

        #region IIntegerValueRange Members

        /// <summary>
        /// Specialization of <see cref="ValueConstraintBase.Name"/>, only returning
        /// a <c>String</c>.
        /// </summary>
        public string NameTxt
        {
            // The text is resolved on every read through the copied infrastructure and name key.
            get { return Name; }
        }

        /// <summary>
        /// Specializes <see cref="NamedSignedIntegerValueRange.Min"/> by converting
        /// the result into a <c>Integer</c> value.
        /// </summary>
        long IIntegerValueRange.Min
        {
            // The explicit interface member returns the inherited lower limit as a long.
            get { return Min; }
        }

        /// <summary>
        /// Specializes <see cref="NamedSignedIntegerValueRange.Max"/> by converting
        /// the result into a <c>Integer</c> value.
        /// </summary>
        long IIntegerValueRange.Max
        {
            // The explicit interface member returns the inherited upper limit as a long.
            get { return Max; }
        }
        #endregion
    }
}
