/*
 * Holds one event record, with its instance, type, mode and 16-bit error code, as plain settable
 * properties that ResponseItem2 fills in.
 */
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;

namespace DradeNia.DDInterpreter.ComUtilities
{
	internal sealed class EventData : IEventData
    {
    	public EventInstance EventInstance { get; set; }
		
        public EventType EventType { get; set; }
		
        public EventMode EventMode { get; set; }
		
        public ushort ErrorCode { get; set; }
	}
}
