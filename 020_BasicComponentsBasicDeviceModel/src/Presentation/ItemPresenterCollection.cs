namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    ///     Defines an IItemPresenterCollection for PresenterGroups
    /// </summary>
    public class ItemPresenterCollection : ListBase<IItemPresenter, IItemPresenter, IItemPresenterCollection>, IItemPresenterCollection
    {
    }
}
