// Stand-in for the container engine's UI hosting utility (OEMFDTContainer.Runtime.Utilities.
// DtmUiHosting.WpfHost): wraps a DTM's UI control into a top-level host window of its own and
// hands out that window's handle: a WPF element in an HwndSource, a WinForms control in a
// borderless form. (WPF objects cannot be created under mono.)
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace OEMFDTContainer.Runtime.Utilities.DtmUiHosting
{
    public sealed partial class WpfHost : IDisposable
    {
        private IDisposable _window;
        private readonly IntPtr _handle;

        private WpfHost(IDisposable window, IntPtr handle)
        {
            _window = window;
            _handle = handle;
        }

        /// <summary>The handle of the window that hosts the control.</summary>
        public IntPtr HwndSourceHandle => _window == null ? IntPtr.Zero : _handle;

        public static WpfHost WrapDtmUiControl(object control, string name)
        {
            if (control is Control uiControl)
            {
                var form = new Form { Text = name, FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, ClientSize = uiControl.Size };
                uiControl.Dock = DockStyle.Fill;
                form.Controls.Add(uiControl);
                form.CreateControl();
                return new WpfHost(form, form.Handle);
            }

            return WrapWpfElement(control, name);
        }

        /// <summary>Kept apart so that hosting WinForms controls never loads WPF.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WpfHost WrapWpfElement(object control, string name)
        {
            if (!(control is System.Windows.UIElement element))
            {
                throw new NotSupportedException("A DTM UI control must be a WinForms Control or a WPF UIElement: " + control?.GetType().FullName);
            }

            var parameters = new System.Windows.Interop.HwndSourceParameters(name) { WindowStyle = unchecked((int)0x80000000) };
            var source = new System.Windows.Interop.HwndSource(parameters) { RootVisual = element };
            return new WpfHost(source, source.Handle);
        }

        public void Dispose()
        {
            _window?.Dispose();
            _window = null;
        }
    }
}
