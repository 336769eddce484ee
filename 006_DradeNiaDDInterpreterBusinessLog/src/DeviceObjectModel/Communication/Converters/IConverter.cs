namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Communication.Converters {
    
    /// <summary>
    /// Defines the converter interface to be implemented by parameter value type-specific
    /// converters.
    /// </summary>
    public interface IConverter<T1, T2> {
		
		/// <summary>
		/// Converts the parameter value type variant to communication data.
		/// </summary>
		/// <param name="convertible">The parameter value variant.</param>
		/// <param name="additionalInfo">Type of the additional info.</param>
		string ConvertToCommunicationData(T1 convertible, T2 additionalInfo);
		
		/// <summary>
		/// Converts the communication data to parameter value type variant.
		/// </summary>
		/// <param name="convertible">The communication data.</param>
		/// <param name="additionalInfo">Type of the additional info.</param>
		T1 ConvertFromCommunicationData(string convertible, T2 additionalInfo);
	}
}
