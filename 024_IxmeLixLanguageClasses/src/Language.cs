using System.Collections.Generic;
using System.Windows.Forms;
using System;
using IxmeLix.Language.Classes.General;
using System.IO;

namespace IxmeLix.Language.Classes
{
    /// <summary>
    /// Holds the languages found on disk and the selected one. Every lookup reads the selected file
    /// again; nothing is cached.
    /// </summary>
    public class Language
    {
        #region variables

        private const string MAINSECTION = "Main";
        private List<LanguageDescription> m_LanguageList;
        private int m_LangIndex;
        private string m_LangFile = "";
        private string m_LangName = "";
        private string m_HelpFile = "";
        private bool m_GenerateLangFile;
        private bool m_SuppressLanguageChangedEvent;

        #endregion variables

        /// <summary>
        /// Placeholders are numbered from 1. With fill values {"a", "b"}, "%s1 of %s2" becomes "a
        /// of b". A literal backslash-n in the stored text becomes a line break, since INI values
        /// are single-line.
        /// </summary>
        public static string FillString(string text, params string[] filllist)
        {
            if (filllist != null)
            {
                int i = 1;
                foreach (var ct in filllist)
                {
                    text = text.Replace("%s" + i.ToString(), ct);
                    i++;
                }
            }
            return text.Replace("\\n", "\n");
        }

        #region constructor
        /// <summary>
        /// The default name, extension and LCID describe the built-in language that is used when no
        /// file carries the default extension.
        /// </summary>
        public Language(string path, string filename, string defext = "GER", string defname = "Deutsch", int lcid = 0x407 )
        {
            m_LanguageList = new List<LanguageDescription>();
            InitialiseLanguageSupport(path, filename, defext, defname, lcid);
        }

        /// <summary>
        /// The new list holds the same description objects. LanguageChanged subscribers and the
        /// GenerateLangFile and suppression flags are not carried over.
        /// </summary>
        public Language(Language source)
        {
            this.m_LangIndex = source.m_LangIndex;
            this.m_LangFile = source.m_LangFile;
            this.m_LangName = source.m_LangName;
            this.m_HelpFile = source.m_HelpFile;
            this.m_LanguageList = new List<LanguageDescription>(source.LanguageList);
        }
        #endregion

        public event EventHandler LanguageChanged;
        protected virtual void OnLanguageChanged(EventArgs e)
        {
            if (!m_SuppressLanguageChangedEvent)
            {
                if (LanguageChanged != null)
                {
                    LanguageChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Liest alle Sprachinformationen anhand der Lang-Dat ai und den dort gefundenen Namen der LNG-Datei
        /// aus. Dabei wird immer die Standardsprache gesucht. Ist diese noch nicht registriert wird sie
        /// eingetragen.
        /// </summary>
        private void InitialiseLanguageSupport(string path, string langdesfile, string defext, string defname, int lcid)
        {
            string langdir = System.IO.Path.Combine(path, "LANGUAGE");

            int HNDLang = -1;
            // With filename "App" and defext "GER", the help file defaults to "AppGER.CHM".
            string helpfile = langdesfile + defext + ".CHM";

            // Prüfen, ob Sprachverzeichnis vorhanden
            if (!Directory.Exists(langdir))
            {
                // Das Lang-Verzeichnis wird vor R4065 nicht benutzt. Daher den aktuelle Pfad als Verzeichnis benutzen.
                langdir = path;
            }

            // A file is registered only if its Main section names a Language and its File entry
            // equals its own file name, ignoring case. Other files sharing the base name are
            // skipped.
            foreach (var item in System.IO.Directory.GetFiles(langdir, langdesfile + ".*"))
            {
                string langName = IniFile.ReadValue(item, MAINSECTION, "Language", "");
                if ((langName != "") && (Path.GetFileName(item).ToUpper() == IniFile.ReadValue(item, MAINSECTION, "File", "").ToUpper()))
                {
                    // LCID is read as hexadecimal, so "1A" gives 26. A missing entry gives 0;
                    // non-hex text throws FormatException out of the constructor.
                    LanguageDescription ld = new LanguageDescription(langName, item, IniFile.ReadValue(item, MAINSECTION, "Help", helpfile), Convert.ToInt32(IniFile.ReadValue(item, MAINSECTION, "LCID", "0"), 16));
                    // FileExtension is upper-cased, so defext must be passed in upper case to
                    // match here.
                    if (ld.FileExtension == defext)
                    {
                        // If several files carry the default extension, the last one found is
                        // selected.
                        HNDLang = m_LanguageList.Count;
                    }
                    m_LanguageList.Add(ld);
                }
            }

            if (HNDLang < 0)
            {
                // Set default language
                LanguageDescription ld = new LanguageDescription(defname, "", helpfile, lcid, defext.ToUpper());
                HNDLang = m_LanguageList.Count;
                m_LanguageList.Add(ld);
            }

            // Raises LanguageChanged before anyone can have subscribed.
            SetLanguage(HNDLang);
        }

        #region Properties
        /// <summary>
        /// Builds a new list on every call.
        /// </summary>
        public List<string> LanguageNameList
        {
            get
            {
                List<string> list = new List<string>();
                foreach (var item in m_LanguageList)
                {
                    list.Add(item.Name);
                }
                return list;
            }
        }

        public List<LanguageDescription> LanguageList
        {
            get { return m_LanguageList; }
        }

        /// <summary>
        /// Liefert den Wert für eine Eigenschaft anhand der gewählten Sprachdatei oder
        /// den übergebenen Standardwert. Wird GenerateLangFile = true gesetzt werden fehlende Eigenschaften
        /// (wenn der Standardwert zurück gegeben wird) mit dem Standardwert an die LNG-Datei übergeben.
        /// </summary>
        /// <param name="section">Der Abschnitt im INI-File in dem der Wert gesucht wird</param>
        /// <param name="name">Der Name der Eigenschaft</param>
        /// <param name="defvalue">Der Standardwert wenn der Eintrag nicht gefunden wird</param>
        /// <returns></returns>
        public string GetString(string section, string name, string defvalue, params string[] filllist)
        {
            string value = defvalue;
            if (m_LangFile != "")
            {
                value = IniFile.ReadValue(m_LangFile, section, name, defvalue);
                // The second read with a sentinel separates "key absent" from "present but equal
                // to the default". Only absent keys are written, under '#'-prefixed key and value,
                // so the real key stays absent and the default keeps being used.
                if (m_GenerateLangFile && (value == defvalue) && (IniFile.ReadValue(m_LangFile, section, name, "##FS##") == "##FS##"))
                {
                    IniFile.WriteValue(m_LangFile, section, "#" + name, "#" + defvalue);
                }
            }

            return FillString(value, filllist);
        }


        /// <summary>
        /// Liefert die gewählte Sprachbeschreibung.
        /// </summary>
        public LanguageDescription SelectedLanguage
        {
            // The constructor always adds at least one entry, so index 0 is valid.
            get { return m_LanguageList[m_LangIndex]; }
        }
        /// <summary>
        /// Liefert den Index der gewählten Sprache.
        /// </summary>
        public int SelectedIndex
        {
            get { return m_LangIndex; }
        }
        /// <summary>
        /// Liefert den Sprachstring in Kurzform.
        /// </summary>
        public string SelectedName
        {
            get { return m_LangName; }
        }
        /// <summary>
        /// Liefert den Namen der Sprachdatei (LNG-Datei).
        /// </summary>
        public string SelectedLanguageFile
        {
            get { return m_LangFile; }
        }
        /// <summary>
        /// Liefert die verknüpfte Helpdatei.
        /// </summary>
        public string HelpFile
        {
            get { return m_HelpFile; }
        }

        /// <summary>
        /// Setzt fest, ob bei fehlenden Variablen diese an den Langfile weitergegeben werden sollen.
        /// </summary>
        public bool GenerateLangFile
        {
            get { return m_GenerateLangFile; }
            set { m_GenerateLangFile = value; }
        }

        #endregion Properties

        #region Methoden

        /// <summary>
        /// Setzt die gewünschte Sprache anhand des übergebenen Namens.
        /// </summary>
        /// <param name="lang">Der Sprachstring in Kurzform.</param>
        /// <returns></returns>
        public bool SetLanguage(string lang)
        {
            bool res = false;
            if (lang.StartsWith("."))
            {
                lang = lang.Substring(1);
            }

            for (int i = 0; i < m_LanguageList.Count; i++)
            {
                if (m_LanguageList[i].FileExtension == lang)
                {
                    res = SetLanguage(i);
                    break;
                }
            }
            if (!res && (m_LanguageList.Count > 0))
            {
                SetLanguage(0);
            }
            return res;
        }

        /// <summary>
        /// Setzt die gewünschte Sprache anhand des übergebenen Indexes.
        /// </summary>
        /// <param name="index">Der Index der gewünschten Sprache.</param>
        /// <returns></returns>
        public bool SetLanguage(int index)
        {
            var res = false;
            if ((index >= 0) & (index < m_LanguageList.Count))
            {
                res = true;
                this.m_LangIndex = index;
                this.m_LangFile = this.m_LanguageList[index].FileName;
                this.m_LangName = this.m_LanguageList[index].FileExtension;
                this.m_HelpFile = this.m_LanguageList[index].HelpFileName;
                // Raised even when the same index is selected again.
                OnLanguageChanged(new EventArgs());
            }
            if (!res && (m_LanguageList.Count > 0))
            {
                SetLanguage(0);
            }
            return res;
        }

        /// <summary>
        /// Each match is selected in turn, so with duplicate LCIDs the last one wins and the event
        /// fires for each. No match leaves the selection unchanged.
        /// </summary>
        public bool SetLanguageLCID(int lcid)
        {
            bool res = false;
            for (int i = 0; i < LanguageList.Count; i++)
            {
                if (LanguageList[i].LCID == lcid)
                {
                    res = SetLanguage(i);
                }
            }
            return res;
        }

        #endregion Methoden 

        /// <summary>
        /// While set, selection changes reach no helper; Update must be called explicitly.
        /// </summary>
        public bool SuppressLanguageChangeEvent
        {
            get { return m_SuppressLanguageChangedEvent; }
            set { m_SuppressLanguageChangedEvent = value; ;  }
        }
    }

    public class LanguageDescription
    {
        public readonly string FileName;
        public readonly string FileExtension;
        public readonly string HelpFileName;
        public readonly int LCID;
        string m_Name = "";

        internal LanguageDescription(string name, string filename, string helpfilename, int lcid, string extension = "")
        {
            m_Name = name;
            FileName = filename;
            // An explicit extension is used only for the built-in language that has no file.
            // Otherwise "App.ENG" gives "ENG", and a name without an extension gives "".
            if (extension != "")
            {
                FileExtension = extension;
            }
            else
            {
                FileExtension = Path.GetExtension(filename).ToUpper();
                if (FileExtension != "")
                {
                    FileExtension = FileExtension.Substring(1);
                }
            }

            HelpFileName = helpfilename;
            LCID = lcid;
        }

        public string Name
        {
            get { return m_Name; }
        }
    }
}
