/*
 * A process data menu that can carry one condition item, registering that item as a presenter of
 * the menu when it is set.
 */
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation
{
    internal class ProcessDataInfoMenu : ProcessDataMenu, IProcessDataInfoMenu
    {
        private IMenuItem _conditionItem;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="infrastructure">Reference to a <see cref="BasicComponents.BasicDeviceModel.IDeviceModelInfrastructure"/> instance</param>
        public ProcessDataInfoMenu(BasicComponents.BasicDeviceModel.IDeviceModelInfrastructure infrastructure)
            : base(infrastructure)
        {
            _conditionItem = null;
        }

        public IMenuItem ConditionItem
        {
            get { return _conditionItem; }
        }

        /// <summary>
        /// The stored reference is overwritten on each call, while the presenter lists only grow.
        /// </summary>
        internal void SetConditionItem(IMenuItem menuItem)
        {
            _conditionItem = menuItem;
            AddMenuItemToCollection(menuItem);
        }

        /// <summary>
        /// Only the presenter lists are updated. An item that is not an IItemPresenter is still
        /// kept as ConditionItem but is not presented.
        /// </summary>
        private void AddMenuItemToCollection(IMenuItem menuItem)
        {
            var itemPresenter = menuItem as IItemPresenter;

            if (itemPresenter != null)
            {
                PresentersInternal.Add(itemPresenter);
                OrderedChildPresenterGroupsAndPresentersInternal.Add(itemPresenter);
            }
        }
    }
}
