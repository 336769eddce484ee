using System;
using BasicComponents.BasicDeviceModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;


namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    ///Specializes <see cref="IUIntegerValueRange"/>.
    /// </summary>
    public class UIntegerValueRange : NamedUnsignedIntegerValueRange, IUIntegerValueRange
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UIntegerValueRange"/> class.
        /// </summary>
        /// <param name="namedUnsignedIntegerValueRange">The value range whose infrastructure, limits and name key are taken over.</param>
        /// <exception cref="System.ArgumentNullException">namedUnsignedIntegerValueRange</exception>
        public UIntegerValueRange(NamedUnsignedIntegerValueRange namedUnsignedIntegerValueRange)
        {
            // Fail early: the limits and name key below are read from the source.
            if (null == namedUnsignedIntegerValueRange)
            {
                throw new ArgumentNullException("namedUnsignedIntegerValueRange");
            }

            // Only the infrastructure, the limits and the name key are copied from the source
            // range.
            DeviceModelInfrastructure = namedUnsignedIntegerValueRange.DeviceModelInfrastructure;
            // Max and Min are taken over as they are. Their order is neither checked nor swapped
            // here.
            Max = namedUnsignedIntegerValueRange.Max;
            Min = namedUnsignedIntegerValueRange.Min;
            NameKey = namedUnsignedIntegerValueRange.NameKey;
        }
        #endregion

        #region IUIntegerValueRange Members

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
        /// Specializes <see cref="NamedUnsignedIntegerValueRange.Min"/> by converting
        /// the result into a <c>ULong</c> value.
        /// </summary>
        ulong IUIntegerValueRange.Min
        {
            // The explicit interface member returns the inherited lower limit as a ulong.
            get { return Min; }
        }

        /// <summary>
        /// Specializes <see cref="NamedUnsignedIntegerValueRange.Max"/> by converting
        /// the result into a <c>ULong</c> value.
        /// </summary>
        ulong IUIntegerValueRange.Max
        {
            // The explicit interface member returns the inherited upper limit as a ulong.
            get { return Max; }
        }
        #endregion
    }
}
