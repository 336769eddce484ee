/*
 * Names the tree list's group nesting options: default nesting, or suppressing child groups.
 */
using System.Windows.Forms;
using BasicComponents.BasicDeviceModel.Presentation;

namespace DradeNia.DDInterpreter.StandardUserInterfaces.Pages
{
    #region Enumerations

    internal enum TreeListGroupNestingConfiguration
    {
        Default,
        SuppressChildGroups
    }
    #endregion
}
