/*
 * Saves and translates ComboBox item texts under keys made of the box name plus the item index,
 * e.g. the items of cbxMode become cbxMode0 and cbxMode1.
 */
using System.Windows.Forms;

namespace IxmeLix.Language.Classes.Translator
{
    public class TranslatorComboBox : TranslatorBase
    {
        public TranslatorComboBox() { }

        public override void SetDefault(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            ComboBox cbx = parent as ComboBox;

            for (int i = 0; i < cbx.Items.Count; i++)
            {
                // Dictionary.Add throws on a repeated key, so saving defaults for the same box
                // twice fails.
                helper.DefaultCol.Add(cbx.Name+i.ToString(), cbx.Items[i].ToString());
            }
        }

        public override void Update(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            ComboBox cbx = (ComboBox)parent;
            for (int i = 0; i < cbx.Items.Count; i++)
            {
                string name = cbx.Name + i.ToString();
                // Items added after the defaults were saved have no key and keep their text.
                if (helper.DefaultCol.ContainsKey(name))
                {
                    cbx.Items[i] = helper.GetString(name, helper.DefaultCol[name]);
                }
            }
        }
    }
}
