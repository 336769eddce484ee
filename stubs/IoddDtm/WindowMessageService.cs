// Stand-in for the message boxes of the native IODD DTM: it shows the interpreter's messages and
// questions to the user of the stand-in window and hands back the user's choice.
using System.Windows.Forms;
using DradeNia.DDInterpreter;
using IoddDtmDevice;

namespace IoddDtm
{
    /// <summary>
    /// Shows each message in a message box on the thread of the DTM's window and returns the
    /// button the user pressed; a fixed <see cref="HostMessageService.Answer"/> set by a test
    /// still answers without a box.
    /// </summary>
    internal class WindowMessageService : HostMessageService
    {
        /// <summary>The window the boxes belong to; without one, the box opens on the calling thread.</summary>
        public Form Owner { get; set; }

        protected override MessageBoxResult Ask(MessageBoxType type, string title, string message, MessageBoxButton button, MessageBoxDefaultResult defaultResult)
        {
            Form owner = Owner;
            if (owner != null && !owner.IsDisposed && owner.InvokeRequired)
            {
                return (MessageBoxResult)owner.Invoke(new System.Func<MessageBoxResult>(() => Show(owner, type, title, message, button, defaultResult)));
            }
            return Show(owner != null && !owner.IsDisposed ? owner : null, type, title, message, button, defaultResult);
        }

        /// <summary>The WinForms buttons and results have the numbers of the interpreter's.</summary>
        private static MessageBoxResult Show(IWin32Window owner, MessageBoxType type, string title, string message, MessageBoxButton button, MessageBoxDefaultResult defaultResult)
        {
            var buttons = (MessageBoxButtons)(int)button;
            return (MessageBoxResult)(int)MessageBox.Show(owner, message, title, buttons, Icon(type), DefaultButton(buttons, defaultResult));
        }

        private static MessageBoxIcon Icon(MessageBoxType type)
        {
            switch (type)
            {
                case MessageBoxType.Question:
                case MessageBoxType.YesNoCancel:
                    return MessageBoxIcon.Question;
                case MessageBoxType.Exclamation:
                    return MessageBoxIcon.Exclamation;
                case MessageBoxType.Information:
                    return MessageBoxIcon.Information;
                case MessageBoxType.Stop:
                    return MessageBoxIcon.Stop;
                default:
                    return MessageBoxIcon.None;
            }
        }

        /// <summary>The position of the default result among the buttons shown (the first when it is not among them).</summary>
        private static MessageBoxDefaultButton DefaultButton(MessageBoxButtons buttons, MessageBoxDefaultResult defaultResult)
        {
            MessageBoxDefaultResult[] order;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: order = new[] { MessageBoxDefaultResult.Ok, MessageBoxDefaultResult.Cancel }; break;
                case MessageBoxButtons.AbortRetryIgnore: order = new[] { MessageBoxDefaultResult.Abort, MessageBoxDefaultResult.Retry, MessageBoxDefaultResult.Ignore }; break;
                case MessageBoxButtons.YesNoCancel: order = new[] { MessageBoxDefaultResult.Yes, MessageBoxDefaultResult.No, MessageBoxDefaultResult.Cancel }; break;
                case MessageBoxButtons.YesNo: order = new[] { MessageBoxDefaultResult.Yes, MessageBoxDefaultResult.No }; break;
                case MessageBoxButtons.RetryCancel: order = new[] { MessageBoxDefaultResult.Retry, MessageBoxDefaultResult.Cancel }; break;
                default: order = new[] { MessageBoxDefaultResult.Ok }; break;
            }
            int position = System.Array.IndexOf(order, defaultResult);
            return position == 2 ? MessageBoxDefaultButton.Button3 : position == 1 ? MessageBoxDefaultButton.Button2 : MessageBoxDefaultButton.Button1;
        }
    }
}
