namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Updater for primitive parameters
    /// </summary>
    public interface IUpdater
    {
        /// <summary>
        /// Updates the parameter values
        /// </summary>
        /// <param name="parameter">parameter to update</param>
        void Update(PrimitiveParameter parameter);
    }
}
