using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Different customizations for a button.
    /// </summary>
    [ComVisible(true)]
    [Guid("F310F22B-AA79-46be-8183-B2DB7D64AAB8")]
    public enum ButtonCustomization
    {
        /// <summary>
        /// The button is invisible.
        /// </summary>
        /// <remarks>None of this button related actions can be executed and no status updates are assigned.</remarks>
        ButtonInvisible,

        /// <summary>
        /// The button is visible but the associated action is disabled and locked.
        /// </summary>
        ButtonVisibleDisabledLocked,

        /// <summary>
        /// The button is visible and associated actions are available but locked.
        /// </summary>
        /// <remarks>
        /// Button commands are blocked if internal execution is in progress. Status updates are
        /// assigned to the button.
        /// </remarks>
        ButtonVisibleEnabledLocked,

        /// <summary>
        /// The button is visible and associated actions are available and unlocked.
        /// </summary>
        /// <remarks>
        /// Button commands are not blocked if internal execution is in progress. Status updates
        /// are assigned to the button.
        /// </remarks>
        ButtonVisibleUnlocked,
        // Other spellings of the members above.
        AllwaysVisibleButDisabled = ButtonVisibleDisabledLocked,
        AllwaysVisibleEnabledOnlyForStandaloneDevice = ButtonVisibleEnabledLocked,
        AlwaysInvisible = ButtonInvisible,
        AlwaysVisibleAlwaysEnabled = ButtonVisibleUnlocked,
        ButtonDisabled = ButtonVisibleDisabledLocked,
        ButtonEnabled = ButtonVisibleEnabledLocked,
        ButtonEnabledByStatus = ButtonVisibleUnlocked,
        Hidden = ButtonInvisible,
        NoButton = ButtonInvisible,
        Shown = ButtonVisibleUnlocked
    }
}
