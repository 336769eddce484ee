using System;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// The interface of an input check validator for a primitive parameter
    /// </summary>
    [CLSCompliant(false)]
    public interface IInputCheckValidator
    {
        /// <summary>
        /// Allows to pass a test string presumably from the user input to recalculate the state
        /// </summary>
        /// <param name="value">the value to pass</param>
        void SetTestValueToCalculateState(string value);

        /// <summary>
        /// Gets the state based on the recently tested input string
        /// </summary>
        /// <returns>the state value</returns>
        ItemState State();
    }
}
