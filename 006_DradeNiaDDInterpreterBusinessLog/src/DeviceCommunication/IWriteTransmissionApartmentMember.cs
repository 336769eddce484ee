namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// Reflects the interface to be implemented by write transmission membership.
    /// </summary>
    internal interface IWriteTransmissionApartmentMember : ITransmissionApartmentMember {
        
		/// <summary>
		/// Involves the object into the transmission apartment.
		/// </summary>
		/// <param name="transmissionApartment">The target transmission facility.</param>
		bool JoinWriteApartment(IWriteTransmissionApartment transmissionApartment);
		
		/// <summary>
		/// Causes the object to leave the transmission apartment.
		/// </summary>
		void LeaveWriteApartment();
		
		/// <summary>
		/// Gets or sets a value indicating whether this member needs to issue a write request regardless of the current
		/// value toggling.
		/// </summary>
		bool NeedsDirectWrite { get; set;}
		
		/// <summary>
		/// Initiates a write communication request.
		/// </summary>
		void WriteRequest();
	}
}
