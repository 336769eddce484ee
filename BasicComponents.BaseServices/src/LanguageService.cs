using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

namespace BasicComponents.BaseServices
{
	/// <summary>
	/// Keeps texts per language and text id. Texts come from AddStringEntry or from language files
	/// (root element holding Language elements with an xml:lang or lang attribute, whose Text and
	/// TextRedefine children carry id and value attributes). GetText looks in the current language
	/// first, then in the language added first; an unknown id is returned as it is.
	/// </summary>
	public class LanguageService : ILanguageService
	{
		private readonly Dictionary<string, Dictionary<string, string>> _texts = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> _languages = new List<string>();
		private int _currentLanguage = CultureInfo.GetCultureInfo("en").LCID;

		public int CurrentLanguage
		{
			get { return _currentLanguage; }
		}

		/// <summary>
		/// The LCIDs of the languages that hold at least one text, in the order they were added.
		/// </summary>
		public ReadOnlyCollection<int> GetSupportedLanguages
		{
			get
			{
				var result = new List<int>();
				foreach (string language in _languages)
				{
					int lcid = ToLcid(language);
					if (lcid != 0 && !result.Contains(lcid))
						result.Add(lcid);
				}
				return result.AsReadOnly();
			}
		}

		public void SetLanguage(uint languageCode)
		{
			_currentLanguage = (int)languageCode;
		}

		public void AddStringEntry(string language, string id, string text)
		{
			AddStringEntry(language, id, text, false);
		}

		/// <summary>
		/// An existing entry is replaced only when redefine is set.
		/// </summary>
		public void AddStringEntry(string language, string id, string text, bool redefine)
		{
			if (language == null)
				throw new ArgumentNullException("language");
			if (id == null)
				throw new ArgumentNullException("id");
			string key = LanguageKey(language);
			Dictionary<string, string> table;
			if (!_texts.TryGetValue(key, out table))
			{
				table = new Dictionary<string, string>();
				_texts.Add(key, table);
				_languages.Add(key);
			}
			if (redefine || !table.ContainsKey(id))
				table[id] = text;
		}

		public void AddLanguageFile(string filePath)
		{
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
			var document = new XmlDocument { XmlResolver = null };
			using (XmlReader reader = XmlReader.Create(filePath, settings))
			{
				document.Load(reader);
			}
			foreach (XmlNode node in document.GetElementsByTagName("*"))
			{
				var languageElement = node as XmlElement;
				if (languageElement == null || languageElement.LocalName != "Language")
					continue;
				string language = languageElement.GetAttribute("xml:lang");
				if (string.IsNullOrEmpty(language))
					language = languageElement.GetAttribute("lang");
				foreach (XmlNode child in languageElement.ChildNodes)
				{
					var textElement = child as XmlElement;
					if (textElement == null || (textElement.LocalName != "Text" && textElement.LocalName != "TextRedefine"))
						continue;
					AddStringEntry(language, textElement.GetAttribute("id"), textElement.GetAttribute("value"), textElement.LocalName == "TextRedefine");
				}
			}
		}

		public string GetText(string textId)
		{
			string text;
			if (TryGetText(LanguageKey(_currentLanguage), textId, out text))
				return text;
			if (_languages.Count > 0 && TryGetText(_languages[0], textId, out text))
				return text;
			return textId;
		}

		private bool TryGetText(string language, string textId, out string text)
		{
			text = null;
			Dictionary<string, string> table;
			return language != null && textId != null && _texts.TryGetValue(language, out table) && table.TryGetValue(textId, out text);
		}

		private static string LanguageKey(string language)
		{
			try
			{
				return CultureInfo.GetCultureInfo(language).TwoLetterISOLanguageName;
			}
			catch (ArgumentException)
			{
				return language;
			}
		}

		private static string LanguageKey(int lcid)
		{
			try
			{
				return CultureInfo.GetCultureInfo(lcid).TwoLetterISOLanguageName;
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		private static int ToLcid(string language)
		{
			try
			{
				return CultureInfo.GetCultureInfo(language).LCID;
			}
			catch (ArgumentException)
			{
				return 0;
			}
		}
	}
}
