/*
 * COM-visible dual interface for a date and time split into integer parts down to nanoseconds. All
 * parts are written together through SetDateTime and read back one read-only property each.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Datatypes
{
	[Guid("A129BFD7-AE23-42f6-923B-3BF3ACCC1EF8")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IHighGranularityDateTime
	{
		int Day { get; }
		int Hour { get; }
		int Minute { get; }
		int Month { get; }
		int Nanosecond { get; }
		int Second { get; }
		void SetDateTime(int theYear, int theMonth, int theDay, int theHour, int theMinute, int theSecond, int theNanosecond);
		int Year { get; }
	}
}
