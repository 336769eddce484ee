using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DradeNia.GenericDeviceDTM.Configurator.Properties;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
    /// <summary>
    /// The product information shown in the about dialog: name and version, and the text of the
    /// local info pages beside the executable when they are there.
    /// </summary>
    internal class InfoPage : UserControl
    {
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public InfoPage()
        {
            Controls.Add(_text);
        }

        internal void Init()
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            string text = Resources.IODDDTMConfigurator + Environment.NewLine + string.Format(Resources.VersionFormat, name.Version) + Environment.NewLine;
            foreach (string page in new[] { Resources.InfoPageTopSectionWebPageFileName, Resources.InfoPageBottomSectionWebPageFileName })
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, page);
                if (File.Exists(path))
                {
                    // Only the page's text is shown, without its markup.
                    text += Environment.NewLine + Regex.Replace(File.ReadAllText(path), "<[^>]*>", string.Empty).Trim() + Environment.NewLine;
                }
            }
            _text.Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }
    }
}
