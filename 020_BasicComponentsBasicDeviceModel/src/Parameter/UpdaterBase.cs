namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Updater for primitive parameters
    /// </summary>
    public abstract class UpdaterBase : IUpdater
    {
        /// <summary>
        /// Updates the parameter values
        /// </summary>
        /// <param name="parameter">parameter to update</param>
        public abstract void Update(PrimitiveParameter parameter);
    }
}
