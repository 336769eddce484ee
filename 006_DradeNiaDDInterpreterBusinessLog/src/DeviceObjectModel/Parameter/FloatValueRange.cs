using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    ///Specializes <see cref="IFloatValueRange"/>.
    /// </summary>
    public class FloatValueRange : NamedSingleValueRange, IFloatValueRange
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatValueRange"/> class.
        /// </summary>
        /// <param name="namedSingleValueRange">The value range whose infrastructure, limits and name key are taken over.</param>
        /// <exception cref="System.ArgumentNullException">namedSingleValueRange</exception>
        public FloatValueRange(NamedSingleValueRange namedSingleValueRange)
        {
            // Fail early: the limits and name key below are read from the source.
            if (null == namedSingleValueRange)
            {
                throw new ArgumentNullException("namedSingleValueRange");
            }

            // Only the infrastructure, the limits and the name key are copied; any other state of
            // the source range stays behind.
            DeviceModelInfrastructure = namedSingleValueRange.DeviceModelInfrastructure;
            // Max and Min are taken over as they are. Their order is neither checked nor swapped
            // here.
            Max = namedSingleValueRange.Max;
            Min = namedSingleValueRange.Min;
            NameKey = namedSingleValueRange.NameKey;

        }
        #endregion

        #region IFloatValueRange Members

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
        /// Specializes <see cref="NamedSingleValueRange.Max"/> by converting
        /// the result into a <c>Single</c> value.
        /// </summary>
        float IFloatValueRange.Max
        {
            // The explicit interface member returns the inherited upper limit unchanged.
            get { return Max; }
        }

        /// <summary>
        /// Specializes <see cref="NamedSingleValueRange.Min"/> by converting
        /// the result into a <c>Single</c> value.
        /// </summary>
        float IFloatValueRange.Min
        {
            // The explicit interface member returns the inherited lower limit unchanged.
            get { return Min; }
        }

        #endregion
    }
}
