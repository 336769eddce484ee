/*
 * Declares two interfaces: one that reacts to tree selection and display mode changes, and one
 * that supplies icons, per-level image keys and a highlight font.
 */
using System.Windows.Forms;

namespace DradeNia.DDFinderClient
{
    public interface IViewHandler
    {
        void OnSelectionChanged(TreeItem selectedTreeItem);

        bool UseIoddListMode { get; set; }

        void OnDisplayModeChanged();
    }

    public interface IImageProvider
    {
        ImageList IconImageList { get; }
        string GetImageKey(TreeLevel.Values level);
        System.Drawing.Font HighlightFont { get; }
    }
}
