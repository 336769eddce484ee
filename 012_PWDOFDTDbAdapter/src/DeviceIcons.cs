using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using OEMFDTContainer.Runtime.Callbacks;
using IxmeLix5;
using OEMFDTContainer.Runtime.Exceptions;

namespace PWDO_FDT.DbAdapter
{
    /// <summary>
    /// A collection of icons for one device type (DTM).
    /// </summary>
    internal class DeviceIcons : clsBase
    {
        /// <summary>
        /// The file name of the device-icon map file.
        /// </summary>
        private const string MapFileName = "IconId.map";

        /// <summary>
        /// The device-type the icons belong to.
        /// </summary>
        private readonly Guid m_TypeInfoId;

        /// <summary>
        /// The base folder to store the icons in.
        /// </summary>
        private readonly string m_BaseFolder;

        /// <summary>
        /// Maps icon ids to file names.
        /// </summary>
        private readonly Dictionary<string, string> m_IconMap;

        /// <summary>
        /// The collection of icons.
        /// </summary>
        private readonly List<DTMCatalogIcon> m_Icons;

        /// <summary>
        /// A language provider to get language correct descriptions.
        /// </summary>
        private clsLanguage m_Language;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceIcons"/> class.
        /// </summary>
        /// <param name="language">The language provider to use.</param>
        /// <param name="iconPath">The path where the icons shall be stored.</param>
        /// <param name="typeInfoId">The device-type of these icons.</param>
        public DeviceIcons(clsLanguage language, string iconPath, Guid typeInfoId)
        {
            // Create folders, if necessary.
            if (!Directory.Exists(iconPath))
            {
                // Only the common icon folder is created here; the per-device folder is created
                // when saving.
                Directory.CreateDirectory(iconPath);
                clsFile.AllowAllAccess(iconPath);
            }

            m_Language = language;
            m_TypeInfoId = typeInfoId;
            // Form the device-type folder.
            m_BaseFolder = Path.Combine(iconPath, m_TypeInfoId.ToString("D"));
            m_IconMap = new Dictionary<string, string>();
            m_Icons = new List<DTMCatalogIcon>();
        }

        protected override bool Dispose(bool disposing)
        {
            m_Language = null;
            
            return base.Dispose(disposing);
        }

        /// <summary>
        /// All cached icons.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<DTMCatalogIcon> Icons
        {
            get
            {
                return m_Icons.AsReadOnly();
            }
        }

        /// <summary>
        /// Loads icons from a serialization destination.
        /// </summary>
        /// <param name="language">The language provider to use.</param>
        /// <param name="deviceIconPath">The device-specific path to load the icons from.</param>
        public static DeviceIcons Load(clsLanguage language, string deviceIconPath)
        {
            if (deviceIconPath == null)
            {
                throw new ArgumentNullException("deviceIconPath");
            }

            try
            {
                DirectoryInfo iconInfo = new DirectoryInfo(deviceIconPath);

                // The directory name is the universally unique device-type id.
                Guid typeInfoId = new Guid(iconInfo.Name);

                // The parent directory is the base path to save the icons in.
                string iconPath = iconInfo.Parent != null ? iconInfo.Parent.FullName : string.Empty;

                DeviceIcons icons = new DeviceIcons(language, iconPath, typeInfoId);
                icons.LoadIcons();

                return icons;
            }
            catch (Exception e)
            {
                throw new DBAdapterRecordReadException(
                    language.GetString("DbAdapter", "DbAdapterRecordReadExceptionErrorWhileLoadingIconFromCatalog", "An error occurred while loading an icon from the catalog."), e);
            }
        }

        /// <summary>
        /// Adds an icon to the collection.
        /// </summary>
        /// <param name="catalogIcon">The icon to add.</param>
        /// <exception cref="ArgumentNullException"><paramref name="catalogIcon"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">The device-type of <paramref name="catalogIcon"/> differs from the device-type of this collection.</exception>
        public void Add(DTMCatalogIcon catalogIcon)
        {
            if (catalogIcon == null)
            {
                throw new ArgumentNullException("catalogIcon");
            }

            if (catalogIcon.TypeInfoId != m_TypeInfoId)
            {
                throw new ArgumentException("Added icon of different device type.", "catalogIcon");
            }

            // A repeated icon id is traced and ignored; the first icon with that id is kept.
            if (m_Icons.Exists(i => i.Id == catalogIcon.Id))
            {
                System.Diagnostics.Trace.TraceError(
                    "The catalog icon ID [{0}] was used more than once in the device type [{1}].",
                    catalogIcon.Id,
                    m_TypeInfoId);
                return;
            }

            // An icon without image has no file to save, so it gets no map entry either; a mapped
            // file that is missing would make the whole load fail.
            if (catalogIcon.Icon == null)
            {
                return;
            }

            // Add an entry to the icon map that maps the icon id to the path.
            m_IconMap.Add(catalogIcon.Id, Guid.NewGuid().ToString("D"));

            m_Icons.Add(catalogIcon);
        }

        /// <summary>
        /// Saves all icons in the collection.
        /// </summary>
        public void Save()
        {
            try
            {
                if (!Directory.Exists(m_BaseFolder))
                {
                    Directory.CreateDirectory(m_BaseFolder);
                    clsFile.AllowAllAccess(m_BaseFolder);
                }
                // The map is written before the icons; it is the only record of which file belongs
                // to which icon id.
                SaveIconMap();
                SaveIcons();
            }
            catch (Exception e)
            {
                throw new DBAdapterRecordWriteException("Failed to save an icon.", e);
            }
        }

        /// <summary>
        /// Load an icon from a file.
        /// </summary>
        /// <param name="filename">The absolute path of the .ico file to load.</param>
        /// <returns>The icon that was loaded.</returns>
        /// <exception cref="ArgumentException">The <paramref name="filename"/> is no absolute path.</exception>
        /// <seealso cref="Icon.Save"/>
        private static Icon LoadIconFromFile(string filename)
        {
            if (!Path.IsPathRooted(filename))
            {
                throw new ArgumentException("Filename must be an absolute path.", "filename");
            }

            try
            {
                if (!File.Exists(filename))
                {
                    return null;
                }

                using (FileStream iconFile = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    return new Icon(iconFile);
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        private string GetMapFilePath()
        {
            return Path.Combine(m_BaseFolder, MapFileName);
        }

        /// <summary>
        /// Save the map of icon ids to file names.
        /// </summary>
        private void SaveIconMap()
        {
            string file = GetMapFilePath();

            // FileMode.Create replaces an older map, so it always matches the icons in memory.
            using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                // Serialize the map using the .Net serializer.
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, m_IconMap);
            }
            clsFile.AllowAllAccess(file);
        }

        /// <summary>
        /// Loads the map of icon ids to file names.
        /// </summary>
        /// <exception cref="DBAdapterRecordReadException">The file format is invalid or the informations could not be loaded.</exception>
        private void LoadIconMap()
        {
            using (FileStream stream = new FileStream(GetMapFilePath(), FileMode.Open, FileAccess.Read))
            {
                // Deserialize the map using the .Net serializer, restricted to the types of a string map.
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder rejects any type outside a string-to-string map, so the file cannot
                // create other objects.
                formatter.Binder = new IconMapBinder();

                try
                {
                    Dictionary<string, string> map = (Dictionary<string, string>)formatter.Deserialize(stream);

                    foreach (KeyValuePair<string, string> mapItem in map)
                    {
                        // Add throws on duplicate keys, so the map must be empty before loading.
                        m_IconMap.Add(mapItem.Key, mapItem.Value);
                    }
                }
                catch (Exception e)
                {
                    throw new DBAdapterRecordReadException("Invalid icon id map file format.", e);
                }
            }
        }

        /// <summary>
        /// Save the icons.
        /// </summary>
        private void SaveIcons()
        {
            foreach (DTMCatalogIcon iconItem in m_Icons)
            {
                // Map the icon-Id to the hash.
                string iconKey = iconItem.Id;
                // Every icon in the list got a map entry in Add, so this lookup finds it.
                string uniqueId = m_IconMap[iconKey];

                // Create the file name from the generated id.
                string file = Path.Combine(m_BaseFolder, uniqueId + ".ico");

                using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    iconItem.Icon.Save(stream);
                }

                clsFile.AllowAllAccess(file);
            }
        }

        /// <summary>
        /// Loads the icons.
        /// </summary>
        private void LoadIcons()
        {
            // Without a map file the icon file names are used as the icon ids.
            if (File.Exists(GetMapFilePath()))
            {
                // Try logical deserialization.
                LoadWithMapFile();
            }
            else
            {
                // Fall back on physical deserialization.
                LoadWithoutMapFile();
            }
        }

        /// <summary>
        /// Deserializes the icons logically using an icon map.
        /// </summary>
        /// <exception cref="DBAdapterRecordReadException">The file format is invalid or the informations could not be loaded.</exception>
        private void LoadWithMapFile()
        {
            LoadIconMap();

            foreach (KeyValuePair<string, string> map in m_IconMap)
            {
                // Map item layout:
                //    Key - the unique icon id
                //    Value - the file name without the suffix.
                LoadIcon(map.Value, map.Key);
            }
        }

        /// <summary>
        /// Deserializes all icon files without an icon map.
        /// </summary>
        /// <exception cref="DBAdapterRecordReadException">The icons could not be loaded due to corrupt file format.</exception>
        private void LoadWithoutMapFile()
        {
            // Only icon files directly in the device folder are read; subfolders are ignored.
            foreach (string file in Directory.GetFiles(m_BaseFolder, "*.ico", SearchOption.TopDirectoryOnly))
            {
                string iconKey = Path.GetFileNameWithoutExtension(file);

                LoadIcon(iconKey, iconKey);
                if (iconKey != null)
                {
                    // Gives each icon a new file name in the map, so a later save writes it under
                    // that name.
                    m_IconMap.Add(iconKey, Guid.NewGuid().ToString("D"));
                }
            }
        }

        /// <summary>
        /// Deserializes a single icon file and restores its icon id.
        /// </summary>
        /// <param name="fileName">The file name to deserialize, without any directories or suffix.</param>
        /// <param name="iconId">The id of the icon as used by the DTM.</param>
        /// <exception cref="DBAdapterRecordReadException">The icons could not be loaded due to corrupt file format.</exception>
        private void LoadIcon(string fileName, string iconId)
        {
            // Append the icon-file suffix.
            string file = Path.Combine(m_BaseFolder, fileName + ".ico");

            // A mapped file that is gone means the map and folder disagree, so loading fails.
            if (!File.Exists(file))
            {
                throw new InvalidOperationException(
                    m_Language.GetString("DbAdapter", "InvalidOperationExceptionInvalidIconFileNamesStoredInCatalogDirectory", "Invalid icon file names stored in the catalog directory."));
            }

            try
            {
                // Read the icon-file.
                Icon icon = LoadIconFromFile(file);

                // We may add items to the collection even if their icon is not available.
                DTMCatalogIcon catalogIcon = new DTMCatalogIcon(m_TypeInfoId, iconId, icon);
                m_Icons.Add(catalogIcon);
            }
            catch (Exception e)
            {
                throw new DBAdapterRecordReadException(
                    m_Language.GetString("DbAdapter", "DbAdapterRecordReadExceptionErrorWhileLoadingIconFromCatalog", "An error occurred while loading an icon from the catalog."), e);
            }
        }

        /// <summary>
        /// Restricts the icon map deserialization to the types of a string map.
        /// </summary>
        private sealed class IconMapBinder : SerializationBinder
        {
            /// <summary>
            /// The comparer type is listed because the dictionary serializes its comparer along
            /// with the entries.
            /// </summary>
            private static readonly Type[] AllowedTypes =
            {
                typeof(Dictionary<string, string>),
                typeof(KeyValuePair<string, string>),
                typeof(KeyValuePair<string, string>[]),
                typeof(string),
                EqualityComparer<string>.Default.GetType()
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType without throwing; an unknown name gives null and is rejected like a
                // type outside the list.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || Array.IndexOf(AllowedTypes, type) < 0)
                {
                    throw new SerializationException("Unexpected type in icon id map file: " + typeName);
                }

                return type;
            }
        }
    }
}
