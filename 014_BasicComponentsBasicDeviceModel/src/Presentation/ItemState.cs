/*
 * Presenter item states valued 0 (ActiveNoValueAvailable) to 9 (Valid), with six Active states
 * first, then Inactive (6), CommunicationRunning (7) and LossOfConnection (8). The long alias list
 * folds many names onto a few of these values.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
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
		Inactive,
		CommunicationRunning,
		LossOfConnection,
		Valid,
		// Other spellings of the members above.
		ATVETypeAndDTypeDifferent = ActiveInvalid,
		BlockRead = ActiveInvalid,
		BlockWrite = ActiveDifferentFromDevice,
		ChangedATV = ActiveChanged,
		Deleted = Inactive,
		Device = ActiveDifferentFromDevice,
		DifferentToDevice = ActiveDifferentFromDevice,
		Disabled = Inactive,
		Focused = ActiveNoValueAvailable,
		Hidden = Inactive,
		Invalid = ActiveInvalid,
		InvalidEditMode = ActiveChanged,
		Local = ActiveDynamic,
		Modified = ActiveChanged,
		Neutral = ActiveUnchanged,
		New = ActiveNoValueAvailable,
		NoIODD = ActiveInvalid,
		NotAvailable = ActiveNoValueAvailable,
		NotEditable = Inactive,
		OK = ActiveUnchanged,
		Ok = ActiveUnchanged,
		Outdated = ActiveDifferentFromDevice,
		ParamUploadStateSynchronousMode = ActiveDynamic,
		Selected = ActiveChanged,
		Unknown = ActiveNoValueAvailable,
		Unselected = ActiveUnchanged,
		VarIndexNotAssigned = ActiveDynamic,
		VariableUnreachable = ActiveNoValueAvailable,
		Warning = ActiveDynamic
	}
}
