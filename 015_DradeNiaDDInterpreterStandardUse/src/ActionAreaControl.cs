using System;
using System.Windows.Forms;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
	/// <summary>
	/// The action area control. Consists of buttons.
	/// </summary>
	internal partial class ActionAreaControl : UserControl, IActionAreaCustomization
	{
		#region Fields...

		/// <summary>
		/// The currently defined customization of the close button.
		/// </summary>
		private ButtonCustomization _closeButtonCustomization = ButtonCustomization.NoButton;

		/// <summary>
		/// Handling of button commands.
		/// </summary>
		private IActionAreaCommandSink _commandSink = null;

		/// <summary>
		/// Infrastructure.
		/// </summary>
		private IUserInterfaceInfrastructure _infrastructure = null;

		/// <summary>
		/// Status provision.
		/// </summary>
		private IActionAreaExtendedStatusProvider _statusProvider = null;

		#endregion

		#region Interface IActionAreaCustomization...

		/// <summary>
		/// Gets or sets the currently defined customization of the close button.
		/// </summary>
		/// <value>The currently defined customization of the close button.</value>
		public ButtonCustomization CloseButtonCustomization
		{
			get
			{
				return _closeButtonCustomization;
			}
			set
			{
				// For ButtonEnabledByStatus this leaves the button enabled; it follows the
				// provider's CloseEnabled only from the next status change.
				_closeButtonCustomization = value;

				// Apply the new customization
				CustomizeButton(_closeButtonCustomization, buttonClose);
			}
		}

		#endregion

		#region Public interface...

		/// <summary>
		/// Creates a new instance of the class <see cref="ActionAreaControl"/>.
		/// </summary>
		internal ActionAreaControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initializes the control.
		/// </summary>
		/// <param name="infrastructure">Infrastructure.</param>
		/// <param name="statusProvider">Status provider.</param>
		/// <param name="commandSink">Command sink.</param>
		internal void Init(IUserInterfaceInfrastructure infrastructure, IActionAreaExtendedStatusProvider statusProvider, IActionAreaCommandSink commandSink)
		{
			_infrastructure = infrastructure;

			_statusProvider = statusProvider;
			// Subscribed before the initial status pass below so no change is missed. Both
			// statusProvider and infrastructure must be non-null, or Init throws.
			_statusProvider.StatusChanged += OnStatusChanged;

			_commandSink = commandSink;

			// Initialize the status
			OnStatusChanged(null, new ActionAreaStatusChangedEventArgs());

			// Texts
			buttonClose.Text = _infrastructure.LanguageService.GetText(GetType().FullName + ".Close");
		}

		/// <summary>
		/// Terminates the control.
		/// </summary>
		internal void Terminate()
		{
			// Disabled first so the close handler cannot run after the sink and infrastructure are
			// cleared below.
			buttonClose.Enabled = false;

			// Lets Terminate run even if Init was never called.
			if (_statusProvider != null)
			{
				_statusProvider.StatusChanged -= OnStatusChanged;
			}

			_commandSink = null;
			_statusProvider = null;
			_infrastructure = null;
		}

		#endregion

		#region Internals...

		/// <summary>
		/// Customizes the buttons.
		/// </summary>
		/// <param name="customization">The customization.</param>
		/// <param name="buttonToCustomize">The button to customize.</param>
		private void CustomizeButton(ButtonCustomization customization, Button buttonToCustomize)
		{
			// Set the properties according to the customization
			switch (customization)
			{
				case ButtonCustomization.NoButton:
					buttonToCustomize.Visible = false;
					buttonToCustomize.Enabled = false;
					break;
				case ButtonCustomization.ButtonEnabledByStatus:
					// Is enabled by status event
					buttonToCustomize.Visible = true;
					// This is only a starting state; OnStatusChanged overrides it with the
					// provider's CloseEnabled.
					buttonToCustomize.Enabled = true;
					break;
				case ButtonCustomization.ButtonEnabled:
					// Is always enabled
					buttonToCustomize.Visible = true;
					buttonToCustomize.Enabled = true;
					break;
				case ButtonCustomization.ButtonDisabled:
					// Is always disabled
					buttonToCustomize.Visible = true;
					buttonToCustomize.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// Called when the button CLOSE is being pressed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Arguments.</param>
		private void OnClickButtonClose(object sender, EventArgs e)
		{
			try
			{
				// Exceptions from the sink are logged rather than passed on to the caller of the
				// click handler. This needs Init to have run, since both the sink and the
				// infrastructure are used.
				_commandSink.Close();
			}
			catch (Exception exc)
			{
				_infrastructure.LoggingService.LogException(exc, GetType().FullName);
			}
		}

		/// <summary>
		/// Called when the state of the provider has changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="eventArgs">Parameters.</param>
		private void OnStatusChanged(object sender, ActionAreaStatusChangedEventArgs eventArgs)
		{
			// Test if status is available
			if (_statusProvider != null)
			{
				// Only ButtonEnabledByStatus follows the status. The other customizations keep the
				// state set by CustomizeButton. Sender and arguments are ignored, because Init
				// calls this with a null sender.
				if (_closeButtonCustomization == ButtonCustomization.ButtonEnabledByStatus)
				{
					buttonClose.Enabled = _statusProvider.CloseEnabled;
				}
			}
		}

		#endregion
	}
}
