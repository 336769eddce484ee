namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// Reflects the interface to be implemented when a transmission communication is requested.
    /// </summary>
    internal interface IReadTransmissionApartmentMember : ITransmissionApartmentMember {

        /// <summary>
        /// Gets a value indicating whether cyclic read is recommended.
        /// A cyclic read is recommended, if the data object to be read is cyclic process data.
        /// </summary>
        bool IsCyclicReadRecommended { get; }

        /// <summary>
        /// Involves the object into the transmission apartment.
        /// </summary>
        /// <param name="transmissionApartment">The target transmission facility.</param>
        bool JoinReadApartment(IReadTransmissionApartment transmissionApartment);

        /// <summary>
        /// Causes the object to leave the transmission apartment.
        /// </summary>
        void LeaveReadApartment();

        /// <summary>
        /// Initatiates a read communication request.
        /// </summary>
        void ReadRequest();
    }
}
