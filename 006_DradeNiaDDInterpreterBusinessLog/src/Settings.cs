/*
 * Holds the interpreter's configuration (folder paths, scenario, language code, user role) plus a
 * free-form dictionary of extra settings. The internal Clone copies every property of any
 * ISettings into a new Settings and re-adds each extra entry one at a time.
 */
using System.Collections;
using System.Collections.Generic;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	public class Settings : ISettings
	{
		public Settings()
		{
			this.LanguageCode = 1031u;
			this.UserRole = UserRole.Specialist;
		}

		#region ISettings Member

		public void SetAdditionalSettings(IDictionary additionalSettings)
		{
			this._additionalSettings = additionalSettings;
		}

		public IDictionary AdditionalSettings
		{
			get
			{
				// Created lazily, so this getter never returns null. After
				// SetAdditionalSettings(null), the next read yields a fresh empty Hashtable.
				if (this._additionalSettings == null)
				{
					this._additionalSettings = new Hashtable();
				}

				return this._additionalSettings;
			}
		}

		public string ConfigFolderPath { get; set; }

		public string DDFolderPath { get; set; }

		public string DDSchemaFolderPath { get; set; }

		public InterpreterScenario InterpreterScenario { get; set; }

		public uint LanguageCode { get; set; }

		public UserRole UserRole { get; set; }

		#endregion

		private IDictionary _additionalSettings;

		internal static Settings Clone(ISettings source)
		{
			Settings result = new Settings
			                  	{
			                  		DDFolderPath = source.DDFolderPath,
			                  		DDSchemaFolderPath = source.DDSchemaFolderPath,
			                  		ConfigFolderPath = source.ConfigFolderPath,
			                  		LanguageCode = source.LanguageCode,
			                  		UserRole = source.UserRole,
			                  		InterpreterScenario = source.InterpreterScenario
			                  	};

			// The new Settings has no dictionary yet, so the first read creates a separate
			// Hashtable. Adding to the clone's dictionary later does not change the source's
			// dictionary object.
			foreach (DictionaryEntry de in source.AdditionalSettings)
			{
				result.AdditionalSettings.Add(de.Key, de.Value);
			}

			return result;
		}
	}
}
