/*
 * Presentation access modes with the same order and values as ParameterAccessRights, 0 ReadOnly to
 * 3 NoAccess. An int cast between the two maps member to member, and Denied aliases NoAccess.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[Guid("259B36A4-EE36-4c00-B705-0B50B02C5F51")]
	public enum ItemAccessRights
	{
		ReadOnly,
		ReadWrite,
		WriteOnly,
		NoAccess,
		// Other spellings of the members above.
		Denied = NoAccess,
		RW = ReadWrite,
		Read = ReadOnly,
		ReadAndWriteAccess = ReadWrite,
		ReadOnlyAccess = ReadOnly,
		WriteOnlyAccess = WriteOnly
	}
}
