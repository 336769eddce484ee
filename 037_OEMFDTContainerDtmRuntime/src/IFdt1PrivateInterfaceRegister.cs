/*
 * Declares one operation that registers a private interface by its Guid interface identifier.
 */
using System;

namespace OEMFDTContainer.DtmRuntime
{
	public interface IFdt1PrivateInterfaceRegister
	{
		void RegisterPrivateInterface(Guid iid);
	}
}
