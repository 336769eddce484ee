/*
 * Loads a named, versioned set of typed values from an XML stream and returns them by name.
 * Nothing is read until the first IsValid or GetValue call. That call runs InitializeReader once,
 * parsing every data item into a hashtable keyed by item name; later calls only look values up.
 * Items whose dataType matches an enumPWDatatype member name are converted to that type, and Icon
 * and Bitmap items are deserialized from base64 through a binder that admits only a few drawing
 * types. If no header element is found and ResX support was requested, the same stream is rewound
 * and read as a ResX resource file instead.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Collections;
using System.Xml;
using System.Reflection;
using QuaneVel;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace IxmeLix5.Resources {
    /// <summary>
    /// class for reading data
    /// </summary>
    public class PWDataReader : IDisposable {
        /// <summary>
        /// Source stream; the reader reads it and, in the ResX path, seeks it, but never closes it,
        /// so the caller keeps ownership.
        /// </summary>
        private Stream m_Stream;
        /// <summary>
        /// 0 while live, 1 once Dispose has run; both the Interlocked.Exchange in Dispose and the
        /// check in InitializeReader use it.
        /// </summary>
        private int m_Disposed;
        /// <summary>
        /// Item name to parsed value; null means nothing has been parsed yet, and once assigned it
        /// is never parsed again, so its contents are fixed by the first load.
        /// </summary>
        private Hashtable m_ReaderData;
        /// <summary>
        /// Set when a PWDataHeader element is seen or the ResX fallback opened; IsValid reports it.
        /// </summary>
        private bool m_ValidData;
        /// <summary>
        /// Only when true may InitializeReader fall back to ResX parsing.
        /// </summary>
        private bool m_SupportResXReader;
        /// <summary>
        /// Filled from the header's name attribute; GetAttribute returns null when the attribute is
        /// absent, so this can become null.
        /// </summary>
        private string m_Name = "";
        private string m_Version = "";

        /// <summary>
        /// Loading is deferred: the constructor only stores the stream, so nothing about the stream
        /// is checked here.
        /// </summary>
        public PWDataReader(Stream stream) {
            this.m_Stream = stream;
        }
        public PWDataReader(Stream stream, bool supportresxreader) {
            this.m_Stream = stream;
            this.m_SupportResXReader = supportresxreader;
        }
        /// <summary>
        /// The finalizer path calls Dispose(false), which only drops references.
        /// </summary>
        ~PWDataReader() {
            this.Dispose(false);
        }
        /// <summary>
        /// Exchange sets the flag and returns the old value, so only the first of several calls,
        /// even concurrent ones, runs Dispose(true) and suppresses finalization.
        /// </summary>
        public void Dispose() {
            if (Interlocked.Exchange(ref this.m_Disposed, 1) == 0) {
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }
        }
        /// <summary>
        /// On both the Dispose and the finalizer path this only drops the table and the stream
        /// reference; the stream itself is not closed.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            this.m_ReaderData = null;
            this.m_Stream = null;
        }
        /// <summary>
        /// Triggers loading. Returns false after disposal, and also when the stream had neither a
        /// PWDataHeader element nor a usable ResX form. Items can still be loaded when this is
        /// false, because parsing does not require the header.
        /// </summary>
        public bool IsValid() {
            bool hresult = false;
            if (this.InitializeReader()) {
                hresult = this.m_ValidData;
            }
            return hresult;
        }
        /// <summary>
        /// Every GetValue overload follows one pattern: value starts as the default so the out
        /// parameter is always set. True is returned only when the name exists and the stored
        /// object has exactly the requested type; for example, a PWInt32 item asked for as a string
        /// yields defvalue and false.
        /// </summary>
        public bool GetValue(String name, out String value, String defvalue) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is string) {
                        value = (string) item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        /// <summary>
        /// Unlike the other overloads this one takes no default: value is null when the name is
        /// missing, when the item is not a byte array, or after disposal.
        /// </summary>
        public bool GetValue(String name, out byte[] value) {
            bool hresult = false;
            value = null;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is byte[]) {
                        value = (byte[])item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        public bool GetValue(String name, out DateTime value, DateTime defvalue) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is DateTime) {
                        value = (DateTime)item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        public bool GetValue(String name, out bool value, bool defvalue) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is bool) {
                        value = (bool)item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        /// <summary>
        /// Matches a boxed int only: a PWInt64 item holding 5 is stored as a long, so this returns
        /// false and leaves value at defvalue rather than narrowing it.
        /// </summary>
        public bool GetValue(String name, out int value, int defvalue) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is int) {
                        value = (int)item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        public bool GetValue(String name, out long value, long defvalue) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is long) {
                        value = (long)item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        /// <summary>
        /// Icon and Bitmap items written empty are stored as null, and null fails the type test, so
        /// those names return the default and false.
        /// </summary>
        public bool GetValue(String name, out Icon value, Icon defvalue) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is Icon) {
                        value = (Icon)item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        public bool GetValue(String name, out Bitmap value, Bitmap defvalue) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if (item is Bitmap) {
                        value = (Bitmap)item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        /// <summary>
        /// With supportenumtype true, a boxed enum, which can come from a ResX entry, is also
        /// accepted and unboxed to int. That unboxing succeeds only when the enum's underlying type
        /// is int and throws InvalidCastException otherwise.
        /// </summary>
        public bool GetValue(String name, out int value, int defvalue, bool supportenumtype) {
            bool hresult = false;
            value = defvalue;
            if (this.InitializeReader()) {
                if (this.m_ReaderData.ContainsKey(name)) {
                    object item = this.m_ReaderData[name];
                    if ((item is int) || ((item is Enum) && supportenumtype)) {
                        value = (int)item;
                        hresult = true;
                    }
                }
            }
            return hresult;
        }
        /// <summary>
        /// Name and Version do not trigger loading; before the first IsValid or GetValue call they
        /// return the initial empty strings.
        /// </summary>
        public string Name {
            get { return this.m_Name; }
        }
        public string Version {
            get { return this.m_Version; }
        }
        /// <summary>
        /// Same as Dispose; the stream stays open.
        /// </summary>
        public void Close() {
            this.Dispose();
        }

        /// <summary>
        /// Restricts deserialization to the drawing types stored in data items
        /// </summary>
        private sealed class DrawingTypeBinder : SerializationBinder {
            /// <summary>
            /// BinaryFormatter calls this for each type in the stream, and the resolver below calls
            /// it too. It compares only the full type name and ignores assemblyName. Any type other
            /// than Icon, Bitmap or Size throws SerializationException, which aborts the whole
            /// deserialization.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName) {
                if (typeName == typeof(Icon).FullName) return typeof(Icon);
                if (typeName == typeof(Bitmap).FullName) return typeof(Bitmap);
                if (typeName == typeof(Size).FullName) return typeof(Size);
                throw new SerializationException(typeName);
            }
        }

        /// <summary>
        /// Resolves the types named in a resource file: simple values as they are, all others through the DrawingTypeBinder
        /// </summary>
        private sealed class DrawingTypeResolver : ITypeResolutionService {
            public Type GetType(string name) { return this.GetType(name, false, false); }
            public Type GetType(string name, bool throwOnError) { return this.GetType(name, throwOnError, false); }
            /// <summary>
            /// Type.GetType is tried first without throwing, and a resolved type that is primitive,
            /// an enum, string, DateTime or byte[] is returned directly. Any other name is split at
            /// its first comma into type and assembly parts and passed to the binder. For example,
            /// "System.Drawing.Bitmap, System.Drawing" gives type name "System.Drawing.Bitmap". The
            /// binder throws for unlisted types regardless of throwOnError.
            /// </summary>
            public Type GetType(string name, bool throwOnError, bool ignoreCase) {
                Type type = Type.GetType(name, false, ignoreCase);
                if (type != null && (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(byte[]))) return type;
                int comma = name.IndexOf(',');
                return new DrawingTypeBinder().BindToType(comma < 0 ? "" : name.Substring(comma + 1).Trim(), comma < 0 ? name : name.Substring(0, comma));
            }
            /// <summary>
            /// Assembly requests are not served: each returns null, and ReferenceAssembly does
            /// nothing.
            /// </summary>
            public Assembly GetAssembly(AssemblyName name) { return null; }
            public Assembly GetAssembly(AssemblyName name, bool throwOnError) { return null; }
            public string GetPathOfAssembly(AssemblyName name) { return null; }
            public void ReferenceAssembly(AssemblyName name) { }
        }

        /// <summary>
        /// Initialize data readers
        /// </summary>
        private bool InitializeReader() {
            // Returns false only once disposed. Otherwise it returns true whether or not parsing
            // found anything, so callers then depend on the table contents and m_ValidData.
            bool hresult = false;
            if (this.m_Disposed == 0) {
                hresult = true;

                // The table is assigned before parsing starts. If parsing throws, the exception
                // reaches the caller, and later calls see a non-null, partly filled table and do
                // not parse again.
                if (this.m_ReaderData == null) {
                    this.m_ReaderData = new Hashtable();

                    // A failure to construct the XML reader is swallowed and leaves the table
                    // empty; errors raised later by Read are not caught here.
                    XmlTextReader reader = null;
                        try {
                            reader = new XmlTextReader(this.m_Stream);
                        }
                        catch {
                            reader = null;
                        }
                        if(reader != null) {
                            string type = "";
                            string name = "";
                            string data = "";
                                // With no resolver, external resources are not fetched;
                                // whitespace-only nodes are skipped.
                                reader.XmlResolver = null;
                                reader.WhitespaceHandling = WhitespaceHandling.None;
                                // Adding the names to the name table atomizes them up front; the
                                // switch below still compares LocalName by string value.
                                reader.NameTable.Add(Consts.CELEMENT_ROOT);
                                reader.NameTable.Add(Consts.CELEMENT_HEADER);
                                reader.NameTable.Add(Consts.CELEMENT_DATA);
                                reader.NameTable.Add(Consts.CELEMENT_VALUE);
                                reader.NameTable.Add(Consts.CATTRIBUTE_NAME);
                                reader.NameTable.Add(Consts.CATTRIBUTE_DATATYPE);
                                reader.NameTable.Add(Consts.CATTRIBUTE_VERSION);

                            while (reader.Read()) {

                                if(reader.NodeType == XmlNodeType.Element) {
                                    switch(reader.LocalName) {
                                        // A header only records Name and Version and marks the
                                        // data valid. It may appear anywhere in the document, and
                                        // a later header overwrites an earlier one.
                                        case Consts.CELEMENT_HEADER: this.m_Name = reader.GetAttribute(Consts.CATTRIBUTE_NAME);
                                                                     this.m_Version = reader.GetAttribute(Consts.CATTRIBUTE_VERSION);
                                                                     this.m_ValidData = true;
                                                                     break;
                                        case Consts.CELEMENT_DATA:   name = reader.GetAttribute(Consts.CATTRIBUTE_NAME);
                                                                     // continue applies to the while loop, so an item
                                                                     // without a name attribute is skipped before its
                                                                     // content is read.
                                                                     if (name == null) continue;
                                                                     // The dataType text is compared with enum member
                                                                     // names such as "PWInt32". A missing or unknown
                                                                     // dataType matches no branch, so the item's content
                                                                     // is consumed but nothing is stored.
                                                                     type = reader.GetAttribute(Consts.CATTRIBUTE_DATATYPE);
                                                                     // ReadElementString consumes the item element and
                                                                     // returns its content as a string.
                                                                     data = reader.ReadElementString();
                                                                     if (type == enumPWDatatype.PWInt32.ToString()) {
                                                                         // Hashtable.Add throws ArgumentException for a name
                                                                         // already present, so item names must be unique
                                                                         // within the stream. Convert.ToInt32 throws
                                                                         // FormatException or OverflowException for text that
                                                                         // is not an in-range Int32.
                                                                         this.m_ReaderData.Add(name, Convert.ToInt32(data));
                                                                     }
                                                                     else if (type == enumPWDatatype.PWInt64.ToString()) {
                                                                         this.m_ReaderData.Add(name, Convert.ToInt64(data));
                                                                     }
                                                                     else if (type == enumPWDatatype.PWBoolean.ToString()) {
                                                                         TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(bool));
                                                                         // The invariant converters match the writer, which
                                                                         // formats bools and dates with
                                                                         // ConvertToInvariantString, so the text round-trips
                                                                         // regardless of the machine's culture.
                                                                         this.m_ReaderData.Add(name, typeConverter.ConvertFromInvariantString(data));
                                                                     }
                                                                     else if(type == enumPWDatatype.PWDate.ToString()) {
                                                                         TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(DateTime));
                                                                         this.m_ReaderData.Add(name, typeConverter.ConvertFromInvariantString(data));
                                                                     }
                                                                     else if (type == enumPWDatatype.PWString.ToString()) {
                                                                         this.m_ReaderData.Add(name, data);
                                                                     }
                                                                     else if(type == enumPWDatatype.PWByteArray.ToString()) {
                                                                         // FromBase64String ignores the line breaks and
                                                                         // spaces that FormatString inserts when wrapping
                                                                         // long data.
                                                                         this.m_ReaderData.Add(name, Convert.FromBase64String(data));
                                                                     }
                                                                     else if (type == enumPWDatatype.PWIcon.ToString()) {
                                                                         // Empty content is how the writer records a null
                                                                         // Icon, and it is stored as null; otherwise the
                                                                         // base64 bytes are deserialized with the binder
                                                                         // restricting which types may appear.
                                                                         if (data != "") {
                                                                             BinaryFormatter binaryFormatter = new BinaryFormatter();
                                                                             binaryFormatter.Binder = new DrawingTypeBinder();
                                                                             MemoryStream stream1 = new MemoryStream(Convert.FromBase64String(data));
                                                                             this.m_ReaderData.Add(name, binaryFormatter.Deserialize(stream1));
                                                                         }
                                                                         else {
                                                                             this.m_ReaderData.Add(name, null);
                                                                         }
                                                                     }
                                                                     else if (type == enumPWDatatype.PWBitmap.ToString()) {
                                                                         if (data != "") {
                                                                             BinaryFormatter binaryFormatter = new BinaryFormatter();
                                                                             binaryFormatter.Binder = new DrawingTypeBinder();
                                                                             MemoryStream stream1 = new MemoryStream(Convert.FromBase64String(data));
                                                                             this.m_ReaderData.Add(name, binaryFormatter.Deserialize(stream1));
                                                                         }
                                                                         else {
                                                                             this.m_ReaderData.Add(name, null);
                                                                         }
                                                                     }
                                                                     break;
                                    }
                                }
                            }

                            // The ResX fallback runs only when no PWDataHeader was found and the
                            // caller enabled it. It fills the same table, so items already added
                            // by the first pass stay, and a repeated key throws.
                            if (!this.m_ValidData && this.m_SupportResXReader) {
                                ResXResourceReader resReader = null;
                                try {
                                    // The first pass consumed the stream, so it is rewound here.
                                    // On a non-seekable stream Seek throws; the exception is
                                    // caught and the fallback is skipped.
                                    this.m_Stream.Seek(0, SeekOrigin.Begin);
                                    resReader = new ResXResourceReader(this.m_Stream, new DrawingTypeResolver());
                                }
                                catch {
                                    resReader = null;
                                }
                                if (resReader != null) {
                                    // There is no PWDataHeader to take them from, so Name becomes
                                    // the reader object's ToString() text and Version is fixed at
                                    // "0".
                                    this.m_Name = resReader.ToString();
                                    this.m_Version = "0";

                                    // Only the seek and the construction are inside the try.
                                    // Exceptions raised while enumerating entries, such as the
                                    // binder's SerializationException for a disallowed type, reach
                                    // the caller with the table partly filled.
                                    foreach (DictionaryEntry entry in resReader) {
                                        this.m_ReaderData.Add(entry.Key, entry.Value);
                                    }
                                    
                                    // Set even when the file yields no entries.
                                    this.m_ValidData = true;
                                }
                            }
                        }
                }
            }
            return hresult;
        }
     }
}
