// Stand-in for LidorSystems.IntegralUI (the outside tree list view product used by 015): the
// event arguments, enumerations and style objects its callers set. Written from 015's calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LidorSystems.IntegralUI
{
    /// <summary>Carries the node or column an event is about.</summary>
    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(object obj) { Object = obj; }
        public object Object { get; private set; }
    }

    /// <summary>Carries the clicked object, the mouse button and the position.</summary>
    public class ObjectClickEventArgs : ObjectEventArgs
    {
        public ObjectClickEventArgs(object obj, MouseButtons button, Point location) : base(obj)
        {
            Button = button;
            Location = location;
        }
        public MouseButtons Button { get; private set; }
        public Point Location { get; private set; }
    }

    public enum VisualStyle { System, XP, Office2007, Custom }

    public enum CornerShape { Square, Round }

    public enum ScrollMode { Normal, OnItemBounds }
}

namespace LidorSystems.IntegralUI.Style
{
    /// <summary>The corner shapes of a control's border (kept, the stand-in draws square ones).</summary>
    public class BorderCornerShape
    {
        public CornerShape TopLeft { get; set; }
        public CornerShape TopRight { get; set; }
        public CornerShape BottomLeft { get; set; }
        public CornerShape BottomRight { get; set; }
    }

    /// <summary>The look of the whole control.</summary>
    public class ControlFormatStyle
    {
        private readonly BorderCornerShape _borderCornerShape = new BorderCornerShape();
        public BorderCornerShape BorderCornerShape { get { return _borderCornerShape; } }
    }

    /// <summary>An image drawn behind the content; without an image nothing is drawn.</summary>
    public class WatermarkImage
    {
        public Image Image { get; set; }
    }
}

namespace LidorSystems.IntegralUI.Lists
{
    public enum ColumnContentType { Text, Control, Icon, RichText }

    [Flags]
    public enum ContentControlVisibility { Always = 0, Mouseover = 1, Selected = 2 }
}

namespace LidorSystems.IntegralUI.Lists.Style
{
    /// <summary>Font, text colour and alignment of a node, sub-item or column.</summary>
    public class ListItemFormatStyle
    {
        public ListItemFormatStyle() { TextColor = Color.Empty; ContentAlign = HorizontalAlignment.Left; }
        public Font Font { get; set; }
        public Color TextColor { get; set; }
        public HorizontalAlignment ContentAlign { get; set; }
    }
}
