using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists.TreeListView;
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
