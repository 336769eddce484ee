using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // Implementation of IMenuItemCollection.
    internal class MenuItemCollection : ListBase<IMenuItem, IMenuItem, IMenuItemCollection>, IMenuItemCollection
    {
    }
}
