using System.Configuration;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    /// <summary>
    /// Stores column visibility and display information.
    /// </summary>
    [SettingsSerializeAs(SettingsSerializeAs.Xml)]
    public class ColumnInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether a column is visible.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the position of a column in the displayed column list.
        /// </summary>
        public int DisplayIndex { get; set; }
    }
}
