using BasicComponents.BasicDeviceModel.Communication;
using BasicComponents.BaseServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// The administrative side of a data package item: persistence and transmission triggers.
    /// </summary>
    public interface IDataPackageItemAdministration : IPersistable, ITransmittable
    {
    }
}
