/*
 * Models a toolbar button as a ToolStripButtonState flag set plus one or two images. IsChecked and
 * IsEnabled read and toggle single bits of State. Every write to State, whether through those
 * properties or the internal setter, raises StateChanged. Image picks the checked or unchecked
 * picture from the current state, and SerializedImage saves that picture as a BMP and returns it
 * as a Base64 string.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System;
using DradeNia.DDInterpreter.BusinessLogic.UserInterfaceSupport;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
    internal class ToolStripButton : IExtendedToolStripButton, IToolStripButton
    {
        private readonly Image _isCheckedImage;
        private readonly Image _isNotCheckedImage;
        private ToolStripButtonState _state;

        /// <summary>
        /// Single-image form: it passes null as the unchecked image, so Image returns toolbarImage
        /// whatever the state.
        /// </summary>
        public ToolStripButton(ToolStripButtonType controlType, string description, Image toolbarImage, ToolStripButtonState state)
            : this(controlType, description, toolbarImage, null, state)
        {
            //empty
        }

        public ToolStripButton(ToolStripButtonType controlType, string description, Image isCheckedImage, Image isNotCheckedImage, ToolStripButtonState state)
        {
            _isNotCheckedImage = isNotCheckedImage;
            _isCheckedImage = isCheckedImage;

            State = state;
            Description = description;
            ControlType = controlType;
        }

        #region IExtendedToolStripButton Members

        public bool IsChecked
        {
            get { return (State & ToolStripButtonState.IsChecked) == ToolStripButtonState.IsChecked; }
            // Both branches write through State, so StateChanged fires even when the bit already
            // had the requested value.
            set
            {
                if (value)
                {
                    State = State | ToolStripButtonState.IsChecked;
                }
                else
                {
                    State = State & ~ToolStripButtonState.IsChecked;
                }
            }
        }

        public bool IsEnabled
        {
            get { return (State & ToolStripButtonState.IsEnabled) == ToolStripButtonState.IsEnabled; }
            set
            {
                if (value)
                {
                    State |= ToolStripButtonState.IsEnabled;
                }
                else
                {
                    State &= ~ToolStripButtonState.IsEnabled;
                }
            }
        }

        public ToolStripButtonType ControlType { get; private set; }
        public string Description { get; private set; }

        public Image Image
        {
            get
            {
                // Two images are used only for push buttons built with a non-null unchecked image;
                // any other type, or a null unchecked image, yields the first image. Example: a
                // PushButton with State = IsChecked returns the checked image, and with that bit
                // cleared it returns the unchecked one.
                if (ControlType == ToolStripButtonType.PushButton && _isNotCheckedImage != null)
                {
                    if ((_state & ToolStripButtonState.IsChecked) == ToolStripButtonState.IsChecked)
                    {
                        return _isCheckedImage;
                    }
                    return _isNotCheckedImage;
                }
                return _isCheckedImage;
            }
        }

        public string SerializedImage
        {
            get
            {
                // Encodes whichever image Image returns right now, producing the BMP bytes afresh
                // on each read.
                return ImageToBase64String(Image, ImageFormat.Bmp);
            }
        }

        public ToolStripButtonState State
        {
            get { return _state; }
            internal set
            {
                _state = value;
                OnStateChanged(new EventArgs());
            }
        }

        public event EventHandler StateChanged;

        #endregion IExtendedToolStripButton Members

        private string ImageToBase64String(Image image, ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        private void OnStateChanged(EventArgs e)
        {
            // Copies the delegate to a local first, so a handler removed between the null test and
            // the call cannot leave a null to invoke.
            EventHandler verifyStateChanged = StateChanged;

            if (verifyStateChanged != null)
            {
                verifyStateChanged(this, e);
            }
        }
    }
}
