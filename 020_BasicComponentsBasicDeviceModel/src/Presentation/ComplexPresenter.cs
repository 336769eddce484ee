using BasicComponents.BasicDeviceModel.Parameter;

namespace BasicComponents.BasicDeviceModel.Presentation
{
    /// <summary>
    /// Presents a complex parameter (record or array) through the presenters of its parts.
    /// </summary>
    public class ComplexPresenter : PresenterBase, IComplexItemPresenter
    {
        private readonly ItemPresenterCollection _subPresenters = new ItemPresenterCollection();
        private readonly ComplexParameter _parameter;

        public ComplexPresenter(ComplexParameter parameter)
            : base(parameter)
        {
            _parameter = parameter;
        }

        public IItemPresenterCollection SubPresenters
        {
            get { return _subPresenters; }
        }

        public void AddSubPresenter(IItemPresenter presenter)
        {
            _subPresenters.Add(presenter);
        }

        /// <summary>
        /// Only the item help (the description) exists for a complex item.
        /// </summary>
        public override string GetHelpText(HelpScope helpScope)
        {
            return helpScope == HelpScope.ItemHelp ? _parameter.Description : string.Empty;
        }
    }
}
