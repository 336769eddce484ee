namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// Reflects the transmission apartment member interface to be implemented by derived types.
    /// </summary>
    internal interface ITransmissionApartmentMember {
		
		/// <summary>
		/// Gets a value indicating whether this member is active.
		/// </summary>
		bool IsActive { get; }
	}
}
