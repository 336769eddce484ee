namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// Defines the protocol of the write transmission apartment.
    /// </summary>
    internal interface IWriteTransmissionApartment : ITransmissionApartment {
		
		/// <summary>
		/// Clears the counter for special member transmission.
		/// </summary>
		void ClearCounterForSpecialMemberTransmission();
		
		/// <summary>
		/// Gets the counter for special member transmission.
		/// </summary>
		int CounterForSpecialMemberTransmission { get; }
		
		/// <summary>
		/// Increments the counter for special member transmission.
		/// </summary>
		void IncrementCounterForSpecialMemberTransmission();
	}
}
