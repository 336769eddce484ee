namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication {

    /// <summary>
    /// Defines the possible cancel types.
    /// </summary>
    internal enum CancelType {
		
		/// <summary>
		/// Not cancelable at all.
		/// </summary>
		NotCancelable,
		
		/// <summary>
		/// Cancelable without user interface.
		/// </summary>
		CancelableWithoutUi,
		
		/// <summary>
		/// Cancelable with user interface.
		/// </summary>
		CancelableWithUi,
	}
}
