/*
 * Saves and translates ListView column header texts under keys of the list name, "_ColumnHeader"
 * and the column index, e.g. lvFiles_ColumnHeader0; child controls are not visited.
 */
using System.Windows.Forms;

namespace IxmeLix.Language.Classes.Translator
{
    public class TranslatorListView : TranslatorBase
    {
        public TranslatorListView() { }

        public override void SetDefault(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            foreach (ColumnHeader item in (parent as ListView).Columns)
            {
                // Add throws if the same list is saved twice.
                helper.DefaultCol.Add(parent.Name + "_ColumnHeader" + item.Index.ToString(), item.Text);
            }
        }

        public override void Update(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            foreach (ColumnHeader item in (parent as ListView).Columns)
            {
                string name = parent.Name + "_ColumnHeader" + item.Index.ToString(); ;
                // Columns added after saving have no entry and keep their text.
                if (helper.DefaultCol.ContainsKey(name))
                {
                    item.Text = helper.GetString(name, helper.DefaultCol[name]);
                }
            }
        }
    }
}
