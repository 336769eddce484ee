/*
 * Keeps three multicast delegate fields for lock, unlock and data-changed notifications and
 * exposes each one as an event whose add and remove accessors update the field without a lock.
 * Subscribers attach through the Locked, Unlocked and DataChanged events. Record code raises them
 * by calling OnLocked, OnUnlocked or OnDataChanged, which run the current handler chain on the
 * caller's thread. Each field starts null and goes back to null when its last handler is removed,
 * so raising an event that has no subscribers does nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// Handles record events.
    /// </summary>
    public class DBRecordEvents {
        /// <summary>
        /// Invocation chain behind Locked; it is null until a handler is added and becomes null
        /// again after the last handler is removed.
        /// </summary>
        private DBRecordEvents.LockEventHandler lockedHandler;

        /// <summary>
        /// Invocation chain behind Unlocked, kept the same way as the Locked chain.
        /// </summary>
        private DBRecordEvents.LockEventHandler unlockedHandler;

        /// <summary>
        /// Invocation chain behind DataChanged, which uses the wider four-argument delegate type.
        /// </summary>
        private DBRecordEvents.DataChangedEventHandler dataChangedHandler;

        public DBRecordEvents() {
        }

        public event DBRecordEvents.LockEventHandler Locked {
            [CompilerGenerated]
            add {
                // Compare-and-swap loop: take a snapshot of the chain, build a combined chain from
                // it, and publish that chain only if the field still holds the snapshot. For
                // example, threads adding A and B both see null, and one of them stores A; the
                // other's CompareExchange returns A instead of null, so it retries and stores A+B.
                // No subscription is lost.
                DBRecordEvents.LockEventHandler lockEventHandler = this.lockedHandler;
                DBRecordEvents.LockEventHandler lockEventHandler2;
                do {
                    lockEventHandler2 = lockEventHandler;
                    DBRecordEvents.LockEventHandler value2 = (DBRecordEvents.LockEventHandler)Delegate.Combine(lockEventHandler2, value);
                    lockEventHandler = Interlocked.CompareExchange<DBRecordEvents.LockEventHandler>(ref this.lockedHandler, value2, lockEventHandler2);
                } while (lockEventHandler != lockEventHandler2);
            }
            [CompilerGenerated]
            remove {
                // Same retry loop as add, but it uses Delegate.Remove, which drops the last
                // occurrence of the handler. Removing a handler that is not attached leaves the
                // chain unchanged, and removing the only handler stores null.
                DBRecordEvents.LockEventHandler lockEventHandler = this.lockedHandler;
                DBRecordEvents.LockEventHandler lockEventHandler2;
                do {
                    lockEventHandler2 = lockEventHandler;
                    DBRecordEvents.LockEventHandler value2 = (DBRecordEvents.LockEventHandler)Delegate.Remove(lockEventHandler2, value);
                    lockEventHandler = Interlocked.CompareExchange<DBRecordEvents.LockEventHandler>(ref this.lockedHandler, value2, lockEventHandler2);
                } while (lockEventHandler != lockEventHandler2);
            }
        }

        public event DBRecordEvents.LockEventHandler Unlocked {
            [CompilerGenerated]
            add {
                DBRecordEvents.LockEventHandler lockEventHandler = this.unlockedHandler;
                DBRecordEvents.LockEventHandler lockEventHandler2;
                do {
                    lockEventHandler2 = lockEventHandler;
                    DBRecordEvents.LockEventHandler value2 = (DBRecordEvents.LockEventHandler)Delegate.Combine(lockEventHandler2, value);
                    lockEventHandler = Interlocked.CompareExchange<DBRecordEvents.LockEventHandler>(ref this.unlockedHandler, value2, lockEventHandler2);
                } while (lockEventHandler != lockEventHandler2);
            }
            [CompilerGenerated]
            remove {
                DBRecordEvents.LockEventHandler lockEventHandler = this.unlockedHandler;
                DBRecordEvents.LockEventHandler lockEventHandler2;
                do {
                    lockEventHandler2 = lockEventHandler;
                    DBRecordEvents.LockEventHandler value2 = (DBRecordEvents.LockEventHandler)Delegate.Remove(lockEventHandler2, value);
                    lockEventHandler = Interlocked.CompareExchange<DBRecordEvents.LockEventHandler>(ref this.unlockedHandler, value2, lockEventHandler2);
                } while (lockEventHandler != lockEventHandler2);
            }
        }

        public event DBRecordEvents.DataChangedEventHandler DataChanged {
            [CompilerGenerated]
            add {
                DBRecordEvents.DataChangedEventHandler dataChangedEventHandler = this.dataChangedHandler;
                DBRecordEvents.DataChangedEventHandler dataChangedEventHandler2;
                do {
                    dataChangedEventHandler2 = dataChangedEventHandler;
                    DBRecordEvents.DataChangedEventHandler value2 = (DBRecordEvents.DataChangedEventHandler)Delegate.Combine(dataChangedEventHandler2, value);
                    dataChangedEventHandler = Interlocked.CompareExchange<DBRecordEvents.DataChangedEventHandler>(ref this.dataChangedHandler, value2, dataChangedEventHandler2);
                } while (dataChangedEventHandler != dataChangedEventHandler2);
            }
            [CompilerGenerated]
            remove {
                DBRecordEvents.DataChangedEventHandler dataChangedEventHandler = this.dataChangedHandler;
                DBRecordEvents.DataChangedEventHandler dataChangedEventHandler2;
                do {
                    dataChangedEventHandler2 = dataChangedEventHandler;
                    DBRecordEvents.DataChangedEventHandler value2 = (DBRecordEvents.DataChangedEventHandler)Delegate.Remove(dataChangedEventHandler2, value);
                    dataChangedEventHandler = Interlocked.CompareExchange<DBRecordEvents.DataChangedEventHandler>(ref this.dataChangedHandler, value2, dataChangedEventHandler2);
                } while (dataChangedEventHandler != dataChangedEventHandler2);
            }
        }

        /// <summary>
        /// Calls every Locked handler in the order they were added. If a handler throws, the
        /// exception reaches this caller and the handlers after it do not run.
        /// </summary>
        public void OnLocked(object sender, UserInformation userInfo) {
            if (this.lockedHandler != null) {
                this.lockedHandler(sender, userInfo);
            }
        }

        public void OnUnlocked(object sender, UserInformation userInfo) {
            if (this.unlockedHandler != null) {
                this.unlockedHandler(sender, userInfo);
            }
        }

        /// <summary>
        /// Passes changedData and changeInfo to the handlers without checking them, so null or
        /// empty strings reach subscribers unchanged.
        /// </summary>
        public void OnDataChanged(object sender, UserInformation userInfo, string changedData, string changeInfo) {
            if (this.dataChangedHandler != null) {
                this.dataChangedHandler(sender, userInfo, changedData, changeInfo);
            }
        }

        /// <summary>
        /// delegate type to use for lock and unlock events.
        /// </summary>
        [ComVisible(false)]
        public delegate void LockEventHandler(object sender, UserInformation userInfo);

        /// <summary>
        /// delegate type to use for datachanged events.
        /// </summary>
        [ComVisible(false)]
        public delegate void DataChangedEventHandler(object sender, UserInformation userInfo, string changedData, string changeInfo);
    }
}
