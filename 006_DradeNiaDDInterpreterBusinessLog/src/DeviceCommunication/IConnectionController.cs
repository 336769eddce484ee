namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// Meant for checking/retrieving/editing standard data of the device
    /// one will be communication with, before the device profile has been loaded.
    /// 
    /// Needs to check whether the current connection is of the correct type
    /// as specified by device profile (e. g. SerialPortCommunicationProvider)
    /// </summary>
    internal interface IConnectionController {

        /// <summary>
        /// Verifies that the connection type that is now available is actually the one required by the now-loaded
        /// device profile.
        /// </summary>
        bool VerifyDeviceType();
    }
}
