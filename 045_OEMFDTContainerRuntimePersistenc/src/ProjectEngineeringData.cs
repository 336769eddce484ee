/*
 * Keeps a project's device icons by name, plus a list of root node IDs, and turns them into bytes
 * and back. The icons live in a dictionary guarded by one lock and are not serialized directly.
 * PreSerialize copies them into the "di" list before writing, and PoseDeserialize rebuilds the
 * dictionary from that list after reading. The lock and dictionary are created in the constructor
 * and again by the deserialization callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using OEMFDTContainer.Runtime.Persistence.Utilities;
using OEMFDTContainer.Runtime.Persistence.Version400.Resources;

namespace OEMFDTContainer.Runtime.Persistence.Version400
{
    [DataContract]
    public sealed class ProjectEngineeringData
    {
        #region Fields

        /// <summary>
        /// Holds icons only in serializable form; it is current just after PreSerialize and read
        /// just after deserialization.
        /// </summary>
        [DataMember(Name = "di")]
        private readonly List<DeviceIconData> _deviceIconsData;

        /// <summary>
        /// The live set of icons, keyed by name; every access goes through _deviceIconsLock.
        /// </summary>
        private Dictionary<string, Icon> _deviceIcons;
        private object _deviceIconsLock;

        #endregion

        #region Constructors

        public ProjectEngineeringData()
        {
            _deviceIconsData = new List<DeviceIconData>();
            RootNodes = new List<string>();

            InitializeNonSerializeFields();
        }

        #endregion

        #region Properties

        [DataMember(Name = "rn")]
        public List<string> RootNodes { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// PreSerialize must run first, or "di" would hold whatever icons were copied at the last
        /// save or load.
        /// </summary>
        public byte[] Serialize()
        {
            PreSerialize();
            return new StandardSerializer().Serialize(this);
        }

        /// <summary>
        /// The callback leaves an empty dictionary, so PoseDeserialize then fills it from the "di"
        /// entries; skipping it would lose all icons.
        /// </summary>
        public static ProjectEngineeringData Deserialize(byte[] data)
        {
            var engData = new StandardSerializer().Deserialize<ProjectEngineeringData>(data);

            engData.PoseDeserialize();
            return engData;
        }

        /// <summary>
        /// Replaces, not merges, the icons. Each SortedList key must be a string and each value an
        /// Icon, or the casts throw. RootNodes becomes a new list copied from rootNodeIds.
        /// </summary>
        public void SetData(SortedList deviceIcons, IList<string> rootNodeIds)
        {
            lock (_deviceIconsLock)
            {
                _deviceIcons.Clear();
                foreach (var key in deviceIcons.Keys)
                {
                    _deviceIcons.Add((string)key, (Icon)deviceIcons[key]);
                }

                RootNodes = new List<string>(rootNodeIds);
            }
        }

        /// <summary>
        /// Returns a new dictionary with the same Icon references, so callers can enumerate it
        /// outside the lock.
        /// </summary>
        public Dictionary<string, Icon> CloneDeviceIcons()
        {
            lock (_deviceIconsLock)
            {
                return _deviceIcons.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }

        /// <summary>
        /// Returns null when no icon has that name.
        /// </summary>
        public Icon GetDeviceIconByName(string iconName)
        {
            lock (_deviceIconsLock)
            {
                if (_deviceIcons.TryGetValue(iconName, out Icon icon))
                {
                    return icon;
                }

                return null;
            }
        }

        /// <summary>
        /// Empty names give ArgumentException, null names or icons give ArgumentNullException. An
        /// existing name returns false and keeps the old icon.
        /// </summary>
        public bool AddDeviceIcon(string iconName, Icon icon)
        {
            if (string.IsNullOrEmpty(iconName))
            {
                if (iconName == string.Empty)
                {
                    throw new ArgumentException(MessagesResources.ParameterCouldNotBeEmpty, "iconName");
                }

                throw new ArgumentNullException("iconName");
            }

            if (icon == null)
            {
                throw new ArgumentNullException("icon");
            }

            lock (_deviceIconsLock)
            {
                if (_deviceIcons.ContainsKey(iconName))
                {
                    return false;
                }

                _deviceIcons.Add(iconName, icon);
                return true;
            }
        }

        /// <summary>
        /// The lock and dictionary are not data members, so they are recreated here before
        /// PoseDeserialize uses them.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            InitializeNonSerializeFields();
        }

        private void InitializeNonSerializeFields()
        {
            _deviceIconsLock = new object();
            _deviceIcons = new Dictionary<string, Icon>();
        }

        private void PreSerialize()
        {
            lock (_deviceIconsLock)
            {
                _deviceIconsData.Clear();
                _deviceIconsData.AddRange(_deviceIcons.Select(pair => new DeviceIconData(pair.Key, pair.Value)));
            }
        }

        /// <summary>
        /// A repeated key in the stored data makes Add throw.
        /// </summary>
        private void PoseDeserialize()
        {
            lock (_deviceIconsLock)
            {
                _deviceIcons.Clear();
                foreach (var data in _deviceIconsData)
                {
                    _deviceIcons.Add(data.Key, data.Icon);
                }
            }
        }

        /// <summary>
        /// Pairs an icon name ("k") with the icon, which is stored through an IconData wrapper
        /// ("i").
        /// </summary>
        [DataContract]
        private class DeviceIconData
        {
            [DataMember(Name = "i")]
            private IconData _iconData;
            [DataMember(Name = "k")]
            public string Key { get; set; }

            public DeviceIconData(string key, Icon icon)
            {
                Key = key;
                _iconData = new IconData(icon);
            }

            public Icon Icon => _iconData.Icon;
        }

        #endregion
    }
}
