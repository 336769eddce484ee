using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using BasicComponents.BasicDeviceModel.Parameter.XSDPersistence;
using BasicComponents.BaseServices;

namespace BasicComponents.BasicDeviceModel.Parameter
{
    /// <summary>
    /// Represents the data of a device used within a dataPackage.
    /// </summary>
    internal class DataPackage : IDataPackage, IPersistable
    {
        /// <summary>
        /// Element and attribute names must match the PersistedDataPackage types used by
        /// XmlSerializer when loading.
        /// </summary>
        private const string DataPackageItemElement = "PersistedDataPackageItem";
        private const string DataPackageItemIdAttribute = "id";
        private const string DataPackageItemValueAttribute = "value";
        private const string DataPackageElement = "PersistedDataPackage";
        private const string DataPackageIdAttribute = "id";
        private const string PersistenceFormatAttribute = "persistenceFormat";
        /// <summary>
        /// Files in format 1.0 use underscore ids and are migrated on load; saving always writes
        /// 2.0.
        /// </summary>
        private const string PersistenceFormatV10 = "1.0";
        private const string CurrentPersistenceFormat = "2.0";
        private readonly DataPackageItemCollection _dataPackageItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPackage"/> class.
        /// </summary>
        /// <param name="dataPackageId">The id of the dataPackage.</param>
        public DataPackage(string dataPackageId)
        {
            DataPackageId = dataPackageId;
            _dataPackageItems = new DataPackageItemCollection();
        }
        /// <summary>
        /// Gets or sets the data package ID. This property should *not* change after
        /// its first value is assigned, because other objects may keep references to
        /// this ID, assuming that it will not change for the lifetime of the object.
        /// </summary>
        /// <value>
        /// The data package ID.
        /// </value>
        public string DataPackageId { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty
        {
            get
            {
                foreach (IDataPackageItem dataPackageItem in _dataPackageItems)
                {
                    if (dataPackageItem.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the data package item with the specified id.
        /// </summary>
        public IDataPackageItem this[string id]
        {
            get
            {
                foreach (IDataPackageItem thisItem in _dataPackageItems)
                {
                    // Returns the first item with that id, or null when none matches.
                    if (((DataPackageItem)thisItem).Id == id)
                    {
                        return thisItem;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Represents an event handler for the <see cref="IDataPackage.ContentDirty"/> event.
        /// </summary>
        public event EventHandler ContentDirty;


        //IPersistable

        /// <summary>
        /// Gets the Id of the DataPackage which is used when writing it to string/file format.
        /// This will always be the DataPackageId.
        /// </summary>
        /// <value>The Id of the DataPackage.</value>
        public string Id
        {
            get { return this.DataPackageId; }
        }

        /// <summary>
        /// Gets a value indicating whether content of any data package item is dirty.
        /// </summary>
        /// <value><c>true</c> if one of the data package items is dirty; otherwise, <c>false</c>.</value>
        public bool IsContentDirty
        {
            get
            {
                // Checks IsDirty of each item rather than IsContentDirty, so it matches IsDirty
                // above.
                foreach (IDataPackageItem dataPackageItem in _dataPackageItems)
                {
                    if (dataPackageItem.IsDirty)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Loads a DataPackage from a string. If no content is available, the default values will be set.
        /// </summary>
        /// <param name="data">The string to get the DataPackage content from.</param>
        public void LoadContentFromString(string data)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(data);

                // DTDs are prohibited and no resolver is used, so the XML cannot pull in external
                // content.
                using (XmlReader xmlReader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                {
                    //this ensures that the stringReader gets disposed by the using statement
                    stringReader = null;

                    var serializer = new XmlSerializer(typeof(PersistedDataPackage));
                    var persistedDataPackage = (PersistedDataPackage)serializer.Deserialize(xmlReader);
                    // Only an exact "1.0" format string triggers id migration.
                    var isTildePersistenceFormatV10 = persistedDataPackage.persistenceFormat.Equals(PersistenceFormatV10);
                    foreach (PersistedDataPackagePersistedDataPackageItem persistedDataPackageItem in
                        persistedDataPackage.PersistedDataPackageItem)
                    {
                        var originalId = persistedDataPackageItem.id;

                        //Ids of the 1.0 format are migrated from underscore to tilde based ids
                        if (isTildePersistenceFormatV10)
                        {
                            persistedDataPackageItem.id = IdHelper.MigrateStructuredIdToTilde(persistedDataPackageItem.id);
                        }
                        // Every item whose id matches is loaded; ids not present in the package
                        // are skipped silently.
                        bool itemFound = LoadSingleItemFromString(persistedDataPackageItem);

                        //If no item was found with the migrated Id fallback to the original Id
                        if (isTildePersistenceFormatV10 && !itemFound)
                        {
                            // Restoring the original id covers 1.0 ids that looked structured but
                            // were stored unchanged in the package.
                            persistedDataPackageItem.id = originalId;
                            LoadSingleItemFromString(persistedDataPackageItem);
                        }
                    }
                }
            }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Dispose();
                }
            }
        }

        /// <summary>
        /// Resets the content dirty state of all dataPackageItems
        /// </summary>
        public void ResetDirty()
        {
            foreach (DataPackageItem dataPackageItem in _dataPackageItems)
            {
                dataPackageItem.ResetDirty();
            }
        }

        /// <summary>
        /// Saves the content of the DataPackage to a string format.
        /// </summary>
        /// <returns>DataPackage content in a string format.</returns>
        public string SaveContentToString()
        {
            return PersistData();
        }

        /// <summary>
        /// Registers an dataPackageItem with the dataPackage
        /// </summary>
        /// <param name="dataPackageItem">the dataPackageItem</param>
        /// <param name="id">id of the dataPackageItem</param>
        internal void Add(IDataPackageItem dataPackageItem, string id)
        {
            var dp = (DataPackageItem)dataPackageItem;
            dp.Id = id;
            // Duplicate ids are not checked; loading then writes the same value to every item with
            // that id.
            _dataPackageItems.Add(dp);
            // Item content changes are forwarded as this package's ContentDirty event.
            dp.ContentDirty += SignalContentDirty;
        }

        /// <summary>
        /// Loads the single item from string.
        /// </summary>
        /// <param name="persistedItem">The persisted item.</param>
        private bool LoadSingleItemFromString(PersistedDataPackagePersistedDataPackageItem persistedItem)
        {
            bool sucess = false;
            foreach (DataPackageItem dataPackageItem in _dataPackageItems)
            {
                if (dataPackageItem.Id == persistedItem.id)
                {
                    dataPackageItem.LoadContentFromString(persistedItem.value);
                    sucess = true;
                }
            }
            return sucess;
        }

        /// <summary>
        /// Persists the complete dataPackage data.
        /// </summary>
        /// <returns>the current data in a string format.</returns>
        private string PersistData()
        {
            var dataPackageDocument = new XmlDocument();
            
            XmlElement dataPackageElement = dataPackageDocument.CreateElement(DataPackageElement);
            XmlAttribute idAttribute = dataPackageDocument.CreateAttribute(DataPackageIdAttribute);
            idAttribute.Value = DataPackageId;

            dataPackageElement.Attributes.Append(idAttribute);

            XmlAttribute persistFormatAttribute = dataPackageDocument.CreateAttribute(PersistenceFormatAttribute);
            persistFormatAttribute.Value = CurrentPersistenceFormat;

            dataPackageElement.Attributes.Append(persistFormatAttribute);

            dataPackageDocument.AppendChild(dataPackageElement);

            foreach (var dataPackageItem in _dataPackageItems)
            {
                XmlElement dataPackageItemElement = dataPackageDocument.CreateElement(DataPackageItemElement);

                XmlAttribute dataPackageItemIdAttribute = dataPackageDocument.CreateAttribute(DataPackageItemIdAttribute);
                var dp = (DataPackageItem)dataPackageItem;
                dataPackageItemIdAttribute.Value = dp.Id;

                dataPackageItemElement.Attributes.Append(dataPackageItemIdAttribute);

                XmlAttribute dataPackageItemValueAttribute = dataPackageDocument.CreateAttribute(DataPackageItemValueAttribute);
                dataPackageItemValueAttribute.Value = dp.SaveContentToString();

                dataPackageItemElement.Attributes.Append(dataPackageItemValueAttribute);

                dataPackageElement.AppendChild(dataPackageItemElement);
            }

            StringWriter stringWriter = null;
            try
            {
                stringWriter = new StringWriter(CultureInfo.InvariantCulture);
                // Kept so the text can still be read after stringWriter is set to null for
                // disposal.
                StringWriter stringWriterLocal = stringWriter;

                using (XmlWriter xmlWriter = new XmlTextWriter(stringWriter))
                {
                    // this ensures that the stringWriter gets disposed by the using statement
                    stringWriter = null;

                    // collect the data
                    dataPackageDocument.WriteTo(xmlWriter);
                    // Read inside the using block, before the writer is disposed.
                    return stringWriterLocal.ToString();
                }
            }
            finally
            {
                if (stringWriter != null)
                {
                    stringWriter.Dispose();
                }
            }
        }

        /// <summary>
        /// Signals the ContentDirty event to subscribers.
        /// </summary>
        /// <param name="sender">The dataPackageItem causing the event</param>
        /// <param name="e">emptys arguments</param>
        private void SignalContentDirty(object sender, EventArgs e)
        {
            if (this.ContentDirty != null)
            {
                ContentDirty(this, new EventArgs());
            }
        }
    }
}
