using System;
using System.Collections.Generic;

using Fdt.Dtm;
using Fdt.Transformers;

using OEMFDTContainer.Runtime;
using OEMFDTContainer.DtmRuntime;

namespace OEMFDTContainer.DtmInterop
{
	/// <summary>
	/// Defines a manager to handle DTM compatibility and interoperability.
	/// </summary>
	public interface IDtmInteropManager
	{
		/// <summary>
		/// Gets a factory to create OEMFDTContainer.Interfaces.DtmInteropInfoProvider.
		/// </summary>
		/// <returns>The factory.</returns>
		IDtmInteropFactory FindInteropFactory(int majorVersionDest, int majorVersionSrc);

		/// <summary>
		/// Gets the protocols supported by current DTM.
		/// </summary>
		IReadOnlyCollection<BusProtocol> SupportedProtocols { get; }

		//Additional non-V3 Interoperability transformers
		//Necessary for interoperability
		/// <summary>
		/// Gets a transformer to convert FDT 3.0 XML to FDT 1.2 parameter XML if previous trasnformation failed.
		/// </summary>
		/// <returns>The transformer.</returns>
		DtmParameterSchemaTransformer GetDtmParameterSchemaTransformer(Guid protocolId);

		/// <summary>
		/// Gets a transformer to convert DTM device type info XML to FDT 3.0.
		/// </summary>
		/// <param name="deviceTypeInfoXml">The device type info as XML.</param>
		/// <returns>An instance of DeviceTypeInfo.</returns>
		DeviceTypeInfo CreateDeviceTypeInfo(string deviceTypeInfoXml);

		/// <summary>
		/// Gets a transformer to convert FDT 1.2 parameter XML to FDT 3.0 if previous trasnformation failed.
		/// </summary>
		/// <returns>The transformer.</returns>
		FdtChannelParameterSchemaTransformer GetFdtChannelParameterSchemaTransformer(Guid protocolId);

		/// <summary>
		/// Gets a transformer to convert FDT 1.2 bus scan XML to FDT 3.0 if previous trasnformation failed.
		/// </summary>
		/// <returns>The transformer.</returns>
		FdtCommunicationSchemaTransformer GetFdtCommunicationSchemaTransformer(Guid protocolId);

		/// <summary>
		/// Callers can test a protocol GUID here before asking for one of the protocol-specific
		/// transformers above.
		/// </summary>
		bool IsProtocolSupported(Guid guid);

		/// <summary>
		/// Determines if the transformers are the same across DTM's.  
		/// </summary>
		/// <remarks>
		/// Transformations will result in the same results if the transformers are the same.  
		/// This can be used to avoid the costs of transforming data that would yield the same result
		/// </remarks>
		/// <returns>True if same versions of transformers.</returns>
		bool IsSameTransformer(Guid protocolA, Guid protocolB);

		/// <summary>
		/// Gets a value indicating the native or adapted communication protocols associated to the specified system tag.
		/// </summary>
		/// <returns>
		/// The native or adapted communication protocols supported by the specified channel.
		/// </returns>
		/// <param name="systemTag">The GUID of the DTM.</param>
		/// <param name="callerSystemTag">The GUID of the DTM caller.</param>
		IReadOnlyCollection<BusProtocol> GetInteroperableProtocol(Guid systemTag,
																  Guid callerSystemTag);

		/// <summary>
		/// Gets a value indicating the native or adapted communication protocols associated with
		/// </summary>
		IReadOnlyCollection<BusProtocol> GetInteroperableProtocol(ICommChannelContainer commChannelContainer, Guid childSystemTag);

		/// <summary>
		/// Validates replacing a parameter with a new version if supported by the current firmware
		/// </summary>
		bool ValidateReplaceOnDatasetFormat(ITypeInfoProvider oldType, ITypeInfoProvider newType, out string errorMessage);
	}
}
