using System.Drawing;
using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    /// <summary>
    /// The classic implementation had a bug, when
    /// moving up with the keys: this temp var gives the inpossible result.
    /// The rows picture gets moved down in this case, if the vertical scrolls handle
    /// was previously on an invisible row, the pictures don't get moved down, so
    /// there's no automatic visibility given. Short: if you use the keyboard to
    /// go up, you'll never get to the invisible topmost rows, if the vertical
    /// scroller was halfway in the first row (which usually is the case if you
    /// use the keys).
    /// </summary>
    public class TreeListViewBugFixed : TreeListView
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        /// <summary>
        /// Handles only the Up key, and only while the list is focused and has a focused node.
        /// Every other key goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            
            if (this.Enabled || base.DesignOnly)
            {
                if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
                {
                if (this.Focused && FocusedNode != null)
                {
                    Rectangle clientArea = GetClientArea();
                    if (keyData == Keys.Up)
                    {
                        ProcessKeyUp(clientArea);
                        return true;
                    }
                }

                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Returns the last child that is both visible and enabled. Returns null if there are no
        /// children or none qualify.
        /// </summary>
        private TreeListViewNode GetLastVisibleNode(TreeListViewNode node)
        {
            int count = node.Nodes.Count;
            if (count > 0)
            {
                TreeListViewNode lastVisibleNode = null;
                for (int index = count - 1; index >= 0; index--)
                {
                    if (node.Nodes[index].Visible && node.Nodes[index].Enabled)
                    {
                        lastVisibleNode = node.Nodes[index];
                        break;
                    }
                }
                return lastVisibleNode;
            }
            return null;
        }

        /// <summary>
        /// Walks to the previous visible sibling. If none exists, it climbs to the parent. When a
        /// sibling was found and it is expanded, it descends to its deepest last visible child.
        /// </summary>
        private TreeListViewNode GetPreviousVisibleNode(TreeListViewNode node)
        {
            TreeListViewNode prev = node.PrevNode;
            TreeListViewNode parent = node.Parent;
            bool stayedAtSiblingLevel = true;
            while (true)
            {
                if (prev != null)
                {
                    parent = prev.Parent;
                }
                // In design mode hidden nodes are not skipped.
                while ((prev != null) && (!prev.Visible && !base.DesignOnly))
                {
                    prev = prev.PrevNode;
                }
                if ((prev != null) || (parent == null))
                {
                    break;
                }
                stayedAtSiblingLevel = false;
                prev = parent;
            }
            if (stayedAtSiblingLevel)
            {
                if (prev != null)
                {
                    if ((prev.IsExpanded && prev.Visible) && prev.Enabled)
                    {
                        while (prev.IsExpanded && (this.GetLastVisibleNode(prev) != null))
                        {
                            prev = this.GetLastVisibleNode(prev);
                        }
                    }
                }
                else if (parent != null)
                {
                    prev = parent;
                }

            }
            return prev;
        }

        /// <summary>
        /// Scrolls up by one row height plus NodeSpacing whenever the target row is not fully
        /// inside the client area. This also covers a top row that is only half visible. The loop
        /// repeats while the node it lands on is hidden or disabled.
        /// </summary>
        private void ProcessKeyUp(Rectangle clientArea)
        {
            TreeListViewNode prevVisibleNode;
            do
            {
                prevVisibleNode = this.GetPreviousVisibleNode(FocusedNode);
                if (prevVisibleNode != null)
                {
                    Rectangle rect = new Rectangle(clientArea.X, prevVisibleNode.Bounds.Y - scrollPos.Y, clientArea.Width, prevVisibleNode.Bounds.Height);
                    if (!clientArea.Contains(rect))
                    {
                        if ((vScroll != null) && vScroll.Visible)
                        {
                            vScroll.Value -= prevVisibleNode.Bounds.Height + NodeSpacing;
                        }
                    }
                }
                // Stops if there is no previous node or focus could not move, which prevents an
                // endless loop.
                if ((prevVisibleNode != null) && (FocusedNode != prevVisibleNode))
                {
                    FocusedNode = prevVisibleNode;
                    continue;
                }
                return;
            }
            while (!prevVisibleNode.Visible || !prevVisibleNode.Enabled);
        }
    }
}
