/*
 * Shows one of two information pages, depending on which Init overload runs. The About variant
 * loads two localized HTML files from the configuration folder and shows a caption and version
 * text. The connection-info variant loads only the top file and replaces the bottom browser with
 * the selected connection's symbol image and description, redrawing them whenever the status
 * provider reports a new selected connection. Both overloads call the base Init first, so
 * Infrastructure is available to the steps after it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DradeNia.DDInterpreter.BusinessLogic.DeviceObjectModel.Presentation;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    /// <summary>
    ///     This class is used for
    ///         - the representation of the About-Page and
    ///         - the representation of the ConnectionInfo-Page.
    /// </summary>
    internal partial class InfoPage : PageBaseControl
    {
        /// <summary>
        /// Suffix for the caption text key; set by whichever Init overload runs, so CaptionTxt
        /// needs Init to have been called.
        /// </summary>
        private string _captionKey;
        private IDeviceIdentificationInfo _deviceIdentificationInfo;

        public override string CaptionTxt
        {
            get
            {
                // For InfoPage the base type is PageBaseControl, so the About variant looks up the
                // same key ending in .PageBaseControl.InfoMenuPageCaption that the base class
                // builds for UserInterfaceFunction.About.
                string page = GetType().BaseType.FullName;
                page += _captionKey;
                return Infrastructure.LanguageService.GetText(page);
            }
        }

        public override void Rebuild()
        {
        }

        internal InfoPage()
        {
            InitializeComponent();
            // Mono wraps text set before the handle exists at a width of its own and keeps those lines:
            // set it again once the handle is there.
            textBoxVersionInfo.HandleCreated += (sender, e) =>
            {
                // Clearing the text first makes the second assignment a real change from the
                // current value.
                string text = textBoxVersionInfo.Text;
                textBoxVersionInfo.Text = string.Empty;
                textBoxVersionInfo.Text = text;
            };
        }

        internal void Init(IUserInterfaceInfrastructure infrastructure, IAboutInfoMenu menu,
                           UserInterfaceFunction function)
        {
            _captionKey = ".InfoMenuPageCaption";
            // No presenter group, status provider or command sink is passed, so StatusProvider
            // stays null for the About page and Terminate skips the unsubscription.
            Init(infrastructure, null, null, null, function, null);

            SuspendLayout();

            // Any exception, for example a combined path the Uri constructor rejects as not
            // absolute, is logged and skips the rest of this block, but ResumeLayout below still
            // runs.
            try
            {
                // Load HTML-File of WebBrowserPart 'Top'
                string uriPath = null;
                uriPath = Infrastructure.LanguageService.GetText(GetType().FullName + ".TopSectionWebPageFileName");
                var uri = new Uri(Path.Combine(Infrastructure.Settings.ConfigFolderPath, uriPath));
                webBrowserTop.Url = uri;

                // Load HTML-File of WebBrowserPart 'Bottom'
                uriPath = Infrastructure.LanguageService.GetText(GetType().FullName + ".BottomSectionWebPageFileName");
                var uri2 = new Uri(Path.Combine(Infrastructure.Settings.ConfigFolderPath, uriPath));
                webBrowserBottom.Url = uri2;

                // The FDT scenario gets the .FDTCaption text and every other scenario gets
                // .NonFDTCaption.
                if (Infrastructure.Settings.InterpreterScenario == InterpreterScenario.Fdt)
                {
                    labelCaption.Text = Infrastructure.LanguageService.GetText(GetType().FullName + ".FDTCaption");
                }
                else
                {
                    labelCaption.Text = Infrastructure.LanguageService.GetText(GetType().FullName + ".NonFDTCaption");
                }

                textBoxVersionInfo.Text = menu.VersionInfo;
            }
            catch (Exception exception)
            {
                Infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }

            ResumeLayout();
        }

        internal void Init(IUserInterfaceInfrastructure infrastructure,
                           IDeviceIdentificationInfo info, UserInterfaceFunction function,
                           IApplicationAreaStatusProvider statusProvider)
        {
            _captionKey = ".ConnectionInfoMenuPageCaption";
            Init(infrastructure, null, statusProvider, null, function, null);
            // The designer places the picture box at the same location as the bottom browser, so
            // showing one and hiding the other swaps the lower area.
            pictureBoxDeviceConnectionSymbol.Visible = true;
            webBrowserBottom.Visible = false;

            _deviceIdentificationInfo = info;

            SuspendLayout();

            try
            {
                // Load HTML-File of WebBrowser
                string uriPath = null;
                uriPath = Infrastructure.LanguageService.GetText(GetType().FullName + ".TopSectionWebPageFileName");
                var uri = new Uri(Path.Combine(Infrastructure.Settings.ConfigFolderPath, uriPath));
                webBrowserTop.Url = uri;
                labelCaption.Text = Infrastructure.LanguageService.GetText(
                    GetType().FullName + ".ConnectionInfoCaption");
                // Clears the designer placeholder; OnStatusChanged fills in the connection
                // description once a symbol image has loaded.
                textBoxVersionInfo.Text = string.Empty;
            }
            catch (Exception exception)
            {
                Infrastructure.LoggingService.LogException(exception, GetType().FullName);
            }

            ResumeLayout();

            // Needs a non-null status provider. The direct call afterwards shows the connection
            // that is already selected instead of waiting for the first change event.
            StatusProvider.StatusChanged += OnStatusChanged;
            OnStatusChanged(null, new ApplicationAreaStatusChangedEventArgs(StatusChangeKind.SelectedConnectionInfo));
        }

        internal override void Terminate()
        {
            if (StatusProvider != null)
            {
                StatusProvider.StatusChanged -= OnStatusChanged;
            }

            base.Terminate();
        }

        protected override void HandleFirstTimeAddedToApplicationArea()
        {
        }

        private void OnStatusChanged(object sender, ApplicationAreaStatusChangedEventArgs eventArgs)
        {
            // Ignores events that arrive after Terminate has cleared StatusProvider.
            if (StatusProvider == null) return;
            if (eventArgs.KindOfChange == StatusChangeKind.SelectedConnectionInfo &&
                _deviceIdentificationInfo.SelectedConnectionInfo != null)
            {
                string graphicPath;
                string fileName = _deviceIdentificationInfo.SelectedConnectionInfo.ConnectionSymbolFileName;
                if (!string.IsNullOrEmpty(fileName))
                {
                    // The symbol file is resolved relative to the DD file's parent folder; a null
                    // or empty file name leaves the image and text unchanged.
                    graphicPath = Path.Combine(_deviceIdentificationInfo.DDFileParentFolderPath, fileName);
                    try
                    {
                        // The new bitmap is built before the old one is disposed, so if loading
                        // fails, the old image and description stay in place and only the
                        // exception is logged.
                        Image image = new Bitmap(graphicPath);
                        if (pictureBoxDeviceConnectionSymbol.Image != null)
                        {
                            pictureBoxDeviceConnectionSymbol.Image.Dispose();
                        }
                        pictureBoxDeviceConnectionSymbol.Image = image;
                        textBoxVersionInfo.Text = _deviceIdentificationInfo.SelectedConnectionInfo.DescriptionTxt;
                    }
                    catch (Exception exception)
                    {
                        Infrastructure.LoggingService.LogException(exception, GetType().FullName);
                    }
                }
            }
        }
    }
}
