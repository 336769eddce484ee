/*
 * Builds a printable HTML report and shows it in an embedded WebBrowser. A bottom button bar opens
 * the browser's own print, preview, page-setup and save-as dialogs, and a settings dialog that
 * regenerates the report. CreatePrintDoc runs on each OnShow and after the settings dialog is
 * accepted. When the source is a project node, it requests the HTML asynchronously and the
 * callback passes the result back to the UI thread. Otherwise it transforms the project print
 * stream with an XSL stylesheet straight away. Both paths end in PrintHtmlData, which writes a
 * temp .html file, records it for deletion on Dispose and navigates the browser to it.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;
using IxmeLix5.ButtonLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace QuaneVel.Print
{
    /// <summary>
    /// Hosted view derived from ctrlPWBase; Source and UiTypInfo from the base decide which of the
    /// two report routes CreatePrintDoc takes.
    /// </summary>
    public class ctrlPWPrint : IxmeLix5.ctrlPWBase
    {
        /// <summary>
        /// Created in both constructors, refreshed and read in OnLanguage, and released in Dispose.
        /// </summary>
        private clsControlLanguageHelper m_Language;
        /// <summary>
        /// Every temp file written or copied by PrintHtmlData, deleted when the control is
        /// disposed.
        /// </summary>
        private List<string> m_TempFileList;
        private IContainer components;
        public ToolTip ToolTip1;
        private CommandButton _btPrint;
        private CommandButton _btPageSetup;
        private CommandButton _btPrintPreview;
        private CommandButton _btSave;
        private CommandButton _btSettings;
        /// <summary>
        /// Set on the first PrintHtmlData call, so the template files are copied only once per
        /// instance, into the directory of that first HTML file.
        /// </summary>
        private bool bTemplatesCopied;

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        protected override void Dispose(bool Disposing)
        {
            // Managed cleanup happens only on an explicit Dispose; the base is told in either
            // case.
            if (Disposing)
            {
                if (this.m_TempFileList != null)
                {
                    List<string>.Enumerator enumerator = this.m_TempFileList.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        string current = enumerator.Current;
                        try
                        {
                            // Delete errors are swallowed so that one locked or missing file
                            // neither stops the remaining deletions nor aborts disposal.
                            FileSystem.Kill(current);
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }
                    // Nulling the list makes a second Dispose skip the deletion loop.
                    this.m_TempFileList = null;
                }
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                this.m_Language = null;
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Displays the generated report; the button handlers below only open this browser's
        /// built-in dialogs, which act on whatever document is loaded.
        /// </summary>
        public virtual WebBrowser wwwPrint { get; set; }

        public virtual ButtonBar panelButtons { get; set; }

        /// <summary>
        /// The setter removes btPrint_Click from the old button and adds it to the new one, so the
        /// assignment in InitializeComponent is what wires the Click event; the four properties
        /// below follow the same pattern with their own handlers.
        /// </summary>
        public virtual CommandButton btPrint
        {
            get
            {
                return this._btPrint;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A fresh delegate for the same target and method compares equal to the one added
                // earlier, which is why the -= on the old button removes it.
                EventHandler value2 = new EventHandler(this.btPrint_Click);
                CommandButton btPrint = this._btPrint;
                if (btPrint != null)
                {
                    btPrint.Click -= value2;
                }
                this._btPrint = value;
                btPrint = this._btPrint;
                if (btPrint != null)
                {
                    btPrint.Click += value2;
                }
            }
        }

        public virtual CommandButton btPageSetup
        {
            get
            {
                return this._btPageSetup;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = new EventHandler(this.btPageSetup_Click);
                CommandButton btPageSetup = this._btPageSetup;
                if (btPageSetup != null)
                {
                    btPageSetup.Click -= value2;
                }
                this._btPageSetup = value;
                btPageSetup = this._btPageSetup;
                if (btPageSetup != null)
                {
                    btPageSetup.Click += value2;
                }
            }
        }

        public virtual CommandButton btPrintPreview
        {
            get
            {
                return this._btPrintPreview;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = new EventHandler(this.btPrintPreview_Click);
                CommandButton btPrintPreview = this._btPrintPreview;
                if (btPrintPreview != null)
                {
                    btPrintPreview.Click -= value2;
                }
                this._btPrintPreview = value;
                btPrintPreview = this._btPrintPreview;
                if (btPrintPreview != null)
                {
                    btPrintPreview.Click += value2;
                }
            }
        }

        public virtual CommandButton btSave
        {
            get
            {
                return this._btSave;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = new EventHandler(this.btSave_Click);
                CommandButton btSave = this._btSave;
                if (btSave != null)
                {
                    btSave.Click -= value2;
                }
                this._btSave = value;
                btSave = this._btSave;
                if (btSave != null)
                {
                    btSave.Click += value2;
                }
            }
        }

        public virtual CommandButton btSettings
        {
            get
            {
                return this._btSettings;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value2 = new EventHandler(this.btSettings_Click);
                CommandButton btSettings = this._btSettings;
                if (btSettings != null)
                {
                    btSettings.Click -= value2;
                }
                this._btSettings = value;
                btSettings = this._btSettings;
                if (btSettings != null)
                {
                    btSettings.Click += value2;
                }
            }
        }

        /// <summary>
        /// Spacer in the button bar; both constructors pin its minimum and maximum width to 0.
        /// </summary>
        internal virtual Label lblSep { get; set; }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ctrlPWPrint));
            this.ToolTip1 = new ToolTip(this.components);
            this.wwwPrint = new WebBrowser();
            this.panelButtons = new ButtonBar();
            this.lblSep = new Label();
            this.btPrintPreview = new CommandButton();
            this.btSave = new CommandButton();
            this.btPrint = new CommandButton();
            this.btSettings = new CommandButton();
            this.btPageSetup = new CommandButton();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            //
            //wwwPrint
            //
            this.wwwPrint.Dock = DockStyle.Fill;
            this.wwwPrint.Location = new Point(0, 0);
            this.wwwPrint.Size = new Size(674, 215);
            this.wwwPrint.TabIndex = 0;
            //
            //panelButtons
            //
            this.panelButtons.BackColor = SystemColors.Control;
            this.panelButtons.Controls.Add(this.lblSep);
            this.panelButtons.Controls.Add(this.btPrintPreview);
            this.panelButtons.Controls.Add(this.btSave);
            this.panelButtons.Controls.Add(this.btPrint);
            this.panelButtons.Controls.Add(this.btSettings);
            this.panelButtons.Controls.Add(this.btPageSetup);
            this.panelButtons.Cursor = Cursors.Default;
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.ForeColor = SystemColors.ControlText;
            this.panelButtons.Location = new Point(0, 215);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RightToLeft = RightToLeft.No;
            this.panelButtons.Size = new Size(674, 38);
            this.panelButtons.TabIndex = 0;
            this.panelButtons.TabStop = false;
            this.panelButtons.UseMaxLeftOffset = false;
            //
            //lblSep
            //
            this.lblSep.Location = new Point(356, 12);
            this.lblSep.Name = "lblSep";
            this.lblSep.Size = new Size(136, 16);
            this.lblSep.TabIndex = 4;
            //
            //btPrintPreview
            //
            this.btPrintPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btPrintPreview.BackColor = SystemColors.Control;
            this.btPrintPreview.Cursor = Cursors.Default;
            this.btPrintPreview.FlatStyle = FlatStyle.System;
            this.btPrintPreview.ForeColor = SystemColors.ControlText;
            this.btPrintPreview.Location = new Point(240, 8);
            this.btPrintPreview.Name = "btPrintPreview";
            this.btPrintPreview.RightToLeft = RightToLeft.No;
            this.btPrintPreview.Size = new Size(110, 22);
            this.btPrintPreview.TabIndex = 3;
            this.btPrintPreview.Text = "&Druckvorschau ...";
            this.btPrintPreview.UseVisualStyleBackColor = false;
            //
            //btSave
            //
            this.btSave.Anchor = AnchorStyles.Bottom;
            this.btSave.BackColor = SystemColors.Control;
            this.btSave.Cursor = Cursors.Default;
            this.btSave.FlatStyle = FlatStyle.System;
            this.btSave.ForeColor = SystemColors.ControlText;
            this.btSave.Location = new Point(498, 8);
            this.btSave.Name = "btSave";
            this.btSave.RightToLeft = RightToLeft.No;
            this.btSave.Size = new Size(80, 22);
            this.btSave.TabIndex = 5;
            this.btSave.Text = "&Speichern ...";
            this.btSave.UseVisualStyleBackColor = false;
            //
            //btPrint
            //
            this.btPrint.Anchor = AnchorStyles.Bottom;
            this.btPrint.BackColor = SystemColors.Control;
            this.btPrint.Cursor = Cursors.Default;
            this.btPrint.FlatStyle = FlatStyle.System;
            this.btPrint.ForeColor = SystemColors.ControlText;
            this.btPrint.Location = new Point(586, 8);
            this.btPrint.Name = "btPrint";
            this.btPrint.RightToLeft = RightToLeft.No;
            this.btPrint.Size = new Size(80, 22);
            this.btPrint.TabIndex = 6;
            this.btPrint.Text = "&Drucken";
            this.btPrint.UseVisualStyleBackColor = false;
            //
            //btSettings
            //
            this.btSettings.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btSettings.BackColor = SystemColors.Control;
            this.btSettings.Cursor = Cursors.Default;
            this.btSettings.FlatStyle = FlatStyle.System;
            this.btSettings.ForeColor = SystemColors.ControlText;
            this.btSettings.Location = new Point(8, 8);
            this.btSettings.Name = "btSettings";
            this.btSettings.RightToLeft = RightToLeft.No;
            this.btSettings.Size = new Size(110, 22);
            this.btSettings.TabIndex = 1;
            this.btSettings.Text = "&Einstellungen ...";
            this.btSettings.UseVisualStyleBackColor = false;
            //
            //btPageSetup
            //
            this.btPageSetup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btPageSetup.BackColor = SystemColors.Control;
            this.btPageSetup.Cursor = Cursors.Default;
            this.btPageSetup.FlatStyle = FlatStyle.System;
            this.btPageSetup.ForeColor = SystemColors.ControlText;
            this.btPageSetup.Location = new Point(124, 8);
            this.btPageSetup.Name = "btPageSetup";
            this.btPageSetup.RightToLeft = RightToLeft.No;
            this.btPageSetup.Size = new Size(110, 22);
            this.btPageSetup.TabIndex = 2;
            this.btPageSetup.Text = "&Seite einrichten ...";
            this.btPageSetup.UseVisualStyleBackColor = false;
            //
            //frmPrint
            //
            this.AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(674, 253);
            this.Controls.Add(this.wwwPrint);
            this.Controls.Add(this.panelButtons);
            this.Cursor = Cursors.Default;
            this.Location = new Point(3, 22);
            this.Name = "frmPrint";
            this.RightToLeft = RightToLeft.No;
            this.Text = "Projekt Ausdruck";
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public ctrlPWPrint(IQuaneVelDescriptor desc, QuaneVelEnumUserinterfaceType typ, string typinfo)
            : base(desc, typ, typinfo)
        {
            //This call is required by the Windows Form Designer.
            this.InitializeComponent();
            // Both constructors run the same setup after InitializeComponent, overriding the
            // designer value of UseMaxLeftOffset and fixing the spacer widths.
            this.m_Language = new clsControlLanguageHelper(clsShared.MainLanguage, this, null);
            this.m_TempFileList = new List<string>();
            this.panelButtons.UseMaxLeftOffset = true;
            this.panelButtons.SetMinWidth(this.lblSep, 0);
            this.panelButtons.SetMaxWidth(this.lblSep, 0);
        }

        /// <summary>
        /// Parameterless form: it calls no base constructor with a descriptor, so Source and
        /// UiTypInfo keep whatever defaults the base gives them.
        /// </summary>
        public ctrlPWPrint()
        {
            //This call is required by the Windows Form Designer.
            this.InitializeComponent();
            this.m_Language = new clsControlLanguageHelper(clsShared.MainLanguage, this, null);
            this.m_TempFileList = new List<string>();
            this.panelButtons.UseMaxLeftOffset = true;
            this.panelButtons.SetMinWidth(this.lblSep, 0);
            this.panelButtons.SetMaxWidth(this.lblSep, 0);
        }

        /// <summary>
        /// Splits typinfo at the first "|": the part NextString returns is read as the interface
        /// type number, and the remainder left in s becomes uitypinfo.
        /// </summary>
        private void ExtractPrintWindowId(object typinfo, ref QuaneVelEnumUserinterfaceType uityp, ref string uitypinfo, ref string printDoc)
        {
            // All outputs are reset first, so an empty typinfo returns type 0 and two empty
            // strings.
            uityp = (QuaneVelEnumUserinterfaceType)0;
            uitypinfo = "";
            printDoc = "";

            // Length is read by late binding, so typinfo is expected to be a string at run time.
            if (Operators.ConditionalCompareObjectGreater(NewLateBinding.LateGet(typinfo, null, "Length", new object[0], null, null, null), 0, false))
            {
                string s = Conversions.ToString(typinfo);
                string text = clsStringUtil.NextString(ref s, "|");
                typinfo = s;
                s = text;
                try
                {
                    // For example, if the leading part is "12", uityp becomes 12. If it is "abc",
                    // ToInteger throws, uityp stays 0, uitypinfo stays empty and the catch stores
                    // "abc" in printDoc.
                    uityp = (QuaneVelEnumUserinterfaceType)Conversions.ToInteger(s);
                    if (Operators.ConditionalCompareObjectGreater(NewLateBinding.LateGet(typinfo, null, "Length", new object[0], null, null, null), 0, false))
                    {
                        // uitypinfo is set only after the type converted successfully and only
                        // when some text remains after the separator.
                        uitypinfo = Conversions.ToString(typinfo);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    printDoc = s;
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Runs when the asynchronous print-stream request completes, possibly on a worker thread,
        /// so it touches no controls directly.
        /// </summary>
        private void GetPrintStream_Callback(IAsyncResult result)
        {
            // The node arrives as AsyncState because CreatePrintDoc passes it as the state
            // argument to BeginGetPrintStream.
            IQuaneVelProjectNode quaneVelProjectNode = result.AsyncState as IQuaneVelProjectNode;

            string printstream = "";
            bool settingssupported = false;
            if (quaneVelProjectNode != null)
            {
                try
                {
                    // If EndGetPrintStream throws, the error is dropped and an empty page with
                    // settings disabled is shown.
                    printstream = quaneVelProjectNode.EndGetPrintStream(result);
                    // Settings are enabled only when the returned HTML contains this marker
                    // comment.
                    settingssupported = printstream.IndexOf("<!--#### QUANEVEL GENERATED PRINT FILE ####-->") >= 0;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            // BeginInvoke queues PrintHtmlData on the UI thread because it updates the button and
            // the browser; it runs even after a failure, so the view is always refreshed.
            this.BeginInvoke(new Action<string, bool>(this.PrintHtmlData), new object[]{
                printstream,
                settingssupported
            });
        }

        private void CreatePrintDoc()
        {
            try
            {
                PWDebug.TraceIn();
                string printstream = "";
                bool settingssupported = false;
                if (base.Source is IQuaneVelProjectNode)
                {
                    string uitypinfo = "";
                    QuaneVelEnumUserinterfaceType uityp = (QuaneVelEnumUserinterfaceType)0;
                    string printdoc = "";
                    this.ExtractPrintWindowId(this.UiTypInfo, ref uityp, ref uitypinfo, ref printdoc);
                    // The request is started asynchronously; its HTML arrives later through
                    // GetPrintStream_Callback.
                    IQuaneVelProjectNode quaneVelProjectNode = (IQuaneVelProjectNode)base.Source;
                    // The result is not needed; GetPrintStream_Callback is invoked at completion
                    quaneVelProjectNode.BeginGetPrintStream(clsGuid.GetGuid(false), uityp, uitypinfo, new AsyncCallback(this.GetPrintStream_Callback), quaneVelProjectNode);
                }
                else
                {
                    clsXsl xsl = new clsXsl();
                    string stylestream = "";
                    string typinfo = Conversions.ToString(this.UiTypInfo);
                    // Binary, case-sensitive comparison: only exactly "WPF" selects the WPF
                    // stylesheet, and any other value, including "wpf", uses the default one.
                    if (Operators.CompareString(typinfo, "WPF", false) == 0)
                    {
                        stylestream = xsl.LoadXslFile(clsShared.QuaneVelSystemInformation.XSLTemplatePath + "QuaneVelWPFSTYLE.XSL", "", true);
                    }
                    else
                    {
                        stylestream = xsl.LoadXslFile(clsShared.QuaneVelSystemInformation.XSLTemplatePath + "QuaneVelSTYLE.XSL", "", true);
                    }

                    // An empty project print stream skips the transform and yields an empty page
                    // with settings disabled.
                    printstream = clsProjectPrint.GetProjectPrintStream();
                    if (Operators.CompareString(printstream, "", false) != 0)
                    {
                        try
                        {
                            bool ownstylesheet = false;
                            printstream = xsl.TransformPrintDoc(printstream, stylestream, false, ref ownstylesheet);
                            // Settings are enabled only when the print document brings no
                            // stylesheet of its own.
                            if (!ownstylesheet)
                            {
                                settingssupported = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            printstream = "";
                            // A transform failure is logged and replaced by an empty page instead
                            // of being raised.
                            PWDebug.ShowData(PWDebug.L1, "XSL Transformer error: " + ex.Message);
                            ProjectData.ClearProjectError();
                        }
                    }
                }
                // For a project node printstream is still "" and settingssupported is false here,
                // so an empty page with settings disabled is shown until the callback delivers the
                // real report.
                this.PrintHtmlData(printstream, settingssupported);
                PWDebug.TraceOut(null);
            }
            catch (Exception ex)
            {
                // Errors are reported through PWDebug rather than thrown back into OnShow or the
                // settings click handler.
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void PrintHtmlData(string htmldata, bool settingssupported)
        {
            // Each call writes to a new temp name, so earlier documents stay on disk until
            // Dispose.
            string htmlfile = IxmeLix5.clsFile.TempFile("") + ".html";

            this.btSettings.Enabled = settingssupported;
            // The path is recorded before the file is created, so Dispose tries to delete it even
            // if writing fails.
            this.m_TempFileList.Add(htmlfile);
            StreamWriter streamWriter = File.CreateText(htmlfile);
            streamWriter.Write(htmldata);
            streamWriter.Close();
            string xSL_SUBDIR;
            if (!this.bTemplatesCopied) {
                this.bTemplatesCopied = true;
                xSL_SUBDIR = clsFile.GetPath(htmlfile);
                xSL_SUBDIR = clsFile.AddDirSep(xSL_SUBDIR);
                // Dir with a pattern returns the first matching file name, and each later Dir()
                // call returns the next one, with "" once the listing is exhausted.
                string filename = FileSystem.Dir(clsShared.QuaneVelSystemInformation.XSLTemplatePath + "*.*", FileAttribute.Normal);
                while (Operators.CompareString(filename, "", false) != 0)
                {
                    if (Operators.CompareString(Strings.UCase(clsFile.GetExtension(filename)), "XSL", false) != 0)
                    {
                        clsFile.ExtFileCopy(clsShared.QuaneVelSystemInformation.XSLTemplatePath + filename, xSL_SUBDIR + filename);
                        this.m_TempFileList.Add(xSL_SUBDIR + filename);
                    }
                    filename = FileSystem.Dir();
                }
            }
            // For a project node this runs twice per request: once with the empty placeholder and
            // again when the callback delivers the report.
            this.wwwPrint.Navigate(htmlfile);
        }

        /// <summary>
        /// The dialog is told whether the source is a project node; only when it returns true is
        /// the report rebuilt with the new settings.
        /// </summary>
        private void btSettings_Click(object sender, EventArgs e)
        {
            try
            {
                PWDebug.TraceIn();
                using (frmPrintSettings frmPrintSettings = new frmPrintSettings())
                {
                    if (frmPrintSettings.ShowDialog(this, (base.Source is IQuaneVelProjectNode)))
                    {
                        this.CreatePrintDoc();
                    }
                }

                PWDebug.TraceOut(null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }
        }

        private void btPageSetup_Click(object sender, EventArgs e)
        {
            this.wwwPrint.ShowPageSetupDialog();
        }

        private void btPrintPreview_Click(object sender, EventArgs e)
        {
            this.wwwPrint.ShowPrintPreviewDialog();
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            this.wwwPrint.ShowSaveAsDialog();
        }

        private void btPrint_Click(object eventSender, EventArgs eventArgs)
        {
            this.wwwPrint.ShowPrintDialog();
        }

        /// <summary>
        /// The report is rebuilt every time the view is shown, so it reflects the current project
        /// state.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            this.CreatePrintDoc();
        }

        protected override void OnLanguage()
        {
            try
            {
                PWDebug.TraceIn();
                base.OnLanguage();
                // The helper is refreshed before any string is read, so the caption uses the
                // current main language.
                this.m_Language.Update();
                string caption;
                // Project nodes get a print-preview caption and other sources a project-printout
                // caption, each looked up by key with German text as the second argument.
                if (base.Source is IQuaneVelProjectNode)
                {
                    caption = this.m_Language.GetString("PrintPreview", "Druckansicht");
                }
                else
                {
                    caption = this.m_Language.GetString("frmPrint", "Projekausdruck");
                }

                // The caption is set on the hosting window through its asynchronous setter, with a
                // new GUID on each call.
                base.Wnd.BeginSetCaption(IxmeLix5.clsGuid.GetGuid(false), caption, null, null);
                PWDebug.TraceOut(null);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                PWDebug.ShowException(ex);
                ProjectData.ClearProjectError();
            }
        }
    }
}
