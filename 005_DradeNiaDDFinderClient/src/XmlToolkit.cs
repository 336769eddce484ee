/*
 * Reads, writes and compares objects as DataContractSerializer XML. Each method opens its own
 * stream, passes it to a new serializer for T, and closes it in a finally block, so the stream is
 * released even when serialization throws. IsEqual compares objects by their serialized bytes, not
 * by their members.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

namespace DradeNia.DDFinderClient
{
    public class XmlToolkit
    {
        /// <summary>
        /// Opens the file read-only and returns the deserialized object; a missing file or XML that
        /// does not fit T ends in an exception, after the stream has been closed.
        /// </summary>
        public static T DeserializeObjectFromFile<T>(string inputXmlFilePath) where T : class
        {
            FileStream fileStream = null;

            try
            {
                fileStream = new FileStream(inputXmlFilePath, FileMode.Open, FileAccess.Read);
                var serializer = new DataContractSerializer(typeof(T));
                return (T)serializer.ReadObject(fileStream);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        /// <summary>
        /// Two objects count as equal when their serialized XML is byte-for-byte identical, so
        /// members that are not serialized play no part in the result.
        /// </summary>
        public static bool IsEqual<T>(T firstObject, T secondObject) where T : class
        {
            MemoryStream firstStream = null;
            MemoryStream secondStream = null;

            try
            {
                var serializer = new DataContractSerializer(typeof(T));

                firstStream = new MemoryStream();
                serializer.WriteObject(firstStream, firstObject);

                secondStream = new MemoryStream();
                serializer.WriteObject(secondStream, secondObject);

                firstStream.Position = 0;
                secondStream.Position = 0;

                var firstData = firstStream.ToArray();
                var secondData = secondStream.ToArray();

                // A length difference already rules out equality, and this check keeps the loop
                // below from indexing past the end of the shorter array.
                if (firstData.Length != secondData.Length)
                {
                    return false;
                }

                for (int i = 0; i < firstData.Length; i++)
                {
                    if (firstData[i] != secondData[i])
                        return false;
                }

                return true;
            }
            finally
            {
                if (firstStream != null)
                    firstStream.Close();

                if (secondStream != null)
                    secondStream.Close();
            }
        }

        public static void SerializeObjectToFile<T>(T objectToSerialize, string outputXmlFilePath) where T : class
        {
            FileStream savingFileStream = null;

            try
            {
                // FileMode.Create overwrites any existing file at this path.
                savingFileStream = new FileStream(outputXmlFilePath, FileMode.Create);
                XmlWriter xmlWriter = null;

                try
                {
                    var settings = new XmlWriterSettings
                    {
                        Indent = true,
                        NewLineChars = "\r\n"
                    };

                    xmlWriter = XmlWriter.Create(savingFileStream, settings);
                    var serializer = new DataContractSerializer(typeof(T));
                    serializer.WriteObject(xmlWriter, objectToSerialize);
                }
                finally
                {
                    // The writer is closed before the file stream so that its buffered output is
                    // flushed into the stream while the stream is still open.
                    if (xmlWriter != null)
                        xmlWriter.Close();
                }
            }
            finally
            {
                if (savingFileStream != null)
                    savingFileStream.Close();
            }
        }
    }
}
