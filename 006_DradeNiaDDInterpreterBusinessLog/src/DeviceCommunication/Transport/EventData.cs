/*
 * Holds one event report (instance, type, mode and a 16-bit error code) as values set only at
 * construction.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
  internal sealed class EventData : IEventData
  {
    public EventInstance EventInstance { get; private set; }
    public EventType EventType { get; private set; }
    public EventMode EventMode { get; private set; }
    public ushort ErrorCode { get; private set; }

    internal EventData(EventInstance instance, EventType type, EventMode mode, ushort errorCode)
    {
      EventInstance = instance;
      EventType = type;
      EventMode = mode;
      ErrorCode = errorCode;
    }

    /// <summary>
    /// Builds an EventData from the four values read from another IEventData at the time of the
    /// call.
    /// </summary>
    internal EventData(IEventData eventData)
      : this(eventData.EventInstance, eventData.EventType, eventData.EventMode, eventData.ErrorCode)
    {
    }
  }
}
