/*
 * Builds an in-memory catalogue of device descriptions from a folder tree of XML files and answers
 * lookups on it. Init collects every .xml file below the configured folder, keyed by file name,
 * and hands each one to ParseDeviceDescription. That method tries the IODD 1.0.1 schema and object
 * model first and the 1.1 ones second. Each try validates the whole file against its XSD before
 * deserializing it; on success it builds a DeviceEntry with language texts, icon path, file names
 * and stamp result, and appends it to the shared device list. The constructor only stores
 * settings, so Init must run before the device list or FindDeviceTypeVariant is used.
 */
namespace DradeNia.DDInterpreter.BusinessLogic.DDManagement
{
    using System;
    using DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Collections;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;

    internal class DeviceCatalogue : IDeviceCatalogue
    {
        /// <summary>
        /// Filled only by Init, which replaces it on each call, and null until then; Devices and
        /// DevicesUntyped hand out this live list itself.
        /// </summary>
        private List<IDeviceEntry>          _devices;
        private readonly ILoggingService    _loggingService;
        private readonly Settings           _settings;

        #region IDeviceCatalogue Members

        /// <summary>
        /// Visits every entry whose vendor and device id both match and compares each of its
        /// variants' product id by ordinal string equality. There is no early exit, so when several
        /// variants match, the one scanned last is returned; when none matches, the result is null.
        /// </summary>
        public IDeviceVariantEntry FindDeviceTypeVariant(ushort vendorId, uint deviceId, string productId)
        {
            DeviceVariantEntry deviceVariantEntry = null;

            foreach (IDeviceEntry entry in this._devices)
            {
                if (entry.VendorId == vendorId &&
                    entry.DeviceId == deviceId)
                {
                    foreach (DeviceVariantEntry dve in entry.DeviceVariants)
                    {
                        if (dve.ProductId == productId)
                        {
                            deviceVariantEntry = dve;
                        }
                    }
                }
            }

            return deviceVariantEntry;
        }

        public ICollection<IDeviceEntry> Devices
        {
            get { return this._devices; }
        }

        public ICollection DevicesUntyped
        {
            get { return this._devices; }
        }

        public ISettings Settings
        {
            get { return this._settings; }
        }
        #endregion

        /// <summary>
        /// Only records the paths, language code and logger; no file is read until Init runs.
        /// </summary>
        internal DeviceCatalogue(string ddFolderPath, string ddSchema, uint languageCode, ILoggingService loggingService)
        {
            this._settings = new Settings()
            {
                 DDFolderPath       = ddFolderPath,
                 DDSchemaFolderPath = ddSchema,
                 LanguageCode       = languageCode
            };

            this._loggingService    = loggingService;
        }

        internal void Init()
        {
            // A fresh list on each call, so calling Init again rescans the folder instead of
            // appending duplicates.
            this._devices = new List<IDeviceEntry>();

            DirectoryInfo ddDirectory = new DirectoryInfo(this._settings.DDFolderPath);
            
            Dictionary<string, FileInfo> deviceDescriptions;
            deviceDescriptions = new Dictionary<string,FileInfo>();
            // The dictionary is keyed by bare file name, so of two files with the same name in
            // different folders only the first one found is parsed.
            this.ScanDirectoriesRecursive(ddDirectory, deviceDescriptions);

            if (deviceDescriptions.Count > 0)
            {
                foreach (FileInfo fileInfo in deviceDescriptions.Values)
                {
                    // A file that matches neither schema is skipped without a log entry here; only
                    // exceptions and validation failures get logged.
                    this.ParseDeviceDescription(fileInfo);
                }
            }
            else
            {
                this._loggingService.LogMessage( LoggingLevel.Error, string.Empty, GetType().FullName, "No files found within specified Device Description directory.", string.Empty);
            }
        }

        /// <summary>
        /// Passes the file to CRCChecker and maps only ResultCode.ok to true; every other result,
        /// listed or not, yields false with no distinction of the reason.
        /// </summary>
        internal static bool IsStampValid(string ddFilePath)
        {
            CRCChecker crcChecker = new CRCChecker();
            bool isStampValid = false;

            switch (crcChecker.CheckCRC(ddFilePath))
            {
               case CRCChecker.ResultCode.ok:
                   {
                       isStampValid = true;
                       break;
                   }
                case CRCChecker.ResultCode.fileNotFound:
                    break;
                case CRCChecker.ResultCode.accessDenied:
                    break;
                case CRCChecker.ResultCode.pathNotFound:
                    break;
                case CRCChecker.ResultCode.noStamp:
                    break;
                case CRCChecker.ResultCode.crcError:
                    break;
                case CRCChecker.ResultCode.langExist:
                    break;
                case CRCChecker.ResultCode.emptyfile:
                    break;
                case CRCChecker.ResultCode.noLanguage:
                    break;
                case CRCChecker.ResultCode.fileTypeError:
                    break;
                default:
                    break;

            }

            return isStampValid;
        }
        
        #region Private Helpers
        
        private string FindDeviceIcon(FileSystemInfo fileInfo)
        {
            // Derives the icon name by cutting the full path at each hyphen and dropping the last
            // two pieces. "C:\dd\V-Dev-R1-IODD1.1.xml" splits into four pieces, keeps "C:\dd\V"
            // and "Dev", and yields "C:\dd\V-Dev-icon.ico". Hyphens in folder names count as cut
            // points too.
            string[] actualString = fileInfo.FullName.Split('-');
            string iconPath = string.Empty;
            for (int index = 0; index < actualString.Length - 2; index++)
            {
                if (index == 0)
                    iconPath = actualString[index];
                else
                    iconPath = iconPath + "-" + actualString[index];
            }
            // With fewer than three pieces the loop adds nothing and the result is just
            // "-icon.ico".
            iconPath = iconPath + "-icon.ico";
            
            FileInfo ico = new FileInfo(iconPath);
            
            // if there is a device specific icon, serve that. Otherwise serve the default icon:
            if (!ico.Exists)
            {
                // Falls back to a shared icon in the root of the description folder, and to an
                // empty string when that file is missing as well.
                iconPath = this._settings.DDFolderPath + "\\DradeNiaSlaveDtm.ico";

                if (!new FileInfo(iconPath).Exists)
                { 
                    iconPath = string.Empty;
                }
            }

            return iconPath;
        }
        
        private void ParseDeviceDescription(FileInfo fileInfo)
        {
            FileStream fileStream = null;
            try
            { 
                fileStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read);

                using (XmlTextReader reader = new XmlTextReader(fileStream)) 
                {
                    // Ownership of the stream passes to the reader here, so the finally block
                    // closes it only if the reader's constructor threw before this line.
                    fileStream = null;
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    // IsStartElement moves the reader onto the root element; a file whose root is
                    // not IODevice is ignored without logging.
                    if (reader.IsStartElement("IODevice"))
                    {
                        // Both tries share this reader, positioned on the root element, and the
                        // 1.1 try runs only when the 1.0.1 one returned false.
                        if (TryParseIODD_1_0_1_DeviceDescription(fileInfo, reader))
                        {
                            return;
                        }
                        else if (TryParseIODD_1_1_DeviceDescription(fileInfo, reader))
                        {
                            return;
                        }
                    }
                }
            } 
            catch (Exception ex) 
            {
                // Logs the file path next to the exception so a failing description can be found;
                // the catalogue then goes on with the next file.
                this._loggingService.LogMessage(LoggingLevel.Error, this._loggingService.GetMetaInfo("S"), GetType().FullName, fileInfo.FullName, string.Empty);
                this._loggingService.LogException(ex, GetType().FullName);
            } 
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }
        
        private void ScanDirectoriesRecursive(DirectoryInfo directoryToScan, Dictionary<string, FileInfo> deviceDescriptions)
        {
            // first scan the directory for .xml files
            foreach (FileInfo fileInfo in directoryToScan.GetFiles("*.xml"))
            {
                // Files of the current directory are added before its subdirectories are visited,
                // so a name in a parent folder wins over the same name deeper down.
                if (!deviceDescriptions.ContainsKey(fileInfo.Name))
                {
                    deviceDescriptions.Add(fileInfo.Name, fileInfo);
                }
            }

            // then go into all subdirectories and scan them as well
            foreach (DirectoryInfo subDirectory in directoryToScan.GetDirectories())
            {
                this.ScanDirectoriesRecursive(subDirectory, deviceDescriptions);
            }
        }

        private bool TryParseIODD_1_0_1_DeviceDescription(FileInfo fileInfo, XmlReader reader)
        {
            // Validation opens the file by path through its own reader, separate from the one
            // passed in; a false result here skips deserialization entirely.
            if (ValidateXml(fileInfo, Path.Combine(this.Settings.DDSchemaFolderPath, "IODD1.0.1.xsd")))
            {
                IODevice devDescription = null;
                // parse the xml input             
                try
                {
                    XmlSerializer serializer          = new XmlSerializer(typeof(IODevice));
                    // Any deserialization exception is swallowed below and leaves devDescription
                    // null, so the method returns false and the 1.1 try follows.
                    devDescription = serializer.Deserialize(reader) as IODevice;
                }
                // in case of any error the catch block is entered; 
                catch (Exception)
                {
                }

                if (devDescription != null)
                {
                    // Each file gets its own LanguageService, initialized from this description,
                    // which supplies the supported languages and the text lookups used by
                    // DeviceEntry.Init.
                    LanguageService languageService = new LanguageService();
                    languageService.InitDeviceDescription(devDescription, fileInfo);

                    // add device entry to devices list               
                    DeviceEntry device              = new DeviceEntry();
                    device.Init(devDescription, languageService);
                    device.SetDDIconFilePath(this.FindDeviceIcon(fileInfo));
                    device.SetDDFileName(fileInfo.Name);
                    device.SetDDFilePath(fileInfo.FullName);
                    // The stamp check reads the file again through CRCChecker; an entry with an
                    // invalid stamp is still added, only flagged.
                    device.IsStampValid = DeviceCatalogue.IsStampValid(fileInfo.FullName);
                        
                    this._devices.Add(device);
                    return true;
                }
            }
            return false;
        }
        private bool TryParseIODD_1_1_DeviceDescription(FileInfo fileInfo, XmlReader reader)
        {
            // Mirrors the 1.0.1 path with the 1.1 schema file and object model; returning false
            // here means the file is left out of the catalogue.
            if (ValidateXml(fileInfo, Path.Combine(this.Settings.DDSchemaFolderPath, "IODD1.1.xsd")))
            {
                XSDObjectModel_IODD_1_1.IODevice devDescription = null;
                
                // parse the xml input
                try 
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_1.IODevice));
                    devDescription = serializer.Deserialize(reader) as XSDObjectModel_IODD_1_1.IODevice;
                } 
                    // in case of any error the catch block is entered; 
                catch (Exception)
                {
                }
                
                if (devDescription != null)
                {
                    LanguageService languageService = new LanguageService();
                    languageService.InitDeviceDescription(devDescription, fileInfo);

                    // add device entry to devices list               
                    DeviceEntry device = new DeviceEntry();
                    device.Init(devDescription, languageService);
                    device.SetDDIconFilePath(this.FindDeviceIcon(fileInfo));
                    device.SetDDFileName(fileInfo.Name);
                    device.SetDDFilePath(fileInfo.FullName);
                    device.IsStampValid = DeviceCatalogue.IsStampValid(fileInfo.FullName);
                        
                    this._devices.Add(device);
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns true only when the whole file is read to its end through a schema-validating
        /// reader without an exception. No validation event handler is attached, so schema errors
        /// surface as XmlSchemaValidationException.
        /// </summary>
        private bool ValidateXml(FileSystemInfo xmlFile, string schemaUri)
        {
            try
            {
                XmlReaderSettings settings      = new XmlReaderSettings();

                // Add the schema to the settings
                settings.Schemas.Add(null, schemaUri);
                settings.ValidationType         = ValidationType.Schema;
                // Fragment conformance lets the reader accept input that is not a single document
                // with one root.
                settings.ConformanceLevel       = ConformanceLevel.Fragment;
                settings.IgnoreWhitespace       = true;
                settings.IgnoreComments         = true;

                // Parse the file and validate it
                using (XmlReader reader = XmlReader.Create(xmlFile.FullName, settings))
                {
                    while (reader.Read());
                }
                return true;
            }
            catch (XmlSchemaValidationException xSvEx)
            {
                // Wraps the error with its line, position and file name so the log points at the
                // offending spot; the file is then treated as not matching this schema.
                XmlSchemaValidationException originalXSvEx = new XmlSchemaValidationException(string.Format("SchemaValidation detected an error in line: {0} position: {1} (file: {2})", xSvEx.LineNumber, xSvEx.LinePosition, xmlFile.Name), xSvEx);
                this._loggingService.LogException(originalXSvEx, GetType().FullName);
                return false;
            }
            catch (Exception rEx)
            {
                // Covers every other failure, such as a missing or unreadable schema or data file,
                // which is logged as an InterpreterException carrying the file name.
                InterpreterException originalREx = new InterpreterException(string.Format("Validation error occurred in file: {0}", xmlFile.Name), rEx);
                this._loggingService.LogException(originalREx, GetType().FullName);
                return false;
            }
        }
        #endregion
    }
}
