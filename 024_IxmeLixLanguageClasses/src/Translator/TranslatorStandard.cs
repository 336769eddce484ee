/*
 * Default translator for any control type without a dedicated one. It saves and restores a
 * control's Text, with its tooltip packed after a "|" separator. It then recurses into child
 * controls through the helper, so each child gets its own type's translator. Excluded types keep
 * their text but their children are still visited. UserControls are entered only when forced,
 * which the helper does for the top-level parent alone, so nested UserControls keep their inner
 * texts.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace IxmeLix.Language.Classes.Translator
{
    public class TranslatorStandard : TranslatorBase
    {
        /// <summary>
        /// Matches exact types only, so subclasses of these are still translated; callers can add
        /// types through ExcludeTypeList.
        /// </summary>
        List<Type> m_ExcludeTypeList;

        public TranslatorStandard() : base()
        {
            m_ExcludeTypeList = new List<Type>();
            m_ExcludeTypeList.Add(typeof(Panel));
            m_ExcludeTypeList.Add(typeof(StatusStrip));
            m_ExcludeTypeList.Add(typeof(TextBox));
        }

        public override void SetDefault(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            if (!m_ExcludeTypeList.Contains(parent.GetType()))
            {
                string name = parent.Name;
                // Unnamed controls are skipped, and the first control saved under a name wins.
                if (!string.IsNullOrEmpty(name) && !helper.DefaultCol.ContainsKey(name))
                {
                    string defaultValue = parent.Text;
                    if (helper.Tooltip != null)
                    {
                        string tooltip = helper.Tooltip.GetToolTip(parent);
                        if (!string.IsNullOrEmpty(tooltip))
                        {
                            // e.g. Text "Open" with tooltip "Open a file" is stored as "Open|Open
                            // a file".
                            defaultValue += "|" + tooltip;
                        }
                    }
                    // A control with neither text nor tooltip gets no entry, so Update leaves it
                    // untouched.
                    if (defaultValue != "")
                    {
                        helper.DefaultCol.Add(parent.Name, defaultValue);
                    }
                }
            }

            if (forcecontrols || !(parent is UserControl))
            {
                foreach (Control item in parent.Controls)
                {
                    helper.SaveControlDefault(item, false);
                }
            }
        }

        public override void Update(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            if (!m_ExcludeTypeList.Contains(parent.GetType()))
            {
                //      Default-Base-Controls
                string name = parent.Name;
                if (!string.IsNullOrEmpty(name) && helper.DefaultCol.ContainsKey(name))
                {
                    // A translated value "Load|Load a file" sets Text to "Load" and the tooltip to
                    // "Load a file".
                    string[] values = helper.GetString(name, helper.DefaultCol[name]).Split('|');
                    if (values.Length >= 1)
                    {
                        parent.Text = values[0];
                        // Without a second part the control's existing tooltip is left unchanged.
                        if ((helper.Tooltip != null) && (values.Length > 1))
                        {
                            helper.Tooltip.SetToolTip(parent, values[1]);
                        }
                    }
                }
            }

            if (forcecontrols || !(parent is UserControl))
            {
                foreach (Control item in parent.Controls)
                {
                    helper.UpdateControl(item, false);
                }
            }
        }

        public List<Type> ExcludeTypeList
        {
            get { return m_ExcludeTypeList; }
        }
    }
}
