namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    
    /// <summary>
    /// Provides the capability to verify a device on the basis of its identity.
    /// </summary>
    internal interface IDeviceIdentityVerifier {
		
		/// <summary>
		/// Initializes the member.
		/// </summary>
		/// <param name="sessionInfrastructure">The infrastructural services.</param>
		/// <param name="deviceIdentity">The identity information.</param>
		/// <param name="errorTypeInfoCollection">The error information items.</param>
		void Initialize(ISessionInfrastructure sessionInfrastructure, IDeviceIdentity deviceIdentity, IErrorTypeInfoCollection errorTypeInfoCollection);
		
		/// <summary>
		/// Verifies the connected device with the specified managed connection.
		/// </summary>
		/// <param name="managedConnection">The connection where the device attempts to connect.</param>
		bool VerifyDeviceIdentity(IManagedConnection managedConnection);
	}
}
