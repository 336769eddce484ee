namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Collection class to manage all dataPackage items.
    /// </summary>
    internal class DataPackageItemCollection : ListBase<DataPackageItem, IDataPackageItem, IDataPackageItemCollection>, IDataPackageItemCollection
    {    
    }
}
