/*
 * Defines the contract each translator fulfils: SetDefault records a control's original texts in
 * the helper, Update writes translated texts back, and SetGlobalDefault runs on each Initialize
 * call.
 */
using System.Windows.Forms;

namespace IxmeLix.Language.Classes.Translator
{
    public abstract class TranslatorBase
    {
        public abstract void SetDefault(ControlLanguageHelper helper, Control ctrl, bool forcecontrols = false);
        public abstract void Update(ControlLanguageHelper helper, Control ctrl, bool forcecontrols = false);
        public TranslatorBase() { }
        public virtual void SetGlobalDefault(ControlLanguageHelper helper)
        { }
    }
}
