/*
 * Extends the runtime factory so that it can create a schema installer and a bus address provider
 * built around an external one, and convert XML strings to a neutral form.
 */
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;

namespace OEMFDTContainer.DtmRuntime
{
	public interface IDtmRuntimeFactoryFdt1 : IDtmRuntimeFactory, IRuntimeFactoryFdt1
	{
		IDtmSchemaInstaller CreateDtmSchemaInstaller(IBaseAspects baseAspects, string fdtXmlSchemaPath);

		ICustomBusAddressProviderFdt1 CreateCustomBusAddressProvider(ICustomBusAddressProviderFdt1 externalAddressProvider);

		string GetNeutralFormOfXml(string xmlString);
	}
}
