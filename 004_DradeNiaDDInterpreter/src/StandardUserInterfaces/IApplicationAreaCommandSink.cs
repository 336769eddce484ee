using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    /// <summary>
    /// The application area command requests can be called by underlying controls.
    /// </summary>
    public interface IApplicationAreaCommandSink
    {
        /// <summary>
        /// Callback allowing control to start cyclic data synchronization.
        /// </summary>
        /// <param name="dataSynchronizationType">Given data synchronization type.</param>
        void StartDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType);

        /// <summary>
        /// Callback allowing control to stop cyclic data synchronization.
        /// </summary>
        /// <param name="dataSynchronizationType">Given data synchronization type.</param>
        void StopDataSynchronizationRequest(DataSynchronizationType dataSynchronizationType);

        /// <summary>
        /// Invoked by events control to notify the system user interface about
        /// enabled state changes of the event monitor.
        /// </summary>
        /// <remarks>This allows the initiation of a page rebuild.</remarks>
        void EventMonitorEnabledStateChanged();
    }
}
