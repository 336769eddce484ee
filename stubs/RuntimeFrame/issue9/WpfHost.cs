// Stand-in for the container engine's UI hosting utility (OEMFDTContainer.Runtime.Utilities.
// DtmUiHosting.WpfHost): wraps a DTM's UI control into a top-level host window of its own and
// hands out that window's handle. This stand-in hosts WinForms controls (the engine's WPF host
// cannot be built here).
using System;
using System.Windows.Forms;

namespace OEMFDTContainer.Runtime.Utilities.DtmUiHosting
{
    public sealed partial class WpfHost : IDisposable
    {
        private Form _window;

        private WpfHost(Form window) => _window = window;

        /// <summary>The handle of the window that hosts the control.</summary>
        public IntPtr HwndSourceHandle => _window?.Handle ?? IntPtr.Zero;

        public static WpfHost WrapDtmUiControl(object control, string name)
        {
            if (!(control is Control uiControl))
            {
                throw new NotSupportedException("Only WinForms controls can be hosted here: " + control?.GetType().FullName);
            }

            var window = new Form { Text = name, FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, ClientSize = uiControl.Size };
            uiControl.Dock = DockStyle.Fill;
            window.Controls.Add(uiControl);
            window.CreateControl();
            return new WpfHost(window);
        }

        public void Dispose()
        {
            _window?.Dispose();
            _window = null;
        }
    }
}
