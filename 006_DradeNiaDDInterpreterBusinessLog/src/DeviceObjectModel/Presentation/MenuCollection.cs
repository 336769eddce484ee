using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    // Implementation of IMenuCollection.
    public class MenuCollection : DictionaryBase<string, Menu, IMenu, IMenuCollection>, IMenuCollection
    {
    }
}
