using System;
using System.Windows.Forms;

using LidorSystems.IntegralUI;
using LidorSystems.IntegralUI.Lists;

using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    internal partial class ProcessDataPage : PageBaseControl
    {
        private IItemPresenterGroup		_inputGroup  = null;
        private IItemPresenterGroup		_outputGroup = null;

        public override void Rebuild()
        {
            if (_inputGroup != null)
            {
                treeListInput.Rebuild();
            }
            if (_outputGroup != null)
            {
                treeListOutput.Rebuild();
            }
        }

        public override void SetDataCompareColumnVisibility(bool isVisible)
        {
            if (_inputGroup != null)
            {
                this.treeListInput.ShowReplicationValueColumn = isVisible;
            }
            if (_outputGroup != null)
            {
                this.treeListOutput.ShowReplicationValueColumn = isVisible;
            }
        }

        // constructors
        internal ProcessDataPage()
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
            base.Init(infrastructure, presenterGroup, statusProvider, commandSink, function, itemStateImageList);
            this.SuspendLayout();

            this.labelHeading.Text = Infrastructure.LanguageService.GetText(
                this.GetType().FullName + ".SectionHeading");
            this.RequiresCyclicProcessDataReading = presenterGroup.HasItemsWithCyclicReadRecommendation();

            if (presenterGroup.ChildPresenterGroups.ContainsKey("ProcessDataInput"))
            {
                _inputGroup = presenterGroup.ChildPresenterGroups["ProcessDataInput"];
            }
            if (_inputGroup != null)
            {
                this.treeListInput.Init(Infrastructure, _inputGroup, itemStateImageList);
                this.treeListInput.ShowMinMaxColumns = false;
                this.treeListInput.ShowDefaultColumn = false;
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
                this.treeListOutput.Init(Infrastructure, _outputGroup, itemStateImageList);
                this.treeListOutput.ShowMinMaxColumns = false;
                this.treeListOutput.ShowDefaultColumn = false;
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
            if (_inputGroup != null)
            {
                this.treeListInput.Rearrange();
            }
            if (_outputGroup != null)
            {
                this.treeListOutput.Rearrange();
            }
        }

        private void OnResizeProcessDataPage(object sender, EventArgs e)
        {
            if (_inputGroup != null && _outputGroup != null)
            {
                int height = this.Height - this.panelHead.Height - this.Padding.Bottom;
                this.panelInput.Height = height / 2;
                this.panelOutput.Height = height / 2;
            }
        }
    }
}
