/*
 * Saves and translates the items of MenuStrip and ToolStrip controls, keyed by item name,
 * recursing into drop-down submenus. Separators are skipped. Items sit in Items rather than
 * Controls, so the standard translator's recursion would not reach them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using IxmeLix.Language.Classes.Translator;

namespace IxmeLix.Language.Classes.Translator
{
    public class TranslatorToolStrip : TranslatorBase
    {
        List<Type> m_ExcludeList;

        public TranslatorToolStrip() : base()
        {
            m_ExcludeList = new List<Type>();
            m_ExcludeList.Add(typeof(ToolStripSeparator));
        }

        void SetDefaultToolStripItem(ControlLanguageHelper helper, ToolStripItem item)
        {
            // An item whose name is already stored is skipped along with its submenu, so the first
            // item under a name wins; unnamed items all share the empty key.
            if (!m_ExcludeList.Contains(item.GetType()) && !helper.DefaultCol.ContainsKey(item.Name))
            {
                helper.DefaultCol.Add(item.Name, item.Text);
                if (item is ToolStripDropDownItem)
                {
                    foreach (ToolStripItem ti in (item as ToolStripDropDownItem).DropDownItems)
                    {
                        SetDefaultToolStripItem(helper, ti);
                    }
                }
            }
        }

        void UpdateToolStripItem(ControlLanguageHelper helper, ToolStripItem item)
        {
            if (!m_ExcludeList.Contains(item.GetType()) && helper.DefaultCol.ContainsKey(item.Name))
            {
                // Only items with a saved default are rewritten; an item missing from the
                // dictionary keeps its text and its submenu is not visited.
                item.Text = helper.GetString(item.Name, helper.DefaultCol[item.Name]);
                if (item is ToolStripDropDownItem)
                {
                    foreach (ToolStripItem ti in (item as ToolStripDropDownItem).DropDownItems)
                    {
                        UpdateToolStripItem(helper, ti);
                    }
                }
            }
        }

        public override void SetDefault(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            foreach (ToolStripItem item in (parent as ToolStrip).Items)
            {
                SetDefaultToolStripItem(helper, item);
            }
        }

        public override void Update(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            foreach (ToolStripItem item in (parent as ToolStrip).Items)
            {
                UpdateToolStripItem(helper, item);
            }
        }
    }
}
