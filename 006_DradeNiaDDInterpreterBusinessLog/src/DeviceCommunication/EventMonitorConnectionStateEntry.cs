using DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication;
using BasicComponents.BasicDeviceModel.Communication;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
{
	/// <summary>
	/// Implementation of <see cref="IEventMonitorConnectionStateEntry"/>.
	/// </summary>
	public class EventMonitorConnectionStateEntry : IEventMonitorConnectionStateEntry
	{
		#region fields

		/// <summary>
		/// Not checked for null here; a null service fails only when a text property is read.
		/// </summary>
		private readonly ILanguageService _languageService;

		#endregion fields

		#region constructor

		/// <summary>
		/// Constructor for <see cref="EventMonitorConnectionStateEntry"/>.
		/// </summary>
		/// <param name="languageService">The language service.</param>
		public EventMonitorConnectionStateEntry(ILanguageService languageService)
		{
			_languageService = languageService;
		}// EventMonitorConnectionStateEntry()

		#endregion
		#region properties

		/// <summary>
		/// Gets the connection state of the ConnectionManager <see cref="ConnectionState"/>.
		/// </summary>
		public ConnectionState ConnectionState { get; set; }

		/// <summary>
		/// Gets the string for the connection state <see cref="ConnectionState"/>.
		/// </summary>
		public string DescriptionTxt
		{
			get
			{
				// The text key is the full type name plus the enum member name, so renaming a
				// ConnectionState member needs a matching resource key.
				return _languageService.GetText(GetType().FullName + "." + ConnectionState);
			}
		}

		/// <summary>
		///  Gets the full timestamp <see cref="EventMonitorConnectionStateEntry"/>.
		/// </summary>
		public string FullTimestamp { get; set; }

		/// <summary>
		/// Gets the unique Id <see cref="EventMonitorConnectionStateEntry"/>.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Gets the name <see cref="EventMonitorConnectionStateEntry"/>.
		/// </summary>
		public string Name 
		{
			get
			{
				// The name is the same for every entry and does not depend on the connection
				// state.
				return _languageService.GetText(GetType().FullName + ".EventName");
			}
		}

		/// <summary>
		/// Gets the time <see cref="EventMonitorConnectionStateEntry"/>.
		/// </summary>
		public string Timestamp { get; set; }

		#endregion properties
	} // EventMonitorConnectionStateEntry
} // DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication
