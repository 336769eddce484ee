/*
 * Handles TabControl by passing each TabPage to the helper, so pages are saved and translated by
 * the standard translator, their children follow, and the tab control's own text is not stored.
 */
using System.Windows.Forms;

namespace IxmeLix.Language.Classes.Translator
{
    public class TranslatorTabControl : TranslatorBase
    {
        public TranslatorTabControl() { }

        public override void SetDefault(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            TabControl tab = parent as TabControl;
            foreach (TabPage item in tab.TabPages)
            {
                // Pages go through the helper, so an excluded page is skipped with all its
                // contents.
                helper.SaveControlDefault(item);
            }
        }

        public override void Update(ControlLanguageHelper helper, Control parent, bool forcecontrols = false)
        {
            TabControl tab = parent as TabControl;
            foreach (TabPage item in tab.TabPages)
            {
                helper.UpdateControl(item);
            }
        }
    }
}
