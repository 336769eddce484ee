using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

using DradeNia.GenericDeviceDTM.Configurator.Utilities;
using XSDObjectModel_IODD_1_0_1 = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_0_1;
using XSDObjectModel_IODD_1_1 = DradeNia.DDInterpreter.BusinessLogic.DDManagement.XSDObjectModel_IODD_1_1;

namespace DradeNia.GenericDeviceDTM.Configurator.BusinessLogic
{
    internal class DeviceModel
    {
        #region Internal methods

        /// <summary>
        /// The revision is one byte with major in the high nibble and minor in the low nibble, e.g.
        /// "17" is 0x11 and gives "1.1". Input outside 0..255 throws.
        /// </summary>
        internal static string ConvertDradeNiaRevision(string versionNumber)
        {
            var revisionNumber = byte.Parse(versionNumber, CultureInfo.InvariantCulture);
            var minorRevision = (byte)(revisionNumber & 0x0F);
            var majorRevision = (byte)((revisionNumber & 0xF0) >> 4);

            return majorRevision + "." + minorRevision;
        }

        /// <summary>
        /// Takes the last hyphen-separated part, drops its first four characters and the
        /// four-character extension, e.g. "...-IODD1.1.xml" gives "1.1". Assumes ValidateFileName
        /// passed.
        /// </summary>
        internal static string GetDradeNiaRevisionFromFileName(string fileName)
        {
            var parts = fileName.Split('-');

            var dradeNiaRev = parts[parts.Length - 1].Substring(4);
            // to remove .xml
            return dradeNiaRev.Remove(dradeNiaRev.Length - 4, 4);
        }

        /// <summary>
        /// Returns null when the file cannot be read or is not this schema version; the error is
        /// logged, not thrown.
        /// </summary>
        internal XSDObjectModel_IODD_1_0_1.IODevice
            ParseIodd101DeviceDescription(LoggingService loggingService, string ddFilePath)
        {
            XSDObjectModel_IODD_1_0_1.IODevice retVal = null;

            FileInfo fileInfo = new FileInfo(ddFilePath);

            XmlSerializer deserializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_0_1.IODevice));

            FileStream fileStream = null;

            try
            {
                // Create a file stream.
                fileStream = new System.IO.FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read);
                // Create an XML reader for this file.
                XmlReader reader = new XmlTextReader(fileStream) { XmlResolver = null };
                using (reader)
                {
                    // File stream is now handled by the XML reader
                    // setting it to null prevents the outer using/finally-block
                    // to dispose it again, causing an ObjectDisposedException.
                    fileStream = null;
                    // The "as" cast keeps retVal null if deserialization yields a different type.
                    var dev = deserializer.Deserialize(reader) as XSDObjectModel_IODD_1_0_1.IODevice;
                    if (dev != null)
                    {
                        retVal = dev;
                    }
                }

            }
            catch (Exception e)
            {
                loggingService.LogException(e, this.GetType().FullName);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same as the 1.0.1 parser but for the 1.1 schema; failures return null after logging.
        /// </summary>
        internal XSDObjectModel_IODD_1_1.IODevice
            ParseIodd11DeviceDescription(LoggingService loggingService, string ddFilePath)
        {
            XSDObjectModel_IODD_1_1.IODevice retVal = null;

            FileInfo fileInfo = new FileInfo(ddFilePath);

            XmlSerializer deserializer = new XmlSerializer(typeof(XSDObjectModel_IODD_1_1.IODevice));

            FileStream fileStream = null;

            try
            {
                // Create a file stream.
                fileStream = new System.IO.FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read);
                // Create an XML reader for this file.
                XmlReader reader = new XmlTextReader(fileStream) { XmlResolver = null };
                using (reader)
                {
                    // File stream is now handled by the XML reader
                    // setting it to null prevents the outer using/finally-block
                    // to dispose it again, causing an ObjectDisposedException.
                    fileStream = null;
                    var dev = deserializer.Deserialize(reader) as XSDObjectModel_IODD_1_1.IODevice;
                    if (dev != null)
                    {
                        retVal = dev;
                    }
                }
            }
            catch (Exception e)
            {
                loggingService.LogException(e, this.GetType().FullName);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Expects the last part to be "IODD&lt;rev&gt;.xml" and the part before it to hold an
        /// eight-digit date, e.g. "Vendor-Device-20200101-IODD1.1.xml". Any malformed name,
        /// including too few parts, returns false instead of throwing.
        /// </summary>
        internal static bool ValidateFileName(string fileName)
        {
            try
            {
                var parts = fileName.Split('-');

                // file name must start with IODD
                if ( parts[parts.Length - 1].Substring(0, 4).ToUpper(CultureInfo.CurrentCulture) != "IODD")
                {
                    return false;
                }

                // file name must compose of valid date
                var regex = new Regex(@"((?:(?:[1]{1}\d{1}\d{1}\d{1})|(?:[2]{1}\d{3}))(?:[0]?[1-9]|[1][012])(?:(?:[0-2]?\d{1})|(?:[3][01]{1})))(?![\d])");
                // Date Validation for "yyyymmdd" hyphen not included)
                
                if (!regex.Match(parts[parts.Length - 2]).Success)
                {
                    return false;
                }

                // file name must be a valid dradeNiaRev
                var regexDradeNiaRev = new Regex(@"^(?:(\d+)\.)?(?:(\d+)\.)?(\*|\d+)$");
                var dradeNiaRev = parts[parts.Length - 1].Substring(4);
                // to remove .xml
                dradeNiaRev = dradeNiaRev.Remove(dradeNiaRev.Length - 4, 4);
                
                return regexDradeNiaRev.Match(dradeNiaRev).Success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same layout as ValidateFileName with one extra trailing part, e.g.
        /// "...-20200101-IODD1.1-en.xml"; the last part must be six characters, a two-letter code
        /// plus ".xml".
        /// </summary>
        internal static bool ValidateLanguageFileName(string fileName)
        {
            try
            {
                var parts = fileName.Split('-');

                // file name must start with IODD
                if (parts[parts.Length - 2].Substring(0, 4).ToUpper(CultureInfo.CurrentCulture) != "IODD")
                {
                    return false;
                }
                
                // file name must compose of valid date
                var regex = new Regex(@"((?:(?:[1]{1}\d{1}\d{1}\d{1})|(?:[2]{1}\d{3}))(?:[0]?[1-9]|[1][012])(?:(?:[0-2]?\d{1})|(?:[3][01]{1})))(?![\d])");
                // Date Validation for "yyyymmdd" hyphen not included)

                if (!regex.Match(parts[parts.Length - 3]).Success)
                {
                    return false;
                }

                // file name must be a valid dradeNiaRev
                var regexDradeNiaRev = new Regex(@"^(?:(\d+)\.)?(?:(\d+)\.)?(\*|\d+)$");
                var dradeNiaRev = parts[parts.Length - 2].Substring(4);

                if (!regexDradeNiaRev.Match(dradeNiaRev).Success)
                {
                    return false;
                }

                // file name must contain a valid language ID
                return (parts[parts.Length - 1].Length == 6);
            }
                
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
