using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport
{
    /// <summary>
    /// Specifies kind of function if plugged in user interface should be connected.
    /// </summary>
    [ComVisible(true)]
    [Guid("B7F8763D-A40A-420d-8A44-AC567964A086")]
    public enum UserInterfaceFunction
    {
        /// <summary>
        /// Plugged in user interface displays identification informations.
        /// </summary>
        Identification,

        /// <summary>
        /// Plugged in user interface displays device parameters.
        /// </summary>
        Parameter,

        /// <summary>
        /// Plugged in user interface displays process data or variables.
        /// </summary>
        Observation,

        /// <summary>
        /// Plugged in user interface displays device events.
        /// </summary>
        Diagnosis,

        /// <summary>
        /// Plugged in user interface displays process data.
        /// </summary>
        ProcessData,

        /// <summary>
        /// Plugged in user interface displays device input/output process data assignment.
        /// </summary>
        ProcessDataInfo,

        /// <summary>
        /// Plugged in user interface displays device events.
        /// </summary>
        Events,

        /// <summary>
        /// Plugged in user interface displays device info.
        /// </summary>
        Info,

        /// <summary>
        /// Plugged in user interface does not offer standard functionality.
        /// </summary>
        Custom,

        /// <summary>
        /// Plugged in user interface allows to display all operations that
        /// communicate with the device.
        /// </summary>
        MainOperation,
        /// <summary>
        /// Plugged in user interface compares data sets.
        /// </summary>
        DataSetComparison,
        // Functions of earlier versions; the plug-in service refuses them.
        EventDiagnosis,
        ParameterManager,
        ProcessVariableView,
        ProcessVariableViewRequestData,
        ProcessVariableViewResponseData,
        SequenceDetailedView,
        Teach,
        // Other spellings of the members above.
        About = Info,
        AboutInfoMenu = Info,
        All = MainOperation,
        ConnectionInformation = Info,
        DetailedDeviceStatus = Diagnosis,
        DeviceConfiguration = MainOperation,
        DeviceOperation = Custom,
        DiagnosisMenu = Diagnosis,
        EventMenu = Events,
        EventMonitor = Events,
        EventMonitoring = Events,
        IdentificationMenu = Identification,
        IoUsageUi = MainOperation,
        ObservationMenu = Observation,
        ObservationSetting = Observation,
        OpenInGenericUserInterfaceMode = MainOperation,
        OpenRoleDetails = MainOperation,
        ParameterMenu = Parameter,
        ParameterSetting = Parameter,
        ProcessDataInfoMenu = ProcessDataInfo,
        ProcessDataMenu = ProcessData
    }
}
