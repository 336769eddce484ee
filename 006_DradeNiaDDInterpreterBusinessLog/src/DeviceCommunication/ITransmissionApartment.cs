namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
    using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

    /// <summary>
    /// Reflects the transmission apartment interface to be implemented by derived types.
    /// </summary>
    internal interface ITransmissionApartment {
		
		/// <summary>
		/// Gets the collection of error types.
		/// </summary>
		IErrorTypeInfoCollection ErrorTypeInfoCollection {get;}

		/// <summary>
		/// Gets the managed connection that will be used.
		/// </summary>
		IManagedConnection ManagedConnection { get; }
		
		/// <summary>
		/// Sets the process data state.
		/// </summary>
		ProcessDataState ProcessDataState { set;}
		
		/// <summary>
		/// Gets the type of the task.
		/// </summary>
		TaskType TaskType { get; }
    }
}
