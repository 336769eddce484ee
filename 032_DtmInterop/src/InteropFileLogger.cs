/*
 * Appends diagnostic text to a log file whose name comes from the creation time, inside a
 * directory read from the settings. When the setting is missing, Create returns null. When the
 * directory or file name cannot be set up, the instance still exists but every write method
 * returns without writing. LogDataType and LogDataType3 serialize a datatype to XML and pass it to
 * LogXml, which pretty-prints it; LogInfo and LogException write plain text. Each write opens the
 * file in append mode and closes it before returning, and the path string doubles as the lock
 * object.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Fdt;
using OEMFDTContainer.DtmInterop;
using OEMFDTContainer.Runtime;

/// <summary>
/// File based implementation of the <see cref="IInteropLogger"/> interface.
/// </summary>
internal sealed class InteropFileLogger : IInteropLogger
{
    /// <summary>
    /// Name of the setting that holds the log directory.
    /// </summary>
    private const string LogPathSettingName = "InteropLogPath";

    /// <summary>
    /// Path of the log file; null if logging is not possible.
    /// </summary>
    private readonly string _logFilePath;

    /// <summary>
    /// Creates an instance of the <see cref="InteropFileLogger"/> class.
    /// </summary>
    /// <param name="path"></param>
    private InteropFileLogger(string path)
    {
        // Any failure while creating the directory or probing for a free name disables the logger
        // instead of throwing out of Create.
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            DateTime now = DateTime.Now;
            // The name is year-month-day-hour-minute-second, zero padded to four digits for the
            // year and two for the rest, so two loggers created in the same second would pick the
            // same base name.
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00}-{3:00}-{4:00}-{5:00}.log", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            _logFilePath = Path.Combine(path, fileName);
            // The suffix counter starts at 2, so the first clash gives a name ending in ".2.log",
            // the next ".3.log", until an unused name turns up.
            var i = 2;

            // Only existence is checked here; the file itself is created by the first write.
            while (File.Exists(_logFilePath))
            {
                fileName = string.Format(CultureInfo.InvariantCulture, "{0:0000}-{1:00}-{2:00}-{3:00}-{4:00}-{5:00}.{6}.log", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, i);
                _logFilePath = Path.Combine(path, fileName);
                i++;
            }
        }
        catch (Exception)
        {
            // A null path makes every write method return at its first check.
            _logFilePath = null;
        }
    }

    /// <summary>
    /// Creates a new instance of the <see cref="InteropFileLogger"/>, or returns null if no log path is set.
    /// </summary>
    /// <param name="baseAspects"></param>
    /// <returns></returns>
    internal static InteropFileLogger Create(IBaseAspects baseAspects)
    {
        // A null default means that a missing setting and an empty value both lead to no logger at
        // all.
        string path = baseAspects.Settings.GetSetting(LogPathSettingName, null);

        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        return new InteropFileLogger(path);
    }

    /// <summary>
    /// Writes a <see cref="String"/>.
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="xml"></param>
    public void LogXml(string desc, string xml)
    {
        if (string.IsNullOrEmpty(_logFilePath))
        {
            return;
        }

        // LogXml takes no lock of its own; when it is called from LogDataType or LogDataType3, it
        // runs inside the lock those methods hold.
        var writer = new StreamWriter(_logFilePath, true);

        try
        {
            writer.WriteLine(desc);
            writer.WriteLine();

            try
            {
                // Parsing and re-serializing indents the XML. If the text is not well-formed, the
                // description is still written, followed by the parse error message instead of the
                // raw XML.
                string content = XElement.Parse(xml).ToString(SaveOptions.None);
                writer.WriteLine(content);
                writer.WriteLine();
                writer.WriteLine();
            }
            catch (Exception ex)
            {
                writer.WriteLine("An exception has occurred while parsing data: " + ex.Message + ".");
            }
        }
        finally
        {
            // Closing in finally releases the file even when a write throws, so the next call can
            // open it again.
            writer.Close();
        }
    }

    /// <summary>
    /// Writes a <see cref="FdtDatatype{T}"/>.
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="data"></param>
    public void LogDataType<T>(string desc, FdtDatatype<T> data) where T : FdtDatatype<T>
    {
        if (string.IsNullOrEmpty(_logFilePath))
        {
            return;
        }

        // Monitor locks are reentrant on the same thread, so the LogInfo calls below take this
        // lock again without blocking.
        lock (_logFilePath)
        {
            if (data == null)
            {
                LogInfo(desc);
                LogInfo("Specified dtm metadata datatype is empty.");

                return;
            }

            try
            {
                // A serialization failure is written as two text entries rather than propagated to
                // the caller.
                string xml = OEMFDTContainer.Runtime.Utilities.DataContractHelper.Serialize(data);

                LogXml(desc, xml);
            }
            catch (Exception ex)
            {
                LogInfo(desc);
                LogInfo("An exception has occurred while parsing data: " + ex.Message + ".");
            }
        }
    }

    /// <summary>
    /// Writes a <see cref="FdtDatatype{T}"/>.
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="data"></param>
    public void LogDataType3<T>(string desc, FdtDatatype<T> data) where T : FdtDatatype<T> 
    {
        if (string.IsNullOrEmpty(_logFilePath))
        {
            return;
        }

        // Same steps as LogDataType: lock on the path, log a notice for null data, otherwise
        // serialize and hand the result to LogXml.
        lock (_logFilePath)
        {
            if (data == null)
            {
                LogInfo(desc);
                LogInfo("Specified dtm metadata datatype is empty.");

                return;
            }

            try
            {
                string xml = OEMFDTContainer.Runtime.Utilities.DataContractHelper.Serialize(data);

                LogXml(desc, xml);
            }
            catch (Exception ex)
            {
                LogInfo(desc);
                LogInfo("An exception has occurred while parsing data: " + ex.Message + ".");
            }
        }
    }

    /// <summary>
    /// Writes a <see cref="String"/>.
    /// </summary>
    /// <param name="desc"></param>
    public void LogInfo(string desc)
    {
        if (string.IsNullOrEmpty(_logFilePath))
        {
            return;
        }

        lock (_logFilePath)
        {
            // Append mode keeps earlier entries; each entry is the text followed by a blank line.
            var writer = new StreamWriter(_logFilePath, true);

            try
            {
                writer.WriteLine(desc);
                writer.WriteLine();
            }
            finally
            {
                writer.Close();
            }
        }
    }

    /// <summary>
    /// Writes an exception and all its inner exceptions.
    /// </summary>
    /// <param name="ex"></param>
    public void LogException(Exception ex)
    {
        if (string.IsNullOrEmpty(_logFilePath))
        {
            return;
        }

        lock (_logFilePath)
        {
            var writer = new StreamWriter(_logFilePath, true);

            try
            {
                writer.WriteLine("An exception has occurred during interoperability with a DTM:");

                // Walks the InnerException chain from the outermost exception inward and writes
                // one block per level, with an "INNER EXCEPTION" header between blocks; for
                // example, a wrapper around one inner exception writes two blocks and one header.
                while (ex != null)
                {
                    writer.WriteLine("TYPE: " + ex.GetType().Name);
                    writer.WriteLine("MESSAGE: " + ex.Message);

                    // An exception that was never thrown has no stack trace, so the stack trace
                    // section is skipped for it.
                    if (!string.IsNullOrEmpty(ex.StackTrace))
                    {
                        writer.WriteLine("STACK TRACE: " + ex.Message);
                        writer.WriteLine(ex.StackTrace);
                    }

                    ex = ex.InnerException;

                    if (ex != null)
                    {
                        writer.WriteLine();
                        writer.WriteLine("INNER EXCEPTION: ");
                    }
                }
            }
            finally
            {
                writer.Close();
            }
        }
    }
}
