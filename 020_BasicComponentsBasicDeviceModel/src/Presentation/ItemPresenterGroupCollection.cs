namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    ///     Defines an IItemPresenterGroupCollection for PresenterGroups
    /// </summary>
    public class ItemPresenterGroupCollection : DictionaryBase<string, ItemPresenterGroup, IItemPresenterGroup, IItemPresenterGroupCollection>, IItemPresenterGroupCollection
    {
    }
}
