/*
 * Access modes valued 0 (ReadOnly) to 3 (NoAccess). The extra names are aliases, so ro, OnlyRead
 * and ReadOnlyAccess all equal 0.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
	[ComVisible(true)]
	[Guid("C158D2A2-6F7B-4821-872A-AF226F7EFF02")]
	public enum ParameterAccessRights
	{
		ReadOnly,
		ReadWrite,
		WriteOnly,
		NoAccess,
		// Other spellings of the members above.
		OnlyRead = ReadOnly,
		OnlyWrite = WriteOnly,
		ReadAndWriteAccess = ReadWrite,
		ReadOnlyAccess = ReadOnly,
		WriteOnlyAccess = WriteOnly,
		ro = ReadOnly,
		rw = ReadWrite,
		wo = WriteOnly
	}
}
