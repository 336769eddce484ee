/*
 * Writes named, typed values as XML in the form that PWDataReader parses, into a stream the writer
 * takes over. The first AddData call writes the document start, an open PWData root and a
 * PWDataHeader carrying the constructor's name and version. Each AddData then appends one
 * PWDataItem element whose dataType attribute is an enumPWDatatype member name and whose Value
 * child holds the text. Byte arrays, icons and bitmaps are stored as base64 wrapped by
 * FormatString. Dispose or Close ends the root, flushes and closes the stream, so the output is
 * complete only after one of them runs.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Xml;
using QuaneVel;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

namespace IxmeLix5.Resources {
    /// <summary>
    /// class for writing data
    /// </summary>
    public class PWDataWriter : IDisposable {
        /// <summary>
        /// Target stream; Dispose(true) closes it, so the writer owns it.
        /// </summary>
        private Stream m_Stream;
        /// <summary>
        /// Created lazily by InitializeWriter; null means no header or item has been written yet.
        /// </summary>
        private XmlTextWriter m_Xml;
        private int m_Disposed;
        private string m_Name = "";
        private string m_Version = "";

        /// <summary>
        /// Nothing is written yet; a writer disposed without any AddData call leaves the stream
        /// empty.
        /// </summary>
        public PWDataWriter(Stream stream, String name, String version) {
            this.m_Stream = stream;
            this.m_Name = name;
            this.m_Version = version;
        }
        ~PWDataWriter() {
            this.Dispose(false);
        }
        /// <summary>
        /// Exchange makes only the first call run Dispose(true), so the root end tag is written
        /// once.
        /// </summary>
        public void Dispose() {
            if (Interlocked.Exchange(ref this.m_Disposed, 1) == 0) {
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }
        }
        /// <summary>
        /// Only the explicit Dispose path ends the root element and closes the XML writer and the
        /// stream. The finalizer path writes nothing, so the root is closed only through Dispose or
        /// Close.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                if (this.m_Xml != null) {
                    this.m_Xml.WriteEndElement();
                    this.m_Xml.Flush();
                    this.m_Xml.Close();
                }
                if (this.m_Stream != null) {
                    this.m_Stream.Close();
                }
            }
            this.m_Xml = null;
            this.m_Stream = null;
        }
        /// <summary>
        /// Returns false once disposed, which turns every AddData into a no-op; otherwise it writes
        /// the preamble on first use. The header element is closed at once while the root stays
        /// open for the items.
        /// </summary>
        private bool InitializeWriter() {
            bool hresult = false;
            if (this.m_Disposed == 0) {
                hresult = true;

                #region initialize writer
                if (this.m_Xml == null) {
                    this.m_Xml = new XmlTextWriter(this.m_Stream, Encoding.UTF8);
                    this.m_Xml.Formatting = Formatting.Indented;
                    this.m_Xml.WriteStartDocument();
                    this.m_Xml.WriteStartElement(Consts.CELEMENT_ROOT);
                    this.m_Xml.WriteStartElement(Consts.CELEMENT_HEADER);
                    this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, this.m_Name);
                    this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_VERSION, this.m_Version);
                    this.m_Xml.WriteEndElement();
                }
                #endregion
            }
            return hresult;
        }
        /// <summary>
        /// Base64 text of 80 characters or fewer is returned unwrapped. Longer text is split into
        /// 80-character lines, each preceded by CRLF and eight spaces, with a final CRLF after the
        /// last line. For example, 200 characters give chunks at 0 and 80 inside the loop, then the
        /// 40-character tail at 160. The loop stops 80 short of the end, so the tail is always 1 to
        /// 80 characters and never empty. The capacity scales the length by 110/80 to allow for the
        /// line prefixes.
        /// </summary>
        public static string FormatString(byte[] data) {
            string hresult = Convert.ToBase64String(data);
            if(hresult.Length <= 80) {
                return hresult;
            }
            StringBuilder temp = new StringBuilder((int) (((uint)hresult.Length *110) /80));
            int d;
            for(d=0; d<hresult.Length-80; d+=80) {
                temp.Append("\r\n        ");
                temp.Append(hresult, d, 80);
            }
            temp.Append("\r\n        ");
            temp.Append(hresult, d, hresult.Length-d);
            temp.Append("\r\n");
            return temp.ToString();
        }
        /// <summary>
        /// Every AddData overload writes the same shape, e.g. &lt;PWDataItem name="n"
        /// dataType="PWString"&gt;&lt;Value&gt;text&lt;/Value&gt;&lt;/PWDataItem&gt;, and does
        /// nothing after disposal; WriteFullEndElement keeps an explicit &lt;/Value&gt; end tag
        /// even for empty text.
        /// </summary>
        public void AddData(String name, String value) {
            if (this.InitializeWriter()) {
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWString.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                this.m_Xml.WriteString(value);
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        public void AddData(String name, int value) {
            if (this.InitializeWriter()) {
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWInt32.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                this.m_Xml.WriteString(value.ToString());
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        public void AddData(String name, DateTime value) {
            if (this.InitializeWriter()) {
                // Formatted with the invariant converter, matching the reader's
                // ConvertFromInvariantString.
                TypeConverter typeConverter = TypeDescriptor.GetConverter(value.GetType());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWDate.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                this.m_Xml.WriteString(typeConverter.ConvertToInvariantString(value));
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        public void AddData(String name, bool value) {
            if (this.InitializeWriter()) {
                TypeConverter typeConverter = TypeDescriptor.GetConverter(value.GetType());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWBoolean.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                this.m_Xml.WriteString(typeConverter.ConvertToInvariantString(value));
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        /// <summary>
        /// The value must not be null, because FormatString passes it straight to
        /// Convert.ToBase64String.
        /// </summary>
        public void AddData(String name, byte[] value) {
            if (this.InitializeWriter()) {
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWByteArray.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                this.m_Xml.WriteString(PWDataWriter.FormatString(value));
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        public void AddData(String name, Icon value) {
            if (this.InitializeWriter()) {
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWIcon.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                // A null icon is written as empty content, which the reader turns back into a null
                // entry; otherwise the icon is serialized with BinaryFormatter and wrapped as
                // base64.
                if (value != null) {
                    MemoryStream stream1 = new MemoryStream();
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(stream1, value);
                    this.m_Xml.WriteString(PWDataWriter.FormatString(stream1.ToArray()));
                }
                else {
                    this.m_Xml.WriteString("");
                }
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        /// <summary>
        /// Same scheme as the Icon overload, tagged with the PWBitmap type code.
        /// </summary>
        public void AddData(String name, Bitmap value) {
            if (this.InitializeWriter()) {
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWBitmap.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                if (value != null) {
                    MemoryStream stream1 = new MemoryStream();
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Serialize(stream1, value);
                    this.m_Xml.WriteString(PWDataWriter.FormatString(stream1.ToArray()));
                }
                else {
                    this.m_Xml.WriteString("");
                }
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        public void AddData(String name, long value) {
            if (this.InitializeWriter()) {
                this.m_Xml.WriteStartElement(Consts.CELEMENT_DATA);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_NAME, name);
                this.m_Xml.WriteAttributeString(Consts.CATTRIBUTE_DATATYPE, enumPWDatatype.PWInt64.ToString());
                this.m_Xml.WriteStartElement(Consts.CELEMENT_VALUE);
                this.m_Xml.WriteString(value.ToString());
                this.m_Xml.WriteFullEndElement();
                this.m_Xml.WriteEndElement();
            }
        }
        /// <summary>
        /// Same as Dispose: finishes the document and closes the stream.
        /// </summary>
        public void Close() {
            this.Dispose();
        }
    }

}
