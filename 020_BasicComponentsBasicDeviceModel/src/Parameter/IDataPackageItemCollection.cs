/*
 * An untyped collection of data package items with typed index access.
 */
using System.Collections;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    public interface IDataPackageItemCollection : ICollection
    {
        IDataPackageItem this[int index] { get; }
    }
}
