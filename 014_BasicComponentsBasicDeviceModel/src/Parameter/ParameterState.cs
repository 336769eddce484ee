/*
 * Parameter states valued 0 to 5. ConstraintViolationHigh aliases Invalid (3) and
 * EditedNotTransferred aliases Changed (2).
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
	[ComVisible(true)]
	[Guid("42BEBD35-8E9B-4a86-9F31-7A9E0F0CB814")]
	public enum ParameterState
	{
		NoValueAvailable,
		Unchanged,
		Changed,
		Invalid,
		DifferentFromDevice,
		LossOfConnection,
		// Other spellings of the members above.
		ConstraintViolationHigh = Invalid,
		EditedNotTransferred = Changed
	}
}
