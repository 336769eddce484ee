using System.Collections.Generic;
using BasicComponents.BasicDeviceModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Parameter;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
	/// <summary>
	/// OctetStringTypePresenter implementation representing event parameter
	/// </summary>
	class OctetStringTypeEventPresenter : OctetStringTypePresenter
	{
		#region Private fields

		/// <summary>
		/// Set after construction through EventInfoCollection; until then null is handed to the
		/// event entry.
		/// </summary>
		private IEventInfoCollection _eventInfo;
		private readonly OctetStringType _parameter;
		private string _initialEventState;
		private string _initialEventStateHelp;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="OctetStringTypeEventPresenter"/> class.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		public OctetStringTypeEventPresenter(OctetStringType parameter) : base(parameter)
		{
			_parameter = parameter;
		}

		#endregion

		#region Overriden properties

		/// <summary>
		/// Gets the string with input validation regexp for text-field of control
		/// </summary>
		public override string GetInputValidationRegExp
		{
			get
			{
				return string.Empty;
			}
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Sets the event information collection.
		/// Since this instance is created by deafult, following
		/// call is required to initialize this collection
		/// </summary>
		internal IEventInfoCollection EventInfoCollection
		{
			set
			{
				_eventInfo = value;
			}
		}

		#endregion

		#region Overriden formatting methods

		/// <summary>
		/// Format string in DefaultValue column of the VariablesAndParameters
		/// result of this method will not be used by Device Concept, will be replaced by an empty string
		/// </summary>
		/// <returns></returns>
		protected override string FormatDefaultValue()
		{
			return string.Empty;
		}

		/// <summary>
		/// Formats the device replication value.
		/// </summary>
		/// <returns></returns>
		protected override string FormatDeviceReplicationValue()
		{
			// A parameter with AccessRightRestriction=wo has no value and thus this column must be left empty
			if (IsWriteOnlyPresenter() || !IsDeviceReplicationValueAvailable())
			{
				return string.Empty;
			}
			return FormatValue(_parameter.DeviceReplicationValue, false);
		}

		/// <summary>
		/// Format string in MaximumValue column of the VariablesAndParameters. 
		/// Since value is not calculaterd, result of this method will not be used by Device Concept
		/// </summary>
		/// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
		/// <returns></returns>
		protected override string FormatMaximumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Format string in MinimumValue column of the VariablesAndParameters. 
		/// Since value is not calculaterd, result of this method will not be used by Device Concept
		/// </summary>
		/// <param name="ignoreConstraintsCheck">if set to <c>true</c> [ignore constraints check].</param>
		/// <returns></returns>
		protected override string FormatMinimumValue(bool ignoreConstraintsCheck)
		{
			return string.Empty;
		}

		/// <summary>
		/// Format string in Value column of the VariablesAndParameters
		/// result of this method will not be used by Device Concept, will be replaced by an empty string
		/// </summary>
		/// <returns></returns>
		protected override string FormatValue()
		{
			// A parameter with AccessRightRestriction=wo has no value and thus this column must be left empty
			if (IsWriteOnlyPresenter() || !IsValueAvailable())
			{
				return string.Empty;
			}

			return FormatValue(_parameter.Value, false);
		}

		/// <summary>
		/// Format string in Value column of the VariablesAndParameters with specified lineBreaker
		/// </summary>
		/// <returns></returns>
		protected override string FormatValueHelpText()
		{
			// A parameter with AccessRightRestriction=wo has no value and thus this column must be left empty
			if (IsWriteOnlyPresenter() || !IsValueAvailable())
			{
				return string.Empty;
			}

			return FormatValue(_parameter.Value, true);
		}
		#endregion

		#region Overriden other

		/// <summary>
		/// Performs set of engineering value of a parameter.
		/// It is not supported at this time.
		/// </summary>
		/// <param name="engineeringValue">The engineering value.</param>
		protected override void SetEngineeringValue(string engineeringValue)
		{
			// no set implementation
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// Performs test of engineering value.
		/// It is not supported at this time.
		/// </summary>
		/// <param name="testValue">The test value.</param>
		/// <returns></returns>
		protected override ItemState TestEngineeringValue(string testValue)
		{
			// no traditional value setter. Updating the eventId will suffice
			throw new System.NotSupportedException();
		}
		#endregion

		#region Methods

		/// <summary>
		/// The event payload must be exactly three bytes: a qualifier followed by a big-endian
		/// event code.
		/// </summary>
		private string FormatValue(IEnumerable<byte> byteArray, bool forHelpText)
		{
			const bool checkSum = true; // Tools and services are used to ensure consistency and are therefore not mandatory for using the present document.

			var payload = new List<byte>(byteArray);
			if (payload.Count != 3)
			{
				throw new System.ArgumentException(Resources.EventStructureNotSupported);
			}
			string value;
			// An all-zero payload is shown as the initial event state instead of being decoded;
			// the localized text is fetched once per mode and cached.
			if (payload[0] == 0 && payload[1] == 0 && payload[2] == 0)
			{
				if (forHelpText)
				{
					return _initialEventStateHelp ?? (_initialEventStateHelp = Infrastructure.LanguageService.GetText(GetType().FullName + ".InitialEventDataHelp"));
				}
				return _initialEventState ?? (_initialEventState = Infrastructure.LanguageService.GetText(GetType().FullName + ".InitialEventData"));
			}

			var qualifier = payload[0];
			ushort code = payload[1];
			// Builds the code big-endian, for example bytes 0x18 0x00 gives 0x1800.
			code <<= 8;
			code |= payload[2];
			// Qualifier layout: bits 0-2 instance, bit 3 source, bits 4-5 type, bits 6-7 mode. For
			// example 0xD4 gives instance 4, source 0, type 1, mode 3.
			var instance = qualifier & 0x0007;
			var source = (qualifier >> 3) & 0x0001;
			var type = (qualifier >> 4) & 0x0003;
			var mode = (qualifier >> 6) & 0x0003;

			// Test performed as one single statement to make flowanalysis happy.

			var eventInfoItem = new EventMonitorEventEntry(Infrastructure.LanguageService as ILanguageService, _eventInfo);

			DeviceCommunication.Transport.EventType theEventType;
			EventInstance theEventInstance;
			EventSource theEventSource;
			DeviceCommunication.Transport.EventMode theEventMode;
			// Non-short-circuit & is used so every TryGet call runs and every out value is
			// assigned before the else branch reads it.
			if (!(checkSum &
					TryGetEventInstance(instance, out theEventInstance) &
					TryGetEventType(type, out theEventType) &
					TryGetEventSource(source, out theEventSource) &
					TryGetEventMode(mode, out theEventMode)))
			{
				// Any qualifier field outside the accepted values makes the whole event show as
				// invalid, with no partial text.
				value = Infrastructure.LanguageService.GetText(GetType().FullName + ".InvalidEventDataFormat");
			}
			else
			{
				eventInfoItem.ErrorCode = code;
				eventInfoItem.EventInstance = theEventInstance;
				eventInfoItem.EventSource = theEventSource;
				eventInfoItem.EventType = theEventType;
				eventInfoItem.EventMode = theEventMode;

				string eventInstanceStr = eventInfoItem.EventInstanceTxt;
				string eventSourceStr = eventInfoItem.EventSourceTxt;
				string eventTypeStr = eventInfoItem.EventTypeTxt;
				string eventModeStr = eventInfoItem.EventModeTxt;
				string eventName = eventInfoItem.Name;
				string eventDescription = eventInfoItem.DescriptionTxt;
				string format;
				if (!forHelpText)
				{
					format = Infrastructure.LanguageService.GetText(GetType().FullName + ".DisplayFormat");
				}
				else
				{
					format = Infrastructure.LanguageService.GetText(GetType().FullName + ".DisplayFormatWithLineBreak");
				}

				// Format slots: {0} description, {1} type, {2} mode, {3} source, {4} instance, {5}
				// code, {6} name; localized format strings must follow this order.
				value = string.Format(format, new object[] { eventDescription, eventTypeStr, eventModeStr, eventSourceStr, eventInstanceStr, code, eventName });
			}

			return value;
		}

		/// <summary>
		/// Only instance values 0 and 4 are accepted; the out value on failure is a placeholder and
		/// is not shown.
		/// </summary>
		private static bool TryGetEventInstance(int instance, out EventInstance eventInstance)
		{
			switch (instance)
			{
				case 0: eventInstance = EventInstance.Unknown;
					return true;
				case 4: eventInstance = EventInstance.Application;
					return true;
				default:
					eventInstance = EventInstance.Application;
					return false;
			}
		}

		/// <summary>
		/// Mode 0 is rejected; only 1 to 3 map to a mode.
		/// </summary>
		private static bool TryGetEventMode(int mode, out DeviceCommunication.Transport.EventMode eventMode)
		{
			switch (mode)
			{
				case 1:
					eventMode = DeviceCommunication.Transport.EventMode.SingleShot;
					return true;
				case 2:
					eventMode = DeviceCommunication.Transport.EventMode.Disappears;
					return true;
				case 3:
					eventMode = DeviceCommunication.Transport.EventMode.Appears;
					return true;
				default:
					eventMode = DeviceCommunication.Transport.EventMode.Appears;
					return false;
			}
		}
		
		private static bool TryGetEventSource(int source, out EventSource eventSource)
		{
			if (source == 0)
			{
				eventSource = EventSource.Remote;
				return true;
			}
			if (source == 1)
			{
				eventSource = EventSource.Local;
				return true;
			}
			eventSource = EventSource.Local;
			return false;
		}

		/// <summary>
		/// Type 0 is rejected; the Appears placeholder on failure is never displayed because the
		/// caller then shows invalid-event text.
		/// </summary>
		private static bool TryGetEventType(int type, out DeviceCommunication.Transport.EventType eventType)
		{
			switch (type)
			{
				case 1:
					eventType = DeviceCommunication.Transport.EventType.Notification;
					return true;
				case 2:
					eventType = DeviceCommunication.Transport.EventType.Warning;
					return true;
				case 3:
					eventType = DeviceCommunication.Transport.EventType.Error;
					return true;
				default:
					eventType = DeviceCommunication.Transport.EventType.Message;
					return false;
			}
		}
		#endregion
	}
}
