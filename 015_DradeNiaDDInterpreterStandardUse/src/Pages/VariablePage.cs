/*
 * Hosts a variables page whose content is one tree list that fills the page. Init sets up the base
 * page first, then the tree list with the same infrastructure, presenter group and state images.
 * It hides the min/max columns and asks for cyclic dynamic variable reading only when the group
 * has items recommending it. Terminate reverses the order, tree list first, and the visibility
 * overrides only toggle tree list columns.
 */
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    /// <summary>
    /// The "standard" variables / tags page.
    /// </summary>
    internal partial class VariablePage : PageBaseControl
    {
        #region Variables
        /// <summary>
        /// Result of the cyclic-read recommendation check made once in Init.
        /// </summary>
        private bool _offerCyclicRead;
        #endregion

        #region Constructors

        internal VariablePage()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods

        #region IApplicationArea implementation members

        internal override void
            Init(IUserInterfaceInfrastructure infrastructure,
                 IItemPresenterGroup presenterGroup,
                 IApplicationAreaStatusProvider statusProvider,
                 IApplicationAreaCommandSink commandSink,
                 DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport.UserInterfaceFunction function,
                 ItemStateImageList itemStateImageList)
        {
            base.Init(infrastructure, presenterGroup, statusProvider, commandSink, function, itemStateImageList);

            treeListVariables.Init(infrastructure, presenterGroup, itemStateImageList);

            // Min/max columns start hidden; SetMinMaxColumnVisibility can show them later.
            treeListVariables.ShowMinMaxColumns = false;

            _offerCyclicRead = presenterGroup.HasItemsWithCyclicReadRecommendation();
            RequiresCyclicDynamicVariableReading = _offerCyclicRead;
        }

        internal override void Terminate()
        {
            treeListVariables.Terminate();

            base.Terminate();
        }

        /// <summary>
        /// Rebuilds only the tree list; the base implementation is not called.
        /// </summary>
        public override void Rebuild()
        {
            treeListVariables.Rebuild();
        }

        protected override void HandleFirstTimeAddedToApplicationArea()
        {
            // Arranges the tree list when the page is first added to an application area.
            if (treeListVariables != null)
                treeListVariables.Rearrange();
        }
        #endregion
        #endregion

        #region MinMax Stuff
        public override void SetDataCompareColumnVisibility(bool isVisible)
        {
            treeListVariables.ShowReplicationValueColumn = isVisible;
        }

        public override void SetMinMaxColumnVisibility(bool isVisible)
        {
            treeListVariables.ShowMinMaxColumns = isVisible;
        }
        #endregion
    }
}
