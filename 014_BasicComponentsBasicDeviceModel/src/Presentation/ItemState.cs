using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	/// <summary>
	/// COM sees the integer values; Inactive is last, and new members should go after it.
	/// </summary>
	[ComVisible(true)]
	[Guid("0CE97EB7-1E88-4018-9EC1-2693B74FB74E")]
	public enum ItemState
	{
		ActiveNoValueAvailable,
		ActiveUnchanged,
		ActiveChanged,
		ActiveInvalid,
		ActiveDifferentFromDevice,
		ActiveDynamic,
		Inactive
	}
}
