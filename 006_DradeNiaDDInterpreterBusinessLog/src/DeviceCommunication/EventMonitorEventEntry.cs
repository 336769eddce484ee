using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	/// <summary>
	/// Implementation of <see cref="IEventMonitorEventEntry"/>.
	/// </summary>
	public class EventMonitorEventEntry : IEventMonitorEventEntry
	{
		#region fields

		/// <summary>
		/// Neither service is checked for null; a missing one fails only when a text property is
		/// read.
		/// </summary>
		private readonly ILanguageService _languageService;
		private readonly IEventInfoCollection _eventInfoCollection;

		#endregion fileds

		#region constructor

		/// <summary>
		/// Constructor for <see cref="EventMonitorEventEntry"/>.
		/// </summary>
		/// <param name="languageService">The language service.</param>
		/// <param name="eventInfoCollection">receiving the event information.</param>       
		public EventMonitorEventEntry(ILanguageService languageService, IEventInfoCollection eventInfoCollection)
		{
			_languageService = languageService;
			_eventInfoCollection = eventInfoCollection;
		}// EventMonitorEvent()

		#endregion constructor

		#region properties

		/// <summary>
		/// Gets the event source<see cref="Transport.EventSource"/> of the event.
		/// </summary>
		public EventSource EventSource { get; set; }

		/// <summary>
		/// Gets a string representation of <see cref="EventSource"/>.
		/// </summary>
		public string EventSourceTxt
		{			
			get
			{
				return GetEventSourceTxt();
			}
		}

		/// <summary>
		/// Gets a string representation of <see cref="EventType"/>.
		/// </summary>
		public string EventTypeTxt
		{			
			get
			{
				return GetEventTypeTxt();
			}
		}

		/// <summary>
		/// Gets the description of the event.
		/// </summary>
		public string DescriptionTxt
		{
			get
			{
				var description = string.Empty;
				// Event codes are 16 bits wide; a larger error code gets an empty description and
				// is not looked up.
				if (ErrorCode <= 0xFFFF)
				{
					// The cast is safe because the check above keeps the value at or below 0xFFFF.
					IEventInfo eventInfo = _eventInfoCollection.GetEventInfo((ushort)ErrorCode);
					if (eventInfo != null)
					{
						description = eventInfo.DescriptionTxt;
					}
					else
					{
						// An unknown code in range produces a localized placeholder text with the
						// code filled in.
						description = string.Format(_languageService.GetText(GetType().FullName + ".EventCodeNotUndefined"), ErrorCode);
					}
				}
				return description;
			}
		}		

		/// <summary>
		/// Gets the error code of the event <see cref="EventMonitorEventEntry"/>,
		/// which can be received from the service channel structure(consisting of the EventCode and the AdditionalCode).
		/// </summary>
		public uint ErrorCode { get; set; }

		/// <summary>
		/// Gets the event code of the event <see cref="EventMonitorEventEntry"/> which is received 
		/// via service channel structure (parameter of type <see cref="DeviceCommunication.Transport.SCTransportEvent"/>).
		/// </summary>
		public uint EventCode { get; set; }

		/// <summary>
		/// Gets the event instance of the event <see cref="EventMonitorEventEntry"/>.
		/// </summary>
		public EventInstance EventInstance { get; set; }

		/// <summary>
		/// Gets a string representation of <see cref="EventInstance"/>.
		/// </summary>
		public string EventInstanceTxt
		{			
			get
			{
				return GetEventInstanceTxt();
			}
		}

		/// <summary>
		/// Gets the event mode of the event <see cref="EventMonitorEventEntry"/>.
		/// </summary>
		public Transport.EventMode EventMode { get; set; }

		/// <summary>
		/// Gets a string representation of <see cref="EventMode"/>.
		/// </summary>
		public string EventModeTxt
		{			
			get
			{
				return GetEventModeTxt();
			}
		}

		/// <summary>
		/// Gets the event type of the event <see cref="EventMonitorEventEntry"/>.
		/// </summary>
		public Transport.EventType EventType { get; set; }

		/// <summary>
		/// Gets the full timestamp <see cref="EventMonitorEventEntry"/>.
		/// </summary>
		public string FullTimestamp { get; set; }

		/// <summary>
		/// Gets the unique Id <see cref="EventMonitorEventEntry"/>.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Gets the event name of the event.
		/// </summary>
		public string Name 
		{
			get
			{
				var name = string.Empty;
				// Same range rule as DescriptionTxt: codes above 0xFFFF produce an empty name.
				if (ErrorCode <= 0xFFFF)
				{
					IEventInfo eventInfo = _eventInfoCollection.GetEventInfo((ushort)ErrorCode);
					if (eventInfo != null)
					{
						name = eventInfo.NameTxt;
					}
					else
					{
						name = string.Format(_languageService.GetText(GetType().FullName + ".EventCodeNotUndefined"), ErrorCode);
					}
				}
				return name;
			}
		}

		/// <summary>
		/// Gets the time <see cref="EventMonitorEventEntry"/>.
		/// </summary>
		public string Timestamp { get; set; }

		/// <summary>
		/// Gets the event instance.
		/// </summary>
		private string GetEventInstanceTxt()
		{
			// Each enum member maps to a resource key of the form full type name plus member
			// suffix.
			var name = GetType().FullName;
			if (EventInstance == EventInstance.Application)
			{
				name += ".Application";
			}
			else if (EventInstance == EventInstance.ApplicationLayer)
			{
				name += ".ApplicationLayer";
			}
			else if (EventInstance == EventInstance.DataLinkLayer)
			{
				name += ".DataLinkLayer";
			}
			else if (EventInstance == EventInstance.PhysicalLayer)
			{
				name += ".PhysicalLayer";
			}
			else if (EventInstance == EventInstance.Unknown)
			{
				name += ".Unknown";
			}
			// A value with no branch above looks up the bare type name as its key.
			return _languageService.GetText(name);
		}

		/// <summary>
		/// Gets the event mode.
		/// </summary>
		private string GetEventModeTxt()
		{
			// Same key scheme as GetEventInstanceTxt; an unmatched mode falls back to the bare
			// type name key.
			var name = GetType().FullName;
			if (EventMode == Transport.EventMode.Appears)
			{
				name += ".Appears";
			}
			else if (EventMode == Transport.EventMode.Disappears)
			{
				name += ".Disappears";
			}
			else if (EventMode == Transport.EventMode.SingleShot)
			{
				name += ".SingleShot";
			}
			return _languageService.GetText(name);
		}

		/// <summary>
		/// Gets the event source.
		/// </summary>
		private string GetEventSourceTxt()
		{
			// Only Local and Remote have their own keys; any other source looks up the bare type
			// name.
			var name = GetType().FullName;
			if (EventSource == EventSource.Local)
			{
				name = name + ".Local";
			}
			else if (EventSource == EventSource.Remote)
			{
				name = name + ".Remote";
			}
			return _languageService.GetText(name);
		}

		/// <summary>
		/// Gets the event type.
		/// </summary>
		private string GetEventTypeTxt()
		{
			// Only Notification, Warning and Error have their own keys; any other type looks up
			// the bare type name.
			var name = GetType().FullName;
			if (EventType == Transport.EventType.Notification)
			{
				name += ".Notification";
			}
			else if (EventType == Transport.EventType.Warning)
			{
				name += ".Warning";
			}
			else if (EventType == Transport.EventType.Error)
			{
				name += ".Error";
			}
			return _languageService.GetText(name);
		}
		#endregion properties
	} // EventMonitorEvent
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
