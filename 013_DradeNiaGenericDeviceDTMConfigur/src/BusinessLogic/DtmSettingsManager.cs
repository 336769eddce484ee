/*
 * Reads and writes single appSettings values in an XML configuration file kept under the common
 * application data folder. Each read or write first makes sure that file exists, copying a default
 * from the application directory when it does not. It then loads a fresh document and looks up the
 * value attribute of the matching add element. A write changes that attribute, logs the old and
 * new value, and saves the whole document back to the same path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Configuration;
using DradeNia.GenericDeviceDTM.Configurator.Utilities;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    internal class DtmSettingsManager
    {
        internal static string ReadSettingValue(string key)
        {
            // Each call reloads the file, so values written by an earlier call are seen without
            // any caching.
            var filePath = EnsureConfigFileIsAvailable();

            return DtmSettingsManager.GetValueAttributeForSetting(new System.Configuration.ConfigXmlDocument(), filePath, key).Value;
        }

        internal static void WriteSettingValue(string key, string value)
        {
            var filePath = EnsureConfigFileIsAvailable();
            var xmlDocument = new System.Configuration.ConfigXmlDocument();
            // The returned attribute belongs to xmlDocument, so assigning its Value below changes
            // the document that is saved at the end.
            var attribute = DtmSettingsManager.GetValueAttributeForSetting(xmlDocument, filePath, key);

            var logginService = new Utilities.LoggingService(new Utilities.ExceptionHandler());
            var message = string.Format(CultureInfo.InvariantCulture, "OLD: {0}={1}", key, attribute.Value);
            logginService.LogMessage(
                DDInterpreter.LoggingLevel.InformationalMessage,
                "DTMConfigurator",
                string.Empty,
                "DTM setting changed.",
                message);

            attribute.Value = value;

            message = string.Format(CultureInfo.InvariantCulture, "NEW: {0}={1}", key, attribute.Value);
            logginService.LogMessage(
                DDInterpreter.LoggingLevel.InformationalMessage,
                "DTMConfigurator",
                string.Empty,
                "DTM setting changed.",
                message);

            // Saving to the same path works because the read stream opened in
            // GetValueAttributeForSetting was already closed by its using block.
            xmlDocument.Save(filePath);
        }

        private DtmSettingsManager()
        {
        }

        /// <summary>
        /// Throws SettingNotFoundException when the root, its appSettings child, the add element
        /// with the key, or that element's value attribute is missing. Example: for key "A" and a
        /// root holding appSettings with add key="A" value="1", the returned attribute has Value
        /// "1".
        /// </summary>
        private static XmlAttribute GetValueAttributeForSetting(ConfigXmlDocument config, string configFilePath, string key)
        {
            using (var xmlStream = System.IO.File.OpenRead(configFilePath))
            {
                // Prohibits DTDs, caps entity expansion at 1024 characters and sets no resolver,
                // so no external resources are loaded while reading.
                var settings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Prohibit,
                    MaxCharactersFromEntities = 1024,
                    XmlResolver = null
                };

                using (var reader = XmlReader.Create(xmlStream, settings))
                {
                    config.Load(reader);
                }
            }

            if (config.DocumentElement == null)
            {
                throw new SettingNotFoundException(key);
            }

            var appSettingsNode = config.DocumentElement.SelectSingleNode("appSettings");
            var selector = "add[@key='" + key + "']";

            if (appSettingsNode == null)
            {
                throw new SettingNotFoundException(key);
            }

            var settingsNode = appSettingsNode.SelectSingleNode(selector);
            if (settingsNode == null)
            {
                throw new SettingNotFoundException(key);
            }

            if (settingsNode.Attributes == null)
            {
                throw new SettingNotFoundException(key);
            }

            var valueAttribute = settingsNode.Attributes["value"];
            if (valueAttribute == null)
            {
                throw new SettingNotFoundException(key);
            }

            return valueAttribute;
        }

        private static string EnsureConfigFileIsAvailable()
        {
            var userConfigFilePath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                Configurator.Program.Settings.DTMConfigSettingsFile);
            // File.Copy below does not overwrite, so it runs only when the file is missing; an
            // existing file, with any changed values, is kept.
            if (System.IO.File.Exists(userConfigFilePath) == false)
            {
                var userConfigFolderPath = Path.GetDirectoryName(userConfigFilePath);
                if ((userConfigFolderPath != null) && (Directory.Exists(userConfigFolderPath) == false))
                {
                    Directory.CreateDirectory(userConfigFolderPath);
                }

                // copy default configuration file to the common application data folder
                System.IO.File.Copy(
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Configurator.Program.Settings.DTMConfigPath),
                userConfigFilePath);
            }

            return userConfigFilePath;
        }
    }
}
