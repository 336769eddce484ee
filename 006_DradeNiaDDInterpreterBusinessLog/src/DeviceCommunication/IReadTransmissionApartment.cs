namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// The apartment the transmitters join while they read from the device.
    /// </summary>
    internal interface IReadTransmissionApartment : ITransmissionApartment {
	}
}
