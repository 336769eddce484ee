/*
 * Translates the text of a Windows Forms control tree. It first stores each control's original
 * text in a dictionary keyed by name, then replaces that text with strings looked up through a
 * Language object. A static table maps control types to translator objects, and any type not
 * listed uses a shared standard translator. That translator walks child controls and calls back
 * into SaveControlDefault and UpdateControl, so the recursion runs through this class. Initialize
 * must run before Update does anything: it records exclusions and defaults and subscribes to
 * LanguageChanged, so each language switch re-applies the translations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxmeLix.Language.Classes.General;
using IxmeLix.Language.Classes.Translator;

namespace IxmeLix.Language.Classes
{
    public class ControlLanguageHelper : BaseClass
    {
        private List<MarshalByRefObject> m_ExcludeControlList;
        /// <summary>
        /// Shared by all helpers and keyed by exact runtime type, so a subclass of ComboBox or
        /// ListView falls back to the standard translator.
        /// </summary>
        private static Dictionary<Type, TranslatorBase> m_TranslatorList;
        /// <summary>
        /// Static, so assigning StandardTranslator through any instance changes it for every
        /// helper.
        /// </summary>
        private static TranslatorStandard m_StandardTranslator;
        /// <summary>
        /// Maps a control or item name to its original text, filled by translators during
        /// SaveControlDefault and read back on Update; plain names are the keys, so same-named
        /// controls anywhere in the tree share one entry.
        /// </summary>
        private Dictionary<string, string> m_DefaultCol;
        private string m_Name = "";
        private Control m_Parent;
        private ToolTip m_Tooltip;
        private Language m_Language;

        static ControlLanguageHelper()
        {
            m_StandardTranslator = new TranslatorStandard();

            m_TranslatorList = new Dictionary<Type , TranslatorBase>();
            m_TranslatorList.Add(typeof(ComboBox), new TranslatorComboBox());
            m_TranslatorList.Add(typeof(ListView), new TranslatorListView());
            m_TranslatorList.Add(typeof(TabControl), new TranslatorTabControl());
            m_TranslatorList.Add(typeof(MenuStrip), new TranslatorToolStrip());
            m_TranslatorList.Add(typeof(ToolStrip), new TranslatorToolStrip());
        }

        public ControlLanguageHelper(Language language, Control parent, ToolTip tooltip = null, bool initialize = true)
        {
            m_DefaultCol = new Dictionary<string, string>();

            m_Language = language;
            m_Parent = parent;
            m_Tooltip = tooltip;
            if (initialize)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Unsubscribes only on explicit disposal; after this GetString falls back to the default
        /// text.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if (disposing && ((m_Language != null)) )
            {
                m_Language.LanguageChanged -= Language_LanguageChanged;
            }

            m_Language = null;
            return base.Dispose(disposing);
        }

        public event EventHandler UpdateLanguage;
        protected void OnUpdateLanguage(EventArgs e)
        {
            if (UpdateLanguage != null)
            {
                UpdateLanguage(this, e);
            }
        }

        void Language_LanguageChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// First registration wins: a type that already has a translator keeps it without notice,
        /// and since the table is static every helper sees the change.
        /// </summary>
        public static void AddTranslator(Type type, TranslatorBase translator)
        {
            if (!m_TranslatorList.ContainsKey(type))
            {
                m_TranslatorList.Add(type, translator);
            }
        }

        /// <summary>
        /// A repeated call only reruns SetGlobalDefault and adds another LanguageChanged
        /// subscription; exclusions and defaults stay as captured by the first call.
        /// </summary>
        public void Initialize(params MarshalByRefObject[] excluedctrls)
        {
            // Set Global Translator Defaults
            foreach (KeyValuePair<Type, TranslatorBase> item in m_TranslatorList)
            {
                item.Value.SetGlobalDefault(this);
            }

            if (m_ExcludeControlList == null)
            {
                // The parent's type name becomes the INI section for every GetString lookup, e.g.
                // a parent of class MainForm reads section "MainForm".
                m_Name = m_Parent.GetType().Name;

                // Set Exclude Controls
                m_ExcludeControlList = new List<MarshalByRefObject>();
                if (excluedctrls != null)
                {
                    foreach (Component item in excluedctrls)
                    {
                        m_ExcludeControlList.Add(item);
                    }
                }

                // Set Default Values of all Controls
                SaveControlDefault(m_Parent, true);
            }

            m_Language.LanguageChanged += Language_LanguageChanged;
        }

        public bool IsControlExcluded(MarshalByRefObject ctrl)
        {
            bool res = false;
            if ((m_ExcludeControlList != null) && m_ExcludeControlList.Contains(ctrl))
            {
                res = true;
            }
            return res;
        }

        public void SaveControlDefault(Control parent, bool force = false)
        {
            // An excluded control is skipped together with its whole subtree, because descending
            // into children happens inside the translator.
            if (!IsControlExcluded(parent))
            {
                Type type = parent.GetType();
                TranslatorBase translator = m_StandardTranslator;
                if (m_TranslatorList.ContainsKey(parent.GetType()))
                {
                    translator = m_TranslatorList[type];
                }

                if (translator != null)
                {
                    translator.SetDefault(this, parent, force);
                }
            }
        }

        public void UpdateControl(Control parent, bool force = false)
        {
            // Reads the exclusion list directly, so it needs Initialize to have run; Update guards
            // this, direct callers must not call it earlier.
            if (!m_ExcludeControlList.Contains(parent))
            {
                Type type = parent.GetType();
                TranslatorBase translator = m_StandardTranslator;
                if (m_TranslatorList.ContainsKey(parent.GetType()))
                {
                    translator = m_TranslatorList[type];
                }

                if (translator != null)
                {
                    translator.Update(this, parent, force);
                }
            }
        }

        /// <summary>
        /// Without a Language (after Dispose) only placeholders are filled, e.g. defvalue "Save
        /// %s1" with filllist "File" gives "Save File".
        /// </summary>
        public string GetString(string name, string defvalue, params string[] filllist)
        {
            string value = defvalue;
            if (m_Language != null)
            {
                value = m_Language.GetString(m_Name, name, defvalue, filllist);
            }
            else
            {
                value = Language.FillString(defvalue, filllist);
            }
            return value;
        }

        public void Update()
        {
            if (m_ExcludeControlList != null)
            {
                UpdateControl(m_Parent, true);
                // Raised after all controls are rewritten, so handlers can adjust texts no
                // translator covers.
                OnUpdateLanguage(new EventArgs());
            }
        }

        public TranslatorStandard StandardTranslator
        {
            get { return m_StandardTranslator; }
            set { m_StandardTranslator = value; }
        }
        public ToolTip Tooltip
        {
            get { return m_Tooltip; }
        }
        public Dictionary<string, string> DefaultCol
        {
            get { return m_DefaultCol; }
        }
    }
}
