/*
 * Describes a DTM list item that exposes a ProgID and can ask its DTM for a tag or a bus address.
 */
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmRuntime
{
	public interface IDtmRuntimeListItemFdt1 : IDtmRuntimeListItem, IDTMListItem, IFdt1DTMListItem, ILoggingAspectProvider
	{
		string DtmProgId
		{
			get;
		}

		void RequestTagFromDtm();

		void RequestBusAddressFromDtm();
	}
}
