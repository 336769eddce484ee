/*
 * Four data set targets valued 0 to 3: offline and online, each plain or locked. The aliases
 * collapse onto these, so OfflineParameter and OfflineDataSet both equal 0 and DeviceParameter
 * equals 2.
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Presentation
{
	[ComVisible(true)]
	[Guid("B0E83034-01AF-4c68-B546-643E16657BFB")]
	public enum DataSourceAndTarget
	{
		InterpreterDataSetOffline,
		InterpreterDataSetLockedOffline,
		InterpreterDataSetOnline,
		InterpreterDataSetLockedOnline,
		// Other spellings of the members above.
		DeviceParameter = InterpreterDataSetOnline,
		OfflineDataSet = InterpreterDataSetOffline,
		OfflineDataSetLocked = InterpreterDataSetLockedOffline,
		OfflineParameter = InterpreterDataSetOffline,
		OnlineDataSet = InterpreterDataSetOnline,
		OnlineDataSetLocked = InterpreterDataSetLockedOnline
	}
}
