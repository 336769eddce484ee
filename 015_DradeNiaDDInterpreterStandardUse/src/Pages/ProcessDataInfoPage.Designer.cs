using System;
using System.Windows.Forms;

using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;

using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal partial class ProcessDataInfoPage : PageBaseControl
    {
        private IItemPresenter			_conditionPresenter = null;

        private IItemPresenterGroup		_inputGroup  = null;
        private IItemPresenterGroup		_outputGroup = null;

        private StateMapper             _stateMapper;

        public override void OnItemStateChanged(ItemState newState, string details)
        {
            base.OnItemStateChanged(_stateMapper.State(newState), details);
        }

        public override void Rebuild()
        {
            if (_conditionPresenter != null)
            {
                treeListCondition.Rebuild();
            }
            if (_inputGroup != null)
            {
                treeListInput.Rebuild();
            }
            if (_outputGroup != null)
            {
                treeListOutput.Rebuild();
            }
        }

        public override ItemState State
        {
            get
            {
                return _stateMapper.State(base.State);
            }
        }

        // constructors
        internal ProcessDataInfoPage()
        {
            this.InitializeComponent();
        }

        internal override void Init(IUserInterfaceInfrastructure infrastructure,
                                      IItemPresenterGroup         presenterGroup,
									  IApplicationAreaStatusProvider statusProvider,
									  IApplicationAreaCommandSink commandSink,
                                      UserInterfaceFunction       function,
                                      ItemStateImageList itemStateImageList)
        {
            _stateMapper = new StateCompressor();

            base.Init(infrastructure, presenterGroup, statusProvider, commandSink, function, itemStateImageList);
            this.SuspendLayout();

            if (presenterGroup.Presenters.Count > 0)
            {
                _conditionPresenter = presenterGroup.Presenters[0];
            }
            if (_conditionPresenter != null)
            {
                this.treeListCondition.Init(Infrastructure, PresenterGroup, itemStateImageList, true,
                        new StateCompressor(),
                        TreeListGroupNestingConfiguration.SuppressChildGroups);
                this.treeListCondition.ShowMinMaxColumns = false;
                this.treeListCondition.ShowDefaultColumn = false;
                this.labelHeadingCondition.Text = Infrastructure.LanguageService.GetText(
                   this.GetType().FullName + ".ConditionSectionHeading");
            }
            else
            {
                this.panelCondition.Visible = false;
            }
            if (presenterGroup.ChildPresenterGroups.ContainsKey("ProcessDataInput"))
            {
                _inputGroup = presenterGroup.ChildPresenterGroups["ProcessDataInput"];
            }
            if (_inputGroup != null)
            {
                this.treeListInput.Init(Infrastructure, _inputGroup, itemStateImageList, false, 
                                new StateCompressor(),
                                TreeListGroupNestingConfiguration.Default);
                this.treeListInput.ShowMinMaxColumns = false;
                this.treeListInput.ShowDefaultColumn = false;
                this.treeListInput.ShowBitInfoColumns = true;
                this.labelHeadingInput.Text = Infrastructure.LanguageService.GetText(
                    this.GetType().FullName + ".InputSectionHeading");
            }
            else
            {
                this.panelInput.Visible = false;
                this.panelOutput.Dock = DockStyle.Fill;
            }
            if (presenterGroup.ChildPresenterGroups.ContainsKey("ProcessDataOutput"))
            {
                _outputGroup = presenterGroup.ChildPresenterGroups["ProcessDataOutput"];
            }
            if (_outputGroup != null)
            {
                this.treeListOutput.Init(Infrastructure, _outputGroup, itemStateImageList, false, 
                                new StateCompressor(),
                                TreeListGroupNestingConfiguration.Default);

                this.treeListOutput.ShowMinMaxColumns = false;
                this.treeListOutput.ShowDefaultColumn = false;
                this.treeListOutput.ShowBitInfoColumns = true;
                this.labelHeadingOutput.Text = Infrastructure.LanguageService.GetText(
                    this.GetType().FullName + ".OutputSectionHeading");
            }
            else
            {
                this.panelOutput.Visible = false;
                this.panelInput.Dock = DockStyle.Fill;
            }

            this.ResumeLayout();
        }

        internal override void Terminate()
        {
            if (_conditionPresenter != null)
            {
                this.treeListCondition.Terminate();
            }
            if (_inputGroup != null)
            {
                this.treeListInput.Terminate();
            }
            if (_outputGroup != null)
            {
                this.treeListOutput.Terminate();
            }

            base.Terminate ();
        }

        protected override void HandleFirstTimeAddedToApplicationArea()
        {
            if (_conditionPresenter != null)
            {
                this.treeListCondition.Rearrange();
            }
            if (_inputGroup != null)
            {
                this.treeListInput.Rearrange();
            }
            if (_outputGroup != null)
            {
                this.treeListOutput.Rearrange();
            }
        }

        private void OnResize_ProcessDataInfoPage(object sender, EventArgs e)
        {
            if (_inputGroup != null && _outputGroup != null)
            {
                int height;
                if (_conditionPresenter != null)
                {
                    height = this.Height - this.panelCondition.Height;
                    this.panelInput.Height = height / 2;
                    this.panelOutput.Height = height / 2;
                }
                else
                {
                    height = this.Height;
                    this.panelInput.Height = height / 2;
                    this.panelOutput.Height = height / 2;
                }
            }
        }
    }
}
