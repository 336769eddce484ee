namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// The interface of the data package used within models: The package holds a set of data package items which
    /// represent an underlying device value to be transfered to or from the device.
    /// </summary>
    public interface IDataPackage
    {
        /// <summary>
        /// Gets the ID of the package
        /// </summary>
        string DataPackageId { get; }

        /// <summary>
        /// Returns true if any of the underlying data package items are dirty
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Gets the underlying data package item with one of the ids of the package
        /// </summary>
        /// <param name="id">the id as a string</param>
        /// <returns>a data package item or null</returns>
        IDataPackageItem this[string id]
        {
            // The lookup uses one of the package's item ids. Callers must handle a null result for
            // an unknown id.
            get;
        }
    }
}
