// Stand-in for the container engine (RuntimeFrame): the DTM catalogue record of the project-store
// callbacks, the record events and the catalogue icons, shaped by the frame's adapter (012) and the
// 2.x versions (040).
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace OEMFDTContainer.Runtime.Callbacks
{
    public partial interface IDBRecord2
    {
        /// <summary>Tells the record's listeners that its data changed.</summary>
        void TriggerDataChangedEvent(string changedData, string changeInfo);
    }

    /// <summary>The DTM catalogue: its xml content and the device icons beside it.</summary>
    public partial interface IDTMCatalogRecord2 : IDisposable, IDBRecord2
    {
        string Load();

        void Save(string content);

        void SaveIcons(ReadOnlyCollection<DTMCatalogIcon> icons);

        ReadOnlyCollection<DTMCatalogIcon> LoadIcons();

        void ClearAllIcons();
    }

    /// <summary>Lock, unlock and data-changed events of a record.</summary>
    public partial class DBRecordEvents2
    {
        public delegate void LockEventHandler(object sender, UserInformation userInfo);

        public delegate void DataChangedEventHandler(object sender, UserInformation userInfo, string changedData, string changeInfo);

        public event LockEventHandler Locked;

        public event LockEventHandler Unlocked;

        public event DataChangedEventHandler DataChanged;

        public void OnLocked(object sender, UserInformation userInfo)
        {
            Locked?.Invoke(sender, userInfo);
        }

        public void OnUnlocked(object sender, UserInformation userInfo)
        {
            Unlocked?.Invoke(sender, userInfo);
        }

        public void OnDataChanged(object sender, UserInformation userInfo, string changedData, string changeInfo)
        {
            DataChanged?.Invoke(sender, userInfo, changedData, changeInfo);
        }
    }

    /// <summary>An icon of a DTM type in the catalogue, under the id the DTM gave it.</summary>
    public partial class DTMCatalogIcon
    {
        public DTMCatalogIcon(Guid typeInfoId, string id, Icon icon)
        {
            TypeInfoId = typeInfoId;
            Id = id;
            Icon = icon;
        }

        public Guid TypeInfoId { get; private set; }

        public string Id { get; private set; }

        public Icon Icon { get; private set; }
    }
}

namespace OEMFDTContainer.Runtime.Exceptions
{
    public partial class DBAdapterRecordReadException
    {
        public DBAdapterRecordReadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>A project-store record could not be written.</summary>
    [Serializable]
    public partial class DBAdapterRecordWriteException : Exception
    {
        public DBAdapterRecordWriteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
