using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxmeLix.Language.Classes;
using PWID.Interfaces;

namespace IxmeLix5
{
    /// <summary>
    /// The language table of an add-in: the language classes' Language, reading the language
    /// files "filename.*" from the frame's system path.
    /// </summary>
    public partial class clsLanguage : Language
    {
        public clsLanguage(IQuaneVelSystemInformation sysinfo, string filename, string helpfile, string defext, string defname, int lcid)
            : base(sysinfo.Path, filename, defext, defname, lcid)
        {
            DefaultHelpFile = helpfile;
        }

        /// <summary>The help file the add-in named for the default language.</summary>
        public string DefaultHelpFile { get; private set; }

        /// <summary>Selects the language with this LCID; with raiseevent false the helpers are not told.</summary>
        public bool SetLanguageLcid(int lcid, bool raiseevent = true)
        {
            bool suppress = SuppressLanguageChangeEvent;
            SuppressLanguageChangeEvent = suppress || !raiseevent;
            try
            {
                return SetLanguageLCID(lcid);
            }
            finally
            {
                SuppressLanguageChangeEvent = suppress;
            }
        }
    }

    /// <summary>
    /// Translates a control's texts with a clsLanguage (see ControlLanguageHelper). Controls whose
    /// text is data are left alone: text boxes and controls tagged "NOLANG" (with their children).
    /// </summary>
    public partial class clsControlLanguageHelper : ControlLanguageHelper
    {
        public const string CNOLANG = "NOLANG";

        public clsControlLanguageHelper(Language language, Control parent, ToolTip tooltip)
            : base(language, parent, tooltip, false)
        {
            var excluded = new List<MarshalByRefObject>();
            CollectExcluded(parent, excluded);
            Initialize(excluded.ToArray());
        }

        private static void CollectExcluded(Control parent, List<MarshalByRefObject> excluded)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is TextBoxBase || CNOLANG.Equals(c.Tag as string)) excluded.Add(c);
                else CollectExcluded(c, excluded);
            }
        }
    }
}
