using BasicComponents.BasicDeviceModel.Parameter;
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter
{
    /// <summary>
    /// Represents a container for up three process data items (all directions: output, input, output-input).
    /// An IODD file can compromise several process data items.
    /// One of them can be used with a condition.
    /// </summary>
    public class ProcessData:IProcessData
    {
        /// <summary>
        /// Null until SetCondition is called; the Condition property then returns null.
        /// </summary>
        private ICondition _condition;
        private IProcessDataItem _inputProcessData;
        private IProcessDataItem _outputProcessData;

        /// <summary>
        /// Sets the Active property of the inner IProcessDataItem /IProcessData objects.
        /// </summary>
        /// <param name="value">The indicator.</param>
        public void SetActive(bool value)
        {
            // Each direction may be absent, so null items are skipped and do not throw.
            if (_inputProcessData != null)
                SetIProcessDataItemActiveState(_inputProcessData, value);
            if (_outputProcessData != null)
                SetIProcessDataItemActiveState(_outputProcessData, value);
        }

        /// <summary>
        /// Sets the condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public void SetCondition(ICondition condition)
        {
            // Replaces any earlier condition; null is accepted and clears it.
            _condition = condition;
        }

        #region IProcessData Members
        /// <summary>
        /// Condition from XSD ProcessDataVariableT, using an UInt8
        /// </summary>
        public ICondition Condition 
        {
            get{ return _condition; }
        }
        

        /// <summary>
        /// ProcessDataId
        /// </summary>
        /// <remarks>
        /// XSD type: Name
        /// </remarks>
        public string Id { get; set; }

        /// <summary>
        /// Input process data
        /// </summary>
        public IProcessDataItem InputProcessData
        {
            get { return _inputProcessData; }
            set { _inputProcessData = value; }
        }

        /// <summary>
        /// Output process data
        /// </summary>
        public IProcessDataItem OutputProcessData
        {
            get { return _outputProcessData; }
            set { _outputProcessData = value; }
        }
        #endregion

        /// <summary>
        /// Every process data item must derive from ParameterBase, otherwise this cast throws
        /// InvalidCastException.
        /// </summary>
        private static void SetIProcessDataItemActiveState(IProcessDataItem processDataItem, bool active)
        {
            ((ParameterBase)processDataItem).Active = active;
        }
    }
}
