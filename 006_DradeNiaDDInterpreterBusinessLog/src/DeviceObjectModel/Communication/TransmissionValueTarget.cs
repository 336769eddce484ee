namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication {
	/// <summary>
	/// Defines a communication visibity state type.
	/// </summary>
	internal enum TransmissionValueTarget {
		
		/// <summary>
		/// Represents the state in which the upload value contains the same parameter values as device replication DB.
		/// </summary>
		CurrentValueAndDeviceReplicationValue,
		
		/// <summary>
		/// Represents the state in which the upload value contains the parameter values
		/// stored on the device. 
        /// This is used in exceptional situations such as Read object acyclic where 
        /// device replication member shall not be updated.
		/// </summary>
		DeviceReplicationValueOnly
	}
}
