using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// Base contract for lockable records that raise lock and data-change events.
    /// </summary>
    [Guid("85217943-4272-4bbb-9F2D-82448D9DA945")]
    public interface IDBRecord {
        /// <summary>
        /// Gets the record events.
        /// </summary>
        /// <value>The record events.</value>
        DBRecordEvents Events {
            get;
        }

        /// <summary>
        /// Returns if the record is locked by a specific user.
        /// </summary>
        bool IsLocked {
            get;
        }

        /// <summary>
        /// Locks the DBRecord.
        /// </summary>
        /// <param name="userInformation">The user information.</param>
        /// <param name="lockedByUser">Information about who has already locked the document.</param>
        /// <returns>True if the record is sucesfully locked. False if someone else has already locked it. In that case check lockedByUser.</returns>
        bool Lock(UserInformation userInformation, out UserInformation lockedByUser);

        /// <summary>
        /// Unlocks the DBRecord based on the locker's rights.
        /// </summary>
        void Unlock();

        /// <summary>
        /// Triggers the DataChanged Event of the record. 
        /// </summary>
        /// <param name="changedData">The changed data.</param>
        /// <param name="changeInfo">The change info.</param>
        void TriggerDataChangedEvent(string changedData, string changeInfo);
    }
}
