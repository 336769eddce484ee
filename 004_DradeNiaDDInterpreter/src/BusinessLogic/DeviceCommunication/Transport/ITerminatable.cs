namespace DradeNia.DDInterpreter.BusinessLogic.DeviceCommunication.Transport
{
    /// <summary>
    /// Represents an object that can be terminated.
    /// </summary>
    public interface ITerminatable
    {
        /// <summary>
        /// Terminates this instance.
        /// </summary>
        void Terminate();
    }
}
