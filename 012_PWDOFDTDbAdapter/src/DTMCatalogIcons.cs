using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using OEMFDTContainer.Runtime.Callbacks;
using IxmeLix5;

namespace PWDO_FDT.DbAdapter
{
    /// <summary>
    /// Manages saving and loading icons for a device catalog.
    /// </summary>
    internal class DTMCatalogIcons : clsBase
    {
        /// <summary>
        /// The base folder where icons are stored.
        /// </summary>
        private readonly string m_IconPath;

        /// <summary>
        /// A language provider to get language correct descriptions.
        /// </summary>
        private clsLanguage m_Language;

        /// <summary>
        /// Initializes a new instance of the <see cref="DTMCatalogIcons"/> class.
        /// </summary>
        /// <param name="language">The language provider for language correct descriptions.</param>
        /// <param name="dtmCatalogueLocation">The device catalog file path.</param>
        public DTMCatalogIcons(clsLanguage language, string dtmCatalogueLocation)
        {
            m_Language = language;
            m_IconPath = GetIconPath(dtmCatalogueLocation);
        }

        /// <summary>
        /// Saves all supplied icons.
        /// </summary>
        /// <param name="icons">All icons to save.</param>
        public void SaveIcons(ReadOnlyCollection<DTMCatalogIcon> icons)
        {
            if (icons == null)
            {
                throw new ArgumentNullException("icons");
            }

            // The icons are grouped per device type first so each type's map and files are saved
            // together.
            foreach (DeviceIcons deviceIcon in CollectIconByDevice(icons))
            {
                DeviceIcons icon = deviceIcon;
            	icon.Save();
            }
        }

        /// <summary>
        /// Loads the icons of all device types stored in the icon folder.
        /// </summary>
        /// <returns>The icons of all device types.</returns>
        public ReadOnlyCollection<DTMCatalogIcon> LoadIcons()
        {
            List<DTMCatalogIcon> catalogIcons = new List<DTMCatalogIcon>();

            if (Directory.Exists(m_IconPath))
            {
                foreach (string deviceIconPath in Directory.GetDirectories(m_IconPath))
                {
                    // Any device folder that fails to load aborts the whole load with a read
                    // exception.
                    LoadDeviceIcons(deviceIconPath, catalogIcons);
                }
            }

            return catalogIcons.AsReadOnly();
        }

		/// <summary>
		/// Clear all icon caches.
		/// </summary>
		public void ClearAllIcons()
        {
            if (!Directory.Exists(m_IconPath))
            {
                return;
            }

            foreach (string deviceIconPath in Directory.GetDirectories(m_IconPath))
            {
                try
                {
                    // Folders that are in use or protected are skipped, so clearing is best effort
                    // and some icons may remain.
                    Directory.Delete(deviceIconPath, true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// Gets the path where icons shall be serialized.
        /// </summary>
        /// <param name="dtmCatalogueLocation">The location of the device-catalog file.</param>
        /// <returns>The absolute path for icons - NULL if no directory can be taken from <paramref name="dtmCatalogueLocation"/>.</returns>
        private static string GetIconPath(string dtmCatalogueLocation)
        {
            // A location without a directory part gives a null icon path, which the file calls
            // here do not accept.
            string catalogPath = Path.GetDirectoryName(dtmCatalogueLocation);
            if (catalogPath != null)
            {
                catalogPath = Path.Combine(catalogPath, "Icons");

                return catalogPath;
            }

            return null;
        }

        /// <summary>
        /// Loads a single device icon collection.
        /// </summary>
        /// <param name="directory">The device specific folder, contains the unique device-type id as name.</param>
        /// <param name="catalogIcons">The collection of icons the device icons have to be added to.</param>
        /// <exception cref="DBAdapterRecordReadException">An icon could not be deserialized.</exception>
        private void LoadDeviceIcons(string directory, List<DTMCatalogIcon> catalogIcons)
        {
            if (!Directory.Exists(directory))
            {
                return;
            }

            DeviceIcons deviceIcon = DeviceIcons.Load(m_Language, directory);
            catalogIcons.AddRange(deviceIcon.Icons);
        }

        /// <summary>
        /// Collects all icons by their device types.
        /// </summary>
        /// <param name="icons">The icons to query.</param>
        /// <returns>One <see cref="DeviceIcons"/> instance for each device-type.</returns>
        private IEnumerable<DeviceIcons> CollectIconByDevice(IEnumerable<DTMCatalogIcon> icons)
        {
            Dictionary<Guid, DeviceIcons> deviceContainers = new Dictionary<Guid, DeviceIcons>();

            foreach (DTMCatalogIcon icon in icons)
            {
                Guid typeInfoId = icon.TypeInfoId;

                DeviceIcons container;
                if (!deviceContainers.TryGetValue(typeInfoId, out container))
                {
                    // One container per type id; icons keep the order in which they were given.
                    container = new DeviceIcons(m_Language, m_IconPath, icon.TypeInfoId);
                    deviceContainers.Add(typeInfoId, container);
                }

                container.Add(icon);
            }

            return deviceContainers.Values.ToList();
        }
    }
}
