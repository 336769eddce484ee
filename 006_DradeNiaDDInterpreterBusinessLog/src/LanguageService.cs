/*
 * Loads localized text strings from IODD documents into the string table of the inherited base
 * language service. Each Init overload takes a deserialized device description, standard
 * definitions or standard unit definitions object, in either the 1.0.1 or the 1.1 schema form,
 * plus the file it came from. It adds the primary language's texts, then those of the other
 * embedded languages, then texts from external language files beside that file. Every path ends in
 * a ParseTextDefinitionArray overload, which checks the language code and passes each id and text
 * pair to AddStringEntry; the 1.1 form also passes whether the entry was a redefinition.
 */
using System;
using System.Globalization;

namespace DradeNia.DDInterpreter.BusinessLogic
{
	public class LanguageService : BasicComponents.BaseServices.LanguageService, ILanguageService
	{
		#region internal API
		/// <summary>
		/// The order is primary language, embedded languages, then external files, so entries from
		/// external files are added last for the same id; ExternalTextCollection and its
		/// PrimaryLanguage must be non-null, as they are dereferenced without a check.
		/// </summary>
		internal void InitDeviceDescription(DDManagement.XSDObjectModel_IODD_1_0_1.IODevice ioDevice, System.IO.FileInfo fileInfoDeviceDescription)
		{
			ParsePrimaryLanguage(ioDevice.ExternalTextCollection.PrimaryLanguage);
			ParseOtherLanguages(ioDevice.ExternalTextCollection.Language);
			CreateDictionaryFromExternalFiles_IODD_1_0_1(fileInfoDeviceDescription);
		}

		internal void InitDeviceDescription(DDManagement.XSDObjectModel_IODD_1_1.IODevice ioDevice, System.IO.FileInfo fileInfoDeviceDescription)
		{
			ParsePrimaryLanguage(ioDevice.ExternalTextCollection.PrimaryLanguage);
			ParseOtherLanguages(ioDevice.ExternalTextCollection.Language);
			CreateDictionaryFromExternalFiles_IODD_1_1(fileInfoDeviceDescription);
		}

		internal void InitStandardDefinitions(DDManagement.XSDObjectModel_IODD_1_0_1.IODDStandardDefinitionsT standardDefinitions, System.IO.FileInfo fileInfoStandardDefinitions)
		{
			ParsePrimaryLanguage(standardDefinitions.ExternalTextCollection.PrimaryLanguage);
			ParseOtherLanguages(standardDefinitions.ExternalTextCollection.Language);
			CreateDictionaryFromExternalFiles_IODD_1_0_1(fileInfoStandardDefinitions);
		}

		internal void InitStandardDefinitions(DDManagement.XSDObjectModel_IODD_1_1.IODDStandardDefinitionsT standardDefinitions, System.IO.FileInfo fileInfoStandardDefinitions)
		{
			ParsePrimaryLanguage(standardDefinitions.ExternalTextCollection.PrimaryLanguage);
			ParseOtherLanguages(standardDefinitions.ExternalTextCollection.Language);
			CreateDictionaryFromExternalFiles_IODD_1_1(fileInfoStandardDefinitions);
		}

		internal void InitStandardUnitDefinitions(DDManagement.XSDObjectModel_IODD_1_0_1.IODDStandardUnitDefinitionsT standardUnitDefinitions, System.IO.FileInfo fileInfoStandardUnitDefinitions)
		{
			ParsePrimaryLanguage(standardUnitDefinitions.ExternalTextCollection.PrimaryLanguage);
			ParseOtherLanguages(standardUnitDefinitions.ExternalTextCollection.Language);
			CreateDictionaryFromExternalFiles_IODD_1_0_1(fileInfoStandardUnitDefinitions);
		}

		internal void InitStandardUnitDefinitions(DDManagement.XSDObjectModel_IODD_1_1.IODDStandardUnitDefinitionsT standardUnitDefinitions, System.IO.FileInfo fileInfoStandardUnitDefinitions)
		{
			ParsePrimaryLanguage(standardUnitDefinitions.ExternalTextCollection.PrimaryLanguage);
			ParseOtherLanguages(standardUnitDefinitions.ExternalTextCollection.Language);
			CreateDictionaryFromExternalFiles_IODD_1_1(fileInfoStandardUnitDefinitions);
		}

		internal void Terminate()
		{
		}
		#endregion

		#region private API

		/// <summary>
		/// Does nothing when the FileInfo is null or has no directory; otherwise every matching
		/// external file in that directory is deserialized as a 1.0.1 external text document.
		/// </summary>
		private void CreateDictionaryFromExternalFiles_IODD_1_0_1(System.IO.FileInfo deviceDescription)
		{
			if (deviceDescription != null)
			{
				string path = deviceDescription.DirectoryName;
				if (path != null)
				{
					var directoryInfo = new System.IO.DirectoryInfo(path);

					//IODD Spec. 1.0.1 Version
					String externalTextFileName = deviceDescription.Name.Insert(deviceDescription.Name.Length - 4, "-*");

					// The pattern inserts "-*" before the last four characters of the name, so
					// "Device.xml" (length 10, insert at 6) becomes "Device-*.xml" and matches
					// files such as "Device-de.xml"; a name shorter than four characters makes
					// Insert throw.
					foreach (System.IO.FileInfo fileInfo in directoryInfo.GetFiles(externalTextFileName))
					{
						var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DDManagement.XSDObjectModel_IODD_1_0_1.ExternalTextDocumentT));
						System.IO.FileStream stream = null;

						try
						{
							// Once the reader has been built around the stream, the local is
							// cleared, so the finally block closes the stream only if building the
							// reader failed.
							stream = new System.IO.FileStream(fileInfo.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
							// A null XmlResolver keeps the reader from loading external resources
							// referenced by the file.
							using (System.Xml.XmlReader xmlReader = new System.Xml.XmlTextReader(stream) { XmlResolver = null })
							{
								stream = null;
								// Files whose root element does not fit the serializer are skipped
								// without an error.
								if (xmlSerializer.CanDeserialize(xmlReader))
								{
									var externalTextDocument = xmlSerializer.Deserialize(xmlReader) as DDManagement.XSDObjectModel_IODD_1_0_1.ExternalTextDocumentT;

									if (externalTextDocument != null)
									{
										// A 1.0.1 external text document holds a single Language
										// element, so each file adds texts for one language.
										ParseTextDefinitionArray(externalTextDocument.Language.lang, externalTextDocument.Language.Text);
									}
								}
							}
						}
						catch (Exception e)
						{
							// Any failure in opening or parsing one file is wrapped and rethrown,
							// which ends the loop, so files after it are not read.
							throw new InterpreterException("Error while parsing the external language file", e);
						}
						finally
						{
							if (stream != null)
							{
								stream.Close();

							}
						}
					}
				}
			}
         
		}

		/// <summary>
		/// This method creates a dictionary from external files. Elements given as TextRedefine
		/// are added with the redefine flag set.
		/// </summary>
		/// <param name="deviceDescription">Device definition file (as FileInfo)</param>
		private void CreateDictionaryFromExternalFiles_IODD_1_1(System.IO.FileInfo deviceDescription)
		{
			// Same directory search and file handling as the 1.0.1 variant; only the document type
			// and the parallel Items and ItemsElementName arrays differ.
			if (deviceDescription != null)
			{
				string path = deviceDescription.DirectoryName;
				if (path != null)
				{
					var directoryInfo = new System.IO.DirectoryInfo(path);

					//IODD Spec. 1.1 Version 
					String externalTextFileName = deviceDescription.Name.Insert(deviceDescription.Name.Length - 4, "-*");

					foreach (System.IO.FileInfo fileInfo in directoryInfo.GetFiles(externalTextFileName))
					{
						var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(DDManagement.XSDObjectModel_IODD_1_1.ExternalTextDocumentT));
						System.IO.FileStream stream = null;

						try
						{
							stream = new System.IO.FileStream(fileInfo.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
							using (System.Xml.XmlReader xmlReader = new System.Xml.XmlTextReader(stream) { XmlResolver = null })
							{
								stream = null;
								if (xmlSerializer.CanDeserialize(xmlReader))
								{
									var externalTextDocument = xmlSerializer.Deserialize(xmlReader) as DDManagement.XSDObjectModel_IODD_1_1.ExternalTextDocumentT;

									if (externalTextDocument != null)
									{
										ParseTextDefinitionArray(externalTextDocument.Language.lang, externalTextDocument.Language.Items, externalTextDocument.Language.ItemsElementName);
									}
								}
							}
						}
						catch (Exception e)
						{
							throw new InterpreterException("Error while parsing the external language file", e);
						}
						finally
						{
							if (stream != null)
							{
								stream.Close();

							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Returns false when CultureInfo rejects the code with an ArgumentException, which
		/// includes a null code; a code that yields the invariant culture raises an
		/// InterpreterException instead of returning.
		/// </summary>
		private static bool IsValidLanguage(string language)
		{
			var retval = true;
			try
			{
				//_if it's the same as InvariantCulture, it is not really valid
				if (Equals(new CultureInfo(language), CultureInfo.InvariantCulture))
				{
					throw new InterpreterException("The cultureInfo is invalid.");
				}
			}
			catch (ArgumentException)
			{
				//exception => not valid
				retval = false;
			}
			return retval;
		}

		/// <summary>
		/// A null array adds nothing; each language is checked and parsed on its own, so one
		/// invalid code skips only that language.
		/// </summary>
		private void ParseOtherLanguages(DDManagement.XSDObjectModel_IODD_1_0_1.LanguageT[] languages)
		{
			if (languages != null)
			{
				foreach (DDManagement.XSDObjectModel_IODD_1_0_1.LanguageT language in languages)
				{
					ParseTextDefinitionArray(language.lang, language.Text);
				}
			}
		}

		private void ParseOtherLanguages(DDManagement.XSDObjectModel_IODD_1_1.LanguageT[] languages)
		{
			if (languages != null)
			{
				foreach (DDManagement.XSDObjectModel_IODD_1_1.LanguageT language in languages)
				{
					ParseTextDefinitionArray(language.lang, language.Items, language.ItemsElementName);
				}
			}
		}

		/// <summary>
		/// primaryLanguage must be non-null; its Text array goes through the same validation and
		/// adding as the other languages.
		/// </summary>
		private void ParsePrimaryLanguage(DDManagement.XSDObjectModel_IODD_1_0_1.PrimaryLanguageT primaryLanguage)
		{
			DDManagement.XSDObjectModel_IODD_1_0_1.TextDefinitionT[] textDefArray = primaryLanguage.Text;

			ParseTextDefinitionArray(primaryLanguage.lang, textDefArray);
		}

		/// <summary>
		/// The 1.1 schema keeps texts in Items, with ItemsElementName telling for each index which
		/// element kind it came from.
		/// </summary>
		private void ParsePrimaryLanguage(DDManagement.XSDObjectModel_IODD_1_1.PrimaryLanguageT primaryLanguage)
		{
			DDManagement.XSDObjectModel_IODD_1_1.TextDefinitionT[] textDefArray = primaryLanguage.Items;

			ParseTextDefinitionArray(primaryLanguage.lang, textDefArray, primaryLanguage.ItemsElementName);
		}

		/// <summary>
		/// When the language is invalid, nothing is added and no error is raised; the array itself
		/// must be non-null for the loop.
		/// </summary>
		private void ParseTextDefinitionArray(string language, DDManagement.XSDObjectModel_IODD_1_0_1.TextDefinitionT[] textDefinitionArray)
		{
			if (!IsValidLanguage(language))
				return;
			foreach (DDManagement.XSDObjectModel_IODD_1_0_1.TextDefinitionT textDefinition in textDefinitionArray)
			{
				String id = textDefinition.id;
				String text = textDefinition.value;

				AddStringEntry(language, id, text);
			}
		}

		/// <summary>
		/// The two arrays are read in parallel by index, so itemsChoiceArray must be at least as
		/// long as textDefinitionArray or the indexer throws.
		/// </summary>
		private void ParseTextDefinitionArray(string language, DDManagement.XSDObjectModel_IODD_1_1.TextDefinitionT[] textDefinitionArray, DDManagement.XSDObjectModel_IODD_1_1.ItemsChoiceType[] itemsChoiceArray)
		{
			if (!IsValidLanguage(language))
				return;
			for (int i = 0; i < textDefinitionArray.Length; i++)
			{
				DDManagement.XSDObjectModel_IODD_1_1.TextDefinitionT textDefinition = textDefinitionArray[i];
				DDManagement.XSDObjectModel_IODD_1_1.ItemsChoiceType itemsChoice = itemsChoiceArray[i];

				String id = textDefinition.id;
				String text = textDefinition.value;

				// A Text element adds an ordinary entry, a TextRedefine element adds one with the
				// redefine flag set, and any other kind throws EnumOutOfRangeException, ending the
				// parse.
				switch (itemsChoice)
				{
					case DDManagement.XSDObjectModel_IODD_1_1.ItemsChoiceType.Text:
						AddStringEntry(language, id, text, false);
						break;
					case DDManagement.XSDObjectModel_IODD_1_1.ItemsChoiceType.TextRedefine:
						AddStringEntry(language, id, text, true);
						break;
					default:
						throw new EnumOutOfRangeException(typeof(DDManagement.XSDObjectModel_IODD_1_1.ItemsChoiceType), itemsChoice.ToString());
				}
			}
		}
		#endregion
	}
}
