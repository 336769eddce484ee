/*
 * Connection states, numbered 0 (Disconnected) to 9 (SwitchingOnlineError) in declaration order.
 * The alias names at the end reuse those values, so Online, Open and Ready all equal Connected
 * (3).
 */
using System.Runtime.InteropServices;

namespace BasicComponents.BasicDeviceModel.Communication
{
	[ComVisible(true)]
	[Guid("A7A4B2B3-C2AF-4fcc-A1B1-7DBD9F1B1C75")]
	public enum ConnectionState
	{
		Disconnected,
		Standby,
		Connecting,
		Connected,
		Disconnecting,
		Disturbed,
		Initialized,
		PreConnection1,
		PreConnection2,
		/// <summary>
		/// Initialized, PreConnection1, PreConnection2 and SwitchingOnlineError (values 6 to 9)
		/// have no alias below.
		/// </summary>
		SwitchingOnlineError,
		// Other spellings of the members above.
		Aborting = Disconnecting,
		CommunicationAborted = Disturbed,
		CommunicationInProgress = Connected,
		ConnectedDeviceIDNotOk = Connecting,
		ConnectionEstablished = Connected,
		DialogNotInitiated = Disconnected,
		Offline = Disconnected,
		Online = Connected,
		Open = Connected,
		Presence = Standby,
		Ready = Connected,
		StandBy = Standby,
		SwitchingOffline = Disconnecting,
		SwitchingOfflineError = Disturbed,
		SwitchingOnline = Connecting
	}
}
