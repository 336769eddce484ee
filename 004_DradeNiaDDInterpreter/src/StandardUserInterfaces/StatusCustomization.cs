using System.Runtime.InteropServices;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Different customizations for a status.
    /// </summary>
    [ComVisible(true)]
    [Guid("F696DCE2-02ED-4d3c-9CA6-7D1DEE635BBC")]
    public enum StatusCustomization
    {
        /// <summary>
        /// The status is visible and is updated.
        /// </summary>
        StatusVisibleEnabled,

        /// <summary>
        /// The status is visible but does not offer updates.
        /// </summary>
        StatusVisibleDisabled,

        /// <summary>
        /// The status is invisible but does offer updates.
        /// </summary>
        StatusInvisible,
        // Other spellings of the members above.
        Disabled = StatusVisibleDisabled,
        Enabled = StatusVisibleEnabled,
        EnabledButNotVisible = StatusInvisible,
        Hidden = StatusInvisible
    }
}
