using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IxmeLix5.ButtonLibrary
{
    /// <summary>A button command: a plain Button sized for a ButtonBar.</summary>
    public partial class CommandButton : Button
    {
        public CommandButton()
        {
            Size = new Size(88, 25);
        }
    }

    /// <summary>
    /// A bar that lays its visible controls out in a row, the last added at the right edge and the
    /// first added leftmost: each keeps its width within the limits set by SetMinWidth/SetMaxWidth
    /// (0 = no limit). With UseMaxLeftOffset the leftmost control, when it has no maximum width,
    /// stretches to the bar's left edge.
    /// </summary>
    public partial class ButtonBar : Panel
    {
        private const int CGAP = 6;
        private readonly Dictionary<Control, int> m_MinWidth = new Dictionary<Control, int>();
        private readonly Dictionary<Control, int> m_MaxWidth = new Dictionary<Control, int>();

        public bool UseMaxLeftOffset { get; set; }

        public void SetMinWidth(Control control, int width) { m_MinWidth[control] = width; PerformLayout(); }
        public void SetMaxWidth(Control control, int width) { m_MaxWidth[control] = width; PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int right = ClientSize.Width - CGAP;
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Control c = Controls[i];
                if (!c.Visible) continue;
                int min, max, width = c.Width;
                if (m_MinWidth.TryGetValue(c, out min) && width < min) width = min;
                bool limited = m_MaxWidth.TryGetValue(c, out max) && max > 0;
                if (limited && width > max) width = max;
                if (UseMaxLeftOffset && !limited && i == 0) width = System.Math.Max(width, right - CGAP);
                c.SetBounds(right - width, (ClientSize.Height - c.Height) / 2, width, c.Height);
                right -= width + CGAP;
            }
        }
    }
}
