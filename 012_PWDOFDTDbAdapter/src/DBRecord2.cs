using System;

using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using IxmeLix5;

namespace PWDO_FDT.DbAdapter
{
    /// <summary>
    /// Base record with a reentrant per-process lock; the lock is held while user information is
    /// set.
    /// </summary>
    internal class DBRecord2 : clsBase, IDBRecord2
    {
        private DBRecordEvents2 m_Events2;
        private UserInformation m_UserInformation;
        private Object m_LockObject = new Object();

        private int m_ProcessId;
        private int m_LockCount;
        private clsLanguage m_Language;

        public DBRecord2(clsLanguage language)
        {
            m_Events2 = new DBRecordEvents2();
            m_UserInformation = null;
            
            m_Language = language;
        }

        protected override bool Dispose(bool disposing)
        {
            m_Language = null;
            m_Events2 = null;

            return base.Dispose(disposing);
        }

        public DBRecordEvents2 Events
        {
            get { return m_Events2; }
        }

        public bool IsLocked
        {
            get { return (null != m_UserInformation); }
        }

        /// <summary>
        /// Returns true for the first lock or for another lock from the owning process; a different
        /// process gets false and the current owner in lockedByUser.
        /// </summary>
        public bool Lock(UserInformation userInformation, out UserInformation lockedByUser)
        {
            bool blLocked = false;

            lock (m_LockObject)
            {
                // Reported before the state changes, so it is null when the record was free.
                lockedByUser = m_UserInformation;

                // Record is already locked. Check the owner.
                if (null != m_UserInformation)
                {
                    // Owner is from the same process.
                    if (System.Diagnostics.Process.GetCurrentProcess().Id ==
                        m_ProcessId)
                    {
                        // Increment lock counter for this process.
                        ++m_LockCount;

                        // Tell the caller that we are locked.
                        blLocked = true;
                    }
                    // it's owner from another process. We should not lock the record!
                }
                // Caller is trying to lock by this thread
                else
                {
                    m_UserInformation = userInformation;
                    m_ProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
                    // Count starts at one; each further lock from the same process needs a
                    // matching unlock.
                    m_LockCount = 1;

                    // Tell the caller that we are locked.
                    blLocked = true;
                }
            }


            // Report a lock event.
            if (blLocked && null != m_Events2)
            {
                // Raised outside the monitor so handlers can call back into the record without
                // holding the lock.
                m_Events2.OnLocked(this, userInformation);
            }

            return blLocked;
        }

        /// <exception cref="UnlockRecordException"></exception>
        public void Unlock()
        {
            // Stays null unless this call releases the last lock, so the unlock event fires only
            // once per full release.
            UserInformation UserInfo = null;
            
            bool blUnlocked = true;

            lock (m_LockObject)
            {
                // If this Record is not locked, nothing to do.
                if (null != m_UserInformation)
                {
                    // Check that unlock is called from locking process.
                    if (m_ProcessId != System.Diagnostics.Process.GetCurrentProcess().Id)
                    {
                        blUnlocked = false;
                    }
                    // Decrement counter of lock of this record.
                    else
                    {
                        // Example: two locks need two unlocks; the first leaves the count at 1 and
                        // the record still locked.
                        --m_LockCount;
                            
                        // Free this record when this is the last unlock call.
                        if (m_LockCount <= 0)
                        {
                            UserInfo = m_UserInformation;
                            
                            // Now we are unlocked!
                            m_UserInformation = null;
                            // Reset to zero so extra unlocks from a lower count cannot leave it
                            // negative for the next lock.
                            m_LockCount = 0;
                
                        }
                    }
                }
            }

            if (!blUnlocked)
            {
                // Raised only when a different process holds the lock; unlocking a free record
                // returns silently.
                throw new Exceptions.UnlockRecordException(Language.GetString(
                                                               "DbAdapter",
                                                               "UnlockRecordExceptionRecordNotLocked",
                                                               "Database record has not been locked yet and cannot be unlocked."));
            }

            if (null != m_Events2 && null != UserInfo)
            {
                m_Events2.OnUnlocked(this, UserInfo);
            }
        }

        public void TriggerDataChangedEvent(string changedData, string changeInfo)
        {
            if (null != m_Events2)
            {
                m_Events2.OnDataChanged(this, m_UserInformation, changedData, changeInfo);
            }
        }

        protected void RaiseDataChangedEvent()
        {
            if (null != m_Events2)
            {
                m_Events2.OnDataChanged(this, m_UserInformation, string.Empty, string.Empty);
            }
        }

        protected clsLanguage Language
        {
            get
            {
                return m_Language;
            }
        }
    }
}
