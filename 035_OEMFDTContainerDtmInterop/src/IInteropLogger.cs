using System;

namespace OEMFDTContainer.DtmInterop
{

	/// <summary>
	/// Provides methods to log debugging and error information which occures during the interoperability between different DTM versions
	/// </summary>
	public interface IInteropLogger
	{
		/// <summary>
		/// Save the given XML string to a file
		/// </summary>
		void LogXml(string header, string xml);
		/// <summary>
		/// Save the given info to a log file
		/// </summary>
		/// <param name="info">The text to write to the log file</param>
		void LogInfo(string info);
		/// <summary>
		/// Save the given exception to a file
		/// </summary>
		void LogException(Exception exception);
	}
}
