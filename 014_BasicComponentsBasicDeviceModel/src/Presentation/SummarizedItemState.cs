/*
 * Summary states valued 0 to 3. Changed (2) also carries HasParametersDifferentToDataSource and
 * InvalidEditMode, while DifferentFromDevice (1) doubles as Outdated.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[Guid("95C50355-9B17-4614-9E65-D1D0C0C4F849")]
	public enum SummarizedItemState
	{
		EqualOrUnknown,
		DifferentFromDevice,
		Changed,
		Invalid,
		// Other spellings of the members above.
		HasInvalidParameterValues = Invalid,
		HasParametersDifferentToDataSource = Changed,
		HasParametersDifferentToDevice = DifferentFromDevice,
		InvalidEditMode = Changed,
		NoSummarisedItemsDetected = EqualOrUnknown,
		Ok = EqualOrUnknown,
		Outdated = DifferentFromDevice
	}
}
