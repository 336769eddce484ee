/*
 * Modal WPF window for package management. On init it takes the addin from SourceObject, builds an
 * FDIPackages view model, which lists the packages at once, and sets it as DataContext. On unload
 * it calls CommandCloseUI_Action, so one catalogue scan runs if packages were added or removed.
 * The OK button unloads the window through its parent.
 */
using IxmeLix5;
using IxmeLix.WPF.Controls;
using System.Windows;
using System.Windows.Controls;

namespace PWFDIAddin
{
    public partial class ctrlUIWPFPackageList : ctrlPWBaseWPFControl
    {
        private clsPWFDIAddin m_Source;
        private FDIPackages m_ViewModel;


        #region construktor

        public ctrlUIWPFPackageList()
        {
            InitializeComponent();
            base.AddTranslateControl(gridData);
            base.AddTranslateControl(btAddPackage);
            base.AddTranslateControl(btRemovePackage);
            base.AddTranslateControl(btClose);
            
        }

        #endregion construktor

        #region privater code

        protected override bool OnControlInitialise()
        {
            bool result = true;

            
            // The cast throws if the source object is not the addin.
            m_Source = (clsPWFDIAddin)this.SourceObject;
            m_ViewModel = new FDIPackages(m_Source);            
            this.DataContext = m_ViewModel;


            // Must follow the assignment of m_Source, because OnLanguage reads
            // m_Source.LanguageWpf.
            OnLanguage();

            return result;
        }

        protected override bool OnControlUnload()
        {
            // Runs the pending catalogue scan, if any, before the window goes away.
            m_ViewModel.CommandCloseUI_Action();
            return true;
        }

        protected override void OnLanguage()
        {
            base.OnLanguage();

            this.Caption = m_Source.LanguageWpf.GetString(base.LanguageSectionName, base.LanguageSectionName, "Manage FDI Packages", new string[0]);

            this.SetLanguage(m_Source.LanguageWpf);
            
        }

        private void BtOK_Click(object sender, RoutedEventArgs e)
        {
            this.ControlParent.BeginUnload(clsGuid.GetGuid(false), null, null);
        }

        #endregion privater code
    }
}
