/*
 * Loads the diagnosis state view add-in through FrameHost and opens the user interface named by
 * its first view menu entry. It then checks that the host keeps the window under its id until the
 * window unloads.
 */
using System;
using System.Linq;
using PWID.Enumerations;
using Xunit;

namespace IxmeLix.Tests
{
    public class FrameHostTests
    {
        [Fact]
        public void FrameHost_LoadsAddinByItsAttribute_AndOpensTheControlItNames()
        {
            var host = new FrameHost.Host(AppDomain.CurrentDomain.BaseDirectory) { ShowWindows = false };
            var addin = host.LoadAddin(typeof(PWDiagnosisStateView.AddinBase).Assembly.Location);
            Assert.IsType<PWDiagnosisStateView.AddinBase>(addin);
            var entry = host.GetMenu(addin, QuaneVelEnumMenuTyp.MTView).First();
            var window = host.OpenUserInterface(addin, entry.Typ, entry.TypInfo);
            Assert.NotNull(window);
            Assert.Equal("PWDiagnosisStateView.GUI.ctrlDiagnosisStateView", window.Control.GetType().FullName);
            Assert.Same(window, host.GetWindow(window.Id));
            // The result of BeginUnload is passed to EndUnload, which must return true; after that
            // the host no longer finds the window.
            Assert.True(window.EndUnload(window.BeginUnload("{1}", null, null)));
            Assert.Null(host.GetWindow(window.Id));
        }
    }
}
