/*
 * Writes a plain-text trace of Fdt communication calls to one log file whose name is fixed in the
 * constructor. Each Log method writes a heading naming the call, then passes request or response
 * data to LogObject, which writes it as indented XML. WriteLine and WriteXmlEntry open the file in
 * append mode and close it after each write, so no handle stays open between calls. WriteLine,
 * LogObject and LogException lock on the path string. LoggingCommunication calls the Log methods
 * before it forwards a request and after it receives a result.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Fdt;
using Fdt.Communication;
using OEMFDTContainer.Runtime.Utilities;

internal sealed class CommunicationLog
{
    /// <summary>
    /// Set once in the constructor and never changed; it also serves as the lock object for every
    /// write.
    /// </summary>
    private readonly string _logFilePath;

    public CommunicationLog(string Path, string name)
    {
        // Directory.CreateDirectory also creates any missing parent folders of the path.
        if (!Directory.Exists(Path))
        {
            Directory.CreateDirectory(Path);
        }

        DateTime now = DateTime.Now;
        // The name is built from the given name and the local time, with each part written without
        // zero padding: hour 9, minute 5 and second 7 give "_957".
        var fname = string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            "{0}.{1}{2}{3}_{4}{5}{6}.log",
            new object[] { name, now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second });
        _logFilePath = System.IO.Path.Combine(Path, fname);

        // If that file already exists, a suffix is added and increased until a free name is found,
        // so the first clash gives "_2.log", the next "_3.log".
        int index = 2;
        while (File.Exists(_logFilePath))
        {
            fname = string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "{0}.{1}{2}{3}_{4}{5}{6}_{7}.log",
                new object[] { name, now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, index });
            _logFilePath = System.IO.Path.Combine(Path, fname);
            index++;
        }
    }

    public void LogConnectRequest(ConnectRequest request)
    {
        WriteLine("Communication.BeginConnect");
        LogObject("BeginConnect ConnectRequest", request);
        WriteLine(String.Empty);
    }

    public void LogCancelConnect()
    {
        WriteLine("Communication.CancelConnect");
        WriteLine(String.Empty);
    }

    public void LogConnectResponse(ConnectResponse response)
    {
        WriteLine("Communication.EndConnect");
        LogObject("EndConnect ConnectResponse", response);
        WriteLine(String.Empty);
    }

    /// <summary>
    /// Unlike the other Log methods, this one ends with a "finished" line instead of a blank line,
    /// and a null list is logged as a single line instead of being iterated.
    /// </summary>
    public void LogTransactionRequests(FdtList<TransactionRequest> requests, Guid channel)
    {
        WriteLine("Communication.BeginCommunicationRequest");
        WriteLine("channel: " + channel.ToString());
        if (requests == null)
        {
            WriteLine("TransactionRequests: null");
        }
        else
        {
            foreach (TransactionRequest request in requests)
            {
                LogObject("TransactionRequest", request);
            }
            WriteLine("BeginCommunicationRequest finished");
        }
    }

    public void LogCancelRequest()
    {
        WriteLine("Communication.CancelCommunicationRequest");
        WriteLine(String.Empty);
    }

    /// <summary>
    /// A null list returns early, so no "finished" line is written for it.
    /// </summary>
    public void LogTransactionResponses(FdtList<TransactionResponse> responses)
    {
        WriteLine("Communication.EndCommunicationRequest");
        if (responses == null)
        {
            WriteLine("TransactionResponses: null");
            return;
        }
        foreach (TransactionResponse response in responses)
        {
            LogObject("TransactionResponse", response);
        }

        WriteLine("EndCommunicationRequest finished");
    }

    public void LogDisconnectRequest(DisconnectRequest request)
    {
        WriteLine("Communication.BeginDisconnect");
        LogObject("BeginDisconnect DisconnectRequest", request);
        WriteLine(String.Empty);
    }

    public void LogDisconnect()
    {
        WriteLine("Communication.EndDisconnect");
        WriteLine(String.Empty);
    }

    /// <summary>
    /// Does nothing when no path is set. The nested WriteLine and WriteXmlEntry calls take the same
    /// lock again, which works because C# locks are reentrant on one thread. Null data and
    /// serialization errors are written to the log instead of being thrown to the caller.
    /// </summary>
    public void LogObject<T>(string label, FdtDatatype<T> data)
    {
        if (string.IsNullOrEmpty(_logFilePath))
        {
            return;
        }

        lock (_logFilePath)
        {
            // Serialize to xml
            if (data == null)
            {
                WriteLine(label);
                WriteLine("Error: data is null");
            }
            else
            {
                try
                {
                    string serializedData = DataContractHelper.Serialize(data);
                    WriteXmlEntry(label, serializedData);
                }
                catch (Exception e)
                {
                    WriteLine(label);
                    WriteLine("Error serializing: " + e.Message + " (see the .NET Fdt log file for more information)");
                }
            }
        }
    }

    /// <summary>
    /// Takes no lock of its own. When it is called from LogObject, it runs inside that method's
    /// lock.
    /// </summary>
    public void WriteXmlEntry(string label, string serializedData)
    {
        if (string.IsNullOrEmpty(_logFilePath))
        {
            return;
        }

        StreamWriter sw = new StreamWriter(_logFilePath, true);
        try
        {
            sw.WriteLine(label);
            sw.WriteLine();

            try
            {
                // Log to file with proper indentation
                string formattedData = XElement.Parse(serializedData).ToString(SaveOptions.None);
                sw.WriteLine(formattedData);
                sw.WriteLine();
                sw.WriteLine();
            }
            catch (Exception e)
            {
                sw.WriteLine("Error formatting log xml: " + e.Message + " (see the .NET Fdt log file for more information)");
            }
        }
        finally
        {
            sw.Close();
        }
    }

    public void WriteLine(string message)
    {
        if (!string.IsNullOrEmpty(_logFilePath))
        {
            lock (_logFilePath)
            {
                // Every message is followed by a blank line, so WriteLine(String.Empty) leaves two
                // empty lines between entries.
                StreamWriter sw = new StreamWriter(_logFilePath, true);
                try
                {
                    sw.WriteLine(message);
                    sw.WriteLine();
                }
                finally
                {
                    sw.Close();
                }
            }
        }
    }

    /// <summary>
    /// Walks the exception chain from the outermost exception inward, writing the type, the message
    /// and any stack trace for each, with an "Inner Exception:" header between levels.
    /// </summary>
    public void LogException(Exception e)
    {
        // As in WriteLine, the file is opened inside the lock.
        lock (_logFilePath)
        {
            using (var streamWriter = new StreamWriter(_logFilePath, true))
            {
                    streamWriter.WriteLine("Exception occurred:");
                    streamWriter.WriteLine();
                    streamWriter.WriteLine("Exception stack:");

                    while (e != null)
                    {
                        streamWriter.WriteLine("Type: " + e.GetType().Name);
                        streamWriter.WriteLine("Message: " + e.Message);
                        if (!String.IsNullOrEmpty(e.StackTrace))
                        {
                            streamWriter.WriteLine("StackTrace of Exception \"" + e.Message);
                            streamWriter.WriteLine(e.StackTrace);
                        }

                        e = e.InnerException;
                        if (e != null)
                        {
                            streamWriter.WriteLine();
                            streamWriter.WriteLine("Inner Exception:");
                        }
                    }

                    streamWriter.WriteLine();
                    streamWriter.WriteLine("End of exception stack.");
            }
        }
    }
}
