/*
 * COM-visible dual interface for a duration split into integer days down to nanoseconds. It is set
 * in one SetTimeSpan call, and TotalSeconds is a read-only int.
 */
using System;
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Datatypes
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("F4EE2A8C-6A87-4ae3-A022-80A42BC57A6E")]
	public interface IHighGranularityTimeSpan
	{
		int Days { get; }
		int Hours { get; }
		int Minutes { get; }
		int Nanoseconds { get; }
		int Seconds { get; }
		void SetTimeSpan(int theDays, int theHours, int theMinutes, int theSeconds, int theNanoseconds);
		int TotalSeconds { get; }
	}
}
