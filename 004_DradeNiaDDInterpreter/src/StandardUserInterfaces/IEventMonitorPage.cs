namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// Represents an user interface page with internal event monitor retrieval.
    /// </summary>
    public interface IEventMonitorPage
    {
        /// <summary>
        /// Gets or sets a value indicating if event monitor is enabled.
        /// </summary>
        bool IsEventMonitorEnabled { get; set; }

        /// <summary>
        /// Clears the event history.
        /// </summary>
        void ClearEventHistory();

        /// <summary>
        /// Saves the event history.
        /// </summary>
        void SaveEventHistory();
    }
}
