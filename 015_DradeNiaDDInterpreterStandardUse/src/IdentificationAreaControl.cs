/*
 * Shows a two-row identification strip with a device picture, a vendor picture and labelled vendor
 * name, product name and product id texts. Captions and format strings come from the language
 * service, and the shown values come from an info provider. Init must run first: it stores the
 * collaborators, sets the captions, subscribes to InfoChanged and renders once. OnInfoChanged
 * reloads the pictures and texts each time the provider reports a change. Turning on
 * OfferAnimationEffect briefly swaps the product id pair for a sponsor link, and the timer tick or
 * a click swaps it back; Terminate releases images and unsubscribes.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace DradeNia.DDInterpreter.StandardUserInterfaces {
    /// <summary>
    /// Summary description for IdentificationAreaControl.
    /// </summary>
    internal class IdentificationAreaControl : System.Windows.Forms.UserControl, IIdentificationAreaCustomization
      {
         /// <summary>
         /// Set by Init and set back to null by Terminate; the command sink receives the
         /// "ShowSponsor" command when the sponsor link is clicked.
         /// </summary>
         private IIdentificationAreaCommandSink _commandSink;
         private IIdentificationAreaInfoProvider _infoProvider;
         private IUserInterfaceInfrastructure _infrastructure;

         /// <summary>
         /// Only records the last value assigned; nothing reads it except the property getter.
         /// </summary>
         private bool _offerAnimationEffect;

         /// <summary> 
         /// Required designer variable.
         /// </summary>
         private System.ComponentModel.Container components = null;
         private System.Windows.Forms.PictureBox pictureBoxDevice;
         private System.Windows.Forms.PictureBox pictureBoxVendor;
         /// <summary>
         /// Interval is 7000 ms; its Tick hides the sponsor link again, so the link shows for about
         /// seven seconds.
         /// </summary>
         private System.Windows.Forms.Timer timerSponsorLink;
         private System.Windows.Forms.Label labelLine1Description;
         private System.Windows.Forms.Label labelLine3Description;
         private System.Windows.Forms.Label labelLine3Label;
         private System.Windows.Forms.Label labelLine1Label;
         private System.Windows.Forms.LinkLabel linkLabelSponsor;
         /// <summary>
         /// Holds the vendor description tooltip for the device picture and for the product id and
         /// product name label pairs.
         /// </summary>
         private System.Windows.Forms.ToolTip vendorDescriptionToolTip;
         private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
         private System.Windows.Forms.Label labelLine2Label;
         private System.Windows.Forms.Label labelLine2Description;

         /// <summary>
         /// Setting false only stores the flag and leaves the current display unchanged; setting
         /// true starts the sponsor display.
         /// </summary>
         public bool OfferAnimationEffect
         {
            get { return _offerAnimationEffect; }

            set
            {
               _offerAnimationEffect = value;

               if (_offerAnimationEffect)
               {
                  // Uses _infrastructure, so this must be set to true only after Init has run.
                  string text = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Sponsor");
                  
                  linkLabelSponsor.Text = text;
                  linkLabelSponsor.Visible = true;
                  labelLine2Label.Visible = false;
                  labelLine2Description.Visible = false;

                  // Enabling the timer restarts its interval, so each true assignment gives the
                  // link a full seven seconds.
                  timerSponsorLink.Enabled = true;
               }
            }
         }

         internal IdentificationAreaControl()
         {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The designer leaves the link visible, so it is hidden here until
            // OfferAnimationEffect turns it on.
            linkLabelSponsor.Visible = false;
         }

         internal void Init (IUserInterfaceInfrastructure infrastructure, IIdentificationAreaInfoProvider infoProvider, IIdentificationAreaCommandSink commandSink)
         {
            _infrastructure = infrastructure;
            _infoProvider = infoProvider;
            _commandSink = commandSink;

            // Language keys are the full type name plus a suffix, e.g.
            // "<namespace>.IdentificationAreaControl.Line1Label".
            string labelVendorName = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line1Label");
            labelLine1Label.Text = labelVendorName;

            string labelProductId = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line2Label");
            labelLine2Label.Text = labelProductId;

            string labelProductName = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line3Label");
            labelLine3Label.Text = labelProductName;

            // Subscribed after the captions are set so that a change event never finds them unset.
            this._infoProvider.InfoChanged += new EventHandler<IdentificationAreaInfoChangedEventArgs>(this.OnInfoChanged);

            // Renders once with a null sender so the display matches the provider before any
            // change is reported.
            this.OnInfoChanged(null, new IdentificationAreaInfoChangedEventArgs());
         }


         internal void Terminate()
         {
            if ( pictureBoxDevice.Image != null )
            {
               pictureBoxDevice.Image.Dispose();
            }

            if ( pictureBoxVendor.Image != null )
            {
               pictureBoxVendor.Image.Dispose();
            }

            // Guards against Terminate being called before Init or being called twice.
            if (this._infoProvider != null)
            {
               // Removing a new delegate works because delegates compare equal by target and
               // method.
               this._infoProvider.InfoChanged -= new EventHandler<IdentificationAreaInfoChangedEventArgs>(this.OnInfoChanged);
            }

            this._commandSink = null;
            this._infoProvider = null;
            this._infrastructure = null;
         }

         /// <summary>
         /// Does nothing once Terminate has cleared the provider, so a late event cannot touch
         /// released state.
         /// </summary>
         private void OnInfoChanged(object sender, IdentificationAreaInfoChangedEventArgs eventArgs)
         {
            if (this._infoProvider != null)
            {
               string imageFilePath = this._infoProvider.DeviceImageFilePath;

               if ( !string.IsNullOrEmpty(imageFilePath) )
               {
                  try
                  {
                     // The old picture is disposed and cleared before loading, so a failed load
                     // leaves the box empty and only logs the error.
                     if (pictureBoxDevice.Image != null)
                     {
                        pictureBoxDevice.Image.Dispose();
                        pictureBoxDevice.Image = null;
                     }

                     Image newImage = new Bitmap(imageFilePath);
                     pictureBoxDevice.Image = newImage;
                  }
                  catch(Exception e)
                  {
                     this._infrastructure.LoggingService.LogException(e,this.GetType().FullName);
                  }
               }
               else
               {
                  // A null or empty path clears the picture.
                  pictureBoxDevice.Image = null;
               }

               imageFilePath = this._infoProvider.VendorImageFilePath;

               if ( !string.IsNullOrEmpty(imageFilePath) )
               {
                  try
                  {
                     if (pictureBoxVendor.Image != null)
                     {
                        pictureBoxVendor.Image.Dispose();
                        pictureBoxVendor.Image = null;
                     }

                     Image newImage = new Bitmap(imageFilePath);
                     pictureBoxVendor.Image = newImage;
                  }
                  catch(Exception e)
                  {
                     this._infrastructure.LoggingService.LogException(e,this.GetType().FullName);
                  }
               }
               else
               {
                  pictureBoxVendor.Image = null;
               }

               // Indexed by the IdentificationAreaInformationTextType values cast to int, so the
               // array must reach every index used below.
               string[] infoTxt = this._infoProvider.InfoTxt;

               string text;
               text = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line1Format");
               // The format comes from the language service and takes the vendor name as {0};
               // InvariantCulture keeps the result independent of the thread culture.
               labelLine1Description.Text = String.Format(CultureInfo.InvariantCulture, text, new object[] {infoTxt[(int)IdentificationAreaInformationTextType.Line1VendorName]});

               // With a product id, Line2Format1 receives it as {0}.
               if (!string.IsNullOrEmpty(infoTxt[(int)IdentificationAreaInformationTextType.Line2ProdIdText]))
               {
                  text = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line2Format1");
                  labelLine2Description.Text = String.Format(CultureInfo.InvariantCulture, text, new object[] { infoTxt[(int)IdentificationAreaInformationTextType.Line2ProdIdText] } );
               }
               else
               {
                  // Line2Format2 gets no arguments, so its text must contain no placeholders or
                  // String.Format throws FormatException.
                  text = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line2Format2");
                  labelLine2Description.Text = String.Format(CultureInfo.InvariantCulture, text, new object[] { } );
               }

               // Zeile 3: Anzeige des ProduktNamen Parameters, der z.B. "Temperatursensor" ist.
               if (!string.IsNullOrEmpty(infoTxt[(int)IdentificationAreaInformationTextType.Line3ProdNameTxt]))
               {
                   text = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line3Format1");
                   labelLine3Description.Text = String.Format(CultureInfo.InvariantCulture, text, new object[] { infoTxt[(int)IdentificationAreaInformationTextType.Line3ProdNameTxt] });
               }
               else
               {
                   // Like Line2Format2, Line3Format2 gets no arguments and must hold no
                   // placeholders.
                   text = this._infrastructure.LanguageService.GetText(this.GetType().FullName + ".Line3Format2");
                   labelLine3Description.Text = String.Format(CultureInfo.InvariantCulture, text, new object[] { });
               }


               // RemoveAll clears the earlier tips before the new ones are set. When the
               // description is empty, tips set by an earlier call stay in place.
               if ( !string.IsNullOrEmpty(infoTxt[(int)IdentificationAreaInformationTextType.VendorDescription]) )
               {
                  vendorDescriptionToolTip.RemoveAll();
                  vendorDescriptionToolTip.SetToolTip( labelLine3Description, infoTxt[(int)IdentificationAreaInformationTextType.VendorDescription] );
                  vendorDescriptionToolTip.SetToolTip( labelLine3Label, infoTxt[(int)IdentificationAreaInformationTextType.VendorDescription] );
                  vendorDescriptionToolTip.SetToolTip( pictureBoxDevice, infoTxt[(int)IdentificationAreaInformationTextType.VendorDescription] );
                  vendorDescriptionToolTip.SetToolTip( labelLine2Label, infoTxt[(int)IdentificationAreaInformationTextType.VendorDescription] );
                  vendorDescriptionToolTip.SetToolTip( labelLine2Description, infoTxt[(int)IdentificationAreaInformationTextType.VendorDescription] );
               }
            }
         }

         /// <summary>
         /// Restores the product id pair through the same routine as the timer before it sends the
         /// command. Any exception from either step is logged instead of escaping the click
         /// handler.
         /// </summary>
         private void OnLinkClickedLinkLabelSponsor(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
         {
            try
            {
               // Calls the tick handler directly, which also stops the timer so it cannot fire
               // again later.
               OnTickTimerSponsorLink(null, EventArgs.Empty);
               this._commandSink.Execute("ShowSponsor");
            }
            catch( Exception ex )
            {
              this._infrastructure.LoggingService.LogException(ex, this.GetType().FullName);
            }
         }

         /// <summary>
         /// Stops the timer and puts the product id caption and value back in place of the sponsor
         /// link.
         /// </summary>
         private void OnTickTimerSponsorLink(object sender, System.EventArgs e)
         {
            try
            {
               timerSponsorLink.Enabled = false;
               linkLabelSponsor.Visible = false;
               labelLine2Description.Visible = true;
               labelLine2Label.Visible = true;
            }
            catch(Exception ex)
            {
              // The tick may arrive after Terminate has cleared _infrastructure, so logging only
              // happens while it is still set.
              if (this._infrastructure != null)
              {
                   this._infrastructure.LoggingService.LogException(ex, this.GetType().FullName);
              }
            }
         }



        /// <summary> 
         /// Clean up any resources being used.
         /// </summary>
         protected override void Dispose( bool disposing )
         {
            // components owns the timer and the tooltip, so disposing it releases both.
            if( disposing )
            {
               if(components != null )
               {
                  components.Dispose();
               }
            }
            base.Dispose( disposing );
         }

         #region Component Designer generated code
         /// <summary> 
         /// Required method for Designer support - do not modify 
         /// the contents of this method with the code editor.
         /// </summary>
         private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBoxDevice = new System.Windows.Forms.PictureBox();
            this.pictureBoxVendor = new System.Windows.Forms.PictureBox();
            this.timerSponsorLink = new System.Windows.Forms.Timer(this.components);
            this.labelLine1Description = new System.Windows.Forms.Label();
            this.linkLabelSponsor = new System.Windows.Forms.LinkLabel();
            this.labelLine3Description = new System.Windows.Forms.Label();
            this.labelLine1Label = new System.Windows.Forms.Label();
            this.labelLine3Label = new System.Windows.Forms.Label();
            this.vendorDescriptionToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelLine2Label = new System.Windows.Forms.Label();
            this.labelLine2Description = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVendor)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxDevice
            // 
            this.pictureBoxDevice.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxDevice.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxDevice.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxDevice.MaximumSize = new System.Drawing.Size(48, 48);
            this.pictureBoxDevice.MinimumSize = new System.Drawing.Size(48, 48);
            this.pictureBoxDevice.Name = "pictureBoxDevice";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBoxDevice, 2);
            this.pictureBoxDevice.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxDevice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDevice.TabIndex = 0;
            this.pictureBoxDevice.TabStop = false;
            // 
            // pictureBoxVendor
            // 
            this.pictureBoxVendor.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBoxVendor.Location = new System.Drawing.Point(555, 1);
            this.pictureBoxVendor.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxVendor.MaximumSize = new System.Drawing.Size(85, 48);
            this.pictureBoxVendor.MinimumSize = new System.Drawing.Size(85, 48);
            this.pictureBoxVendor.Name = "pictureBoxVendor";
            this.pictureBoxVendor.Size = new System.Drawing.Size(85, 48);
            this.pictureBoxVendor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxVendor.TabIndex = 1;
            this.pictureBoxVendor.TabStop = false;
            // 
            // timerSponsorLink
            // 
            this.timerSponsorLink.Interval = 7000;
            this.timerSponsorLink.Tick += new System.EventHandler(this.OnTickTimerSponsorLink);
            // 
            // labelLine1Description
            // 
            this.labelLine1Description.AutoEllipsis = true;
            this.labelLine1Description.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelLine1Description, 6);
            this.labelLine1Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLine1Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLine1Description.Location = new System.Drawing.Point(121, 0);
            this.labelLine1Description.Margin = new System.Windows.Forms.Padding(0);
            this.labelLine1Description.Name = "labelLine1Description";
            this.labelLine1Description.Size = new System.Drawing.Size(433, 24);
            this.labelLine1Description.TabIndex = 12;
            this.labelLine1Description.Text = "XXVendor123";
            this.labelLine1Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLine1Description.UseMnemonic = false;
            // 
            // linkLabelSponsor
            // 
            this.linkLabelSponsor.AutoSize = true;
            this.linkLabelSponsor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkLabelSponsor.Location = new System.Drawing.Point(271, 24);
            this.linkLabelSponsor.Margin = new System.Windows.Forms.Padding(0);
            this.linkLabelSponsor.Name = "linkLabelSponsor";
            this.linkLabelSponsor.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.linkLabelSponsor.Size = new System.Drawing.Size(106, 24);
            this.linkLabelSponsor.TabIndex = 8;
            this.linkLabelSponsor.TabStop = true;
            this.linkLabelSponsor.Text = "XX sponsored by...";
            this.linkLabelSponsor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelSponsor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClickedLinkLabelSponsor);
            // 
            // labelLine3Description
            // 
            this.labelLine3Description.AutoSize = true;
            this.labelLine3Description.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelLine3Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLine3Description.Location = new System.Drawing.Point(121, 24);
            this.labelLine3Description.Margin = new System.Windows.Forms.Padding(0);
            this.labelLine3Description.MinimumSize = new System.Drawing.Size(150, 0);
            this.labelLine3Description.Name = "labelLine3Description";
            this.labelLine3Description.Size = new System.Drawing.Size(150, 24);
            this.labelLine3Description.TabIndex = 9;
            this.labelLine3Description.Text = "SuperSensor";
            this.labelLine3Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLine3Description.UseMnemonic = false;
            // 
            // labelLine1Label
            // 
            this.labelLine1Label.AutoEllipsis = true;
            this.labelLine1Label.AutoSize = true;
            this.labelLine1Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLine1Label.Location = new System.Drawing.Point(48, 0);
            this.labelLine1Label.Margin = new System.Windows.Forms.Padding(0);
            this.labelLine1Label.Name = "labelLine1Label";
            this.labelLine1Label.Size = new System.Drawing.Size(73, 24);
            this.labelLine1Label.TabIndex = 12;
            this.labelLine1Label.Text = "Vendor name";
            this.labelLine1Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLine1Label.UseMnemonic = false;
            // 
            // labelLine3Label
            // 
            this.labelLine3Label.AutoEllipsis = true;
            this.labelLine3Label.AutoSize = true;
            this.labelLine3Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLine3Label.Location = new System.Drawing.Point(48, 24);
            this.labelLine3Label.Margin = new System.Windows.Forms.Padding(0);
            this.labelLine3Label.Name = "labelLine3Label";
            this.labelLine3Label.Size = new System.Drawing.Size(73, 24);
            this.labelLine3Label.TabIndex = 13;
            this.labelLine3Label.Text = "Product name";
            this.labelLine3Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLine3Label.UseMnemonic = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 8;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.linkLabelSponsor, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelLine2Label, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelLine2Description, 7, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelLine3Description, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelLine1Description, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelLine3Label, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelLine1Label, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxDevice, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(554, 48);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // labelLine2Label
            // 
            this.labelLine2Label.AutoSize = true;
            this.labelLine2Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLine2Label.Location = new System.Drawing.Point(377, 24);
            this.labelLine2Label.Margin = new System.Windows.Forms.Padding(0);
            this.labelLine2Label.Name = "labelLine2Label";
            this.labelLine2Label.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.labelLine2Label.Size = new System.Drawing.Size(65, 24);
            this.labelLine2Label.TabIndex = 10;
            this.labelLine2Label.Text = "Product id";
            this.labelLine2Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLine2Label.UseMnemonic = false;
            // 
            // labelLine2Description
            // 
            this.labelLine2Description.AutoSize = true;
            this.labelLine2Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelLine2Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLine2Description.Location = new System.Drawing.Point(442, 24);
            this.labelLine2Description.Margin = new System.Windows.Forms.Padding(0);
            this.labelLine2Description.Name = "labelLine2Description";
            this.labelLine2Description.Size = new System.Drawing.Size(112, 24);
            this.labelLine2Description.TabIndex = 12;
            this.labelLine2Description.Text = "ABCD3456";
            this.labelLine2Description.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelLine2Description.UseMnemonic = false;
            // 
            // IdentificationAreaControl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.pictureBoxVendor);
            this.MaximumSize = new System.Drawing.Size(100000000, 50);
            this.Name = "IdentificationAreaControl";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(641, 50);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxVendor)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
         #endregion

         #region IIdentificationAreaCustomization Members

         /// <summary>
         /// Implemented explicitly and forwarded to Control.Visible, so callers of the
         /// customization interface show or hide the whole control.
         /// </summary>
         bool IIdentificationAreaCustomization.Visible
         {
            get
            {
               return this.Visible;
            }
            set
            {
               this.Visible = value;
            }
         }

        #endregion
    }
}
