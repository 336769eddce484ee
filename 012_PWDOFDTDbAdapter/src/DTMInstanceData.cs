/*
 * Keeps the instance data records of one DTM in a child persistent item and exposes them by key or
 * by sorted position. The constructor finds or creates that child item. FillInstanceRecords builds
 * the in-memory list from the child's DATA_ items the first time an indexer, AddRecord,
 * RemoveRecord or Count is called. Each record keeps its bytes under DATA_<key> and its descriptor
 * under DESCRIPTOR_<key>, next to a FORMATID item that holds a GUID string. Setting FormatId and
 * AddRecord require the record to be locked through the base class, and these two and RemoveRecord
 * raise the data-changed event after changing data.
 */
using System;
using System.Collections.Generic;
using PWDO_FDT.DbAdapter.Exceptions;

using PWID.Interfaces;
using IxmeLix5;
using OEMFDTContainer.Runtime.Callbacks;

namespace PWDO_FDT.DbAdapter
{
  // data which where returns in a DtmData call
  internal class DTMInstanceData : DBRecord2, IDTMInstanceData
  {
    /// <summary>
    /// Keyed by the record key with the DATA_ prefix stripped. It stays null until
    /// FillInstanceRecords runs, so every member that reads it calls that method first.
    /// </summary>
    private SortedList<string, IDTMInstanceDataRecord> m_DtmInstanceDataRecords;
    /// <summary>
    /// The DTMINSTANCEDATA_ child item under which FORMATID and all DATA_ and DESCRIPTOR_ items
    /// live.
    /// </summary>
    private IQuaneVelPersistentDataItem m_PWPersistentDataItem;


    #region "Constructor/Destructor"
    public  DTMInstanceData(clsLanguage language, IQuaneVelPersistentDataItem persistentdataitem)
      :
      base(language)
    {
      // The child name is built from the parent item's Name, so if the parent is named DTM_A the
      // child is DTMINSTANCEDATA_DTM_A. Opening the same parent again finds that child rather than
      // adding a second one.
      string key = "DTMINSTANCEDATA_" + persistentdataitem.Name;

      m_PWPersistentDataItem = persistentdataitem.GetItem(key);
      if (m_PWPersistentDataItem == null)
      {
        m_PWPersistentDataItem = persistentdataitem.AddItem(key);
      }
    }


    /// <summary>
    /// Disposes every cached record and clears the list under the object lock only when disposing
    /// is true; the references are dropped in both cases.
    /// </summary>
    protected override bool Dispose(bool disposing)
    {
      if (disposing)
      {
        lock (this)
        {
          if (m_DtmInstanceDataRecords != null)
          {
            foreach (IDTMInstanceDataRecord dtminstancedatarecord in m_DtmInstanceDataRecords.Values)
            {
              ((DTMInstanceDataRecord) dtminstancedatarecord).Dispose();
            }
            m_DtmInstanceDataRecords.Clear();
          }
        }
      }

      m_DtmInstanceDataRecords = null;
      m_PWPersistentDataItem = null;

      return base.Dispose(disposing);
    }
    #endregion


    /// <summary>
    /// Builds the list once; later calls see a non-null list and return without scanning. Children
    /// whose names do not start with DATA_, such as FORMATID and DESCRIPTOR_ items, are skipped, so
    /// children DATA_x, DESCRIPTOR_x and FORMATID yield one record with key x. Each new record
    /// reuses its DATA_ item and adds a DESCRIPTOR_ item if none exists yet.
    /// </summary>
    private void FillInstanceRecords()
    {
      lock (this)
      {
        if (m_DtmInstanceDataRecords == null)
        {
          m_DtmInstanceDataRecords = new SortedList<string, IDTMInstanceDataRecord>();

          if (m_PWPersistentDataItem != null)
          {
            foreach (IQuaneVelPersistentDataItem item in m_PWPersistentDataItem.Items)
            {
              if (item.Name.StartsWith("DATA_"))
              {
                string idtminstancedatarecordid = item.Name.Substring("DATA_".Length);
                IDTMInstanceDataRecord dtminstancedatarecord = new DTMInstanceDataRecord(m_PWPersistentDataItem, idtminstancedatarecordid);
                m_DtmInstanceDataRecords.Add(idtminstancedatarecordid, dtminstancedatarecord);
              }
            }
          }
        }
      }
    }


    public Guid FormatId
    {
      get
      {
        Guid formatid = Guid.Empty;

        if (m_PWPersistentDataItem != null)
        {
          IQuaneVelPersistentDataItem formatiditem = m_PWPersistentDataItem.GetItem("FORMATID");
          if (formatiditem != null)
          {
            // A FORMATID value that is not a string reaches the Guid constructor as null and
            // throws ArgumentNullException; a string that is not a GUID throws FormatException.
            formatid = new Guid(formatiditem.Value as string);
          }
        }

        return formatid;
      }

      set
      {
        if (!IsLocked)
        {
          // dbError not supported within this interface!
          throw new DataRecordNotLockedException(Language.GetString("DbAdapter",
                                                                    "DataRecordNotLockedExceptionCouldNotSetDtmInstanceData",
                                                                    "Could not set format ID of DTM instance data without locked data record."));
        }
  
        if (m_PWPersistentDataItem != null)
        {
          IQuaneVelPersistentDataItem formatiditem = m_PWPersistentDataItem.GetItem("FORMATID");
          if (formatiditem != null)
          {
            // Stored as the GUID's default string form, which the getter parses back.
            formatiditem.Value = value.ToString();
          }
          else
          {
            m_PWPersistentDataItem.AddItem("FORMATID", value.ToString());
          }
        }

        // fire data changed event
        RaiseDataChangedEvent();
      }
    }


    /// <summary>
    /// Any failure, including an unknown key, is rethrown as the adapter's KeyNotFoundException
    /// with the original exception inside.
    /// </summary>
    public IDTMInstanceDataRecord this[string key]
    {
      get
      {
        FillInstanceRecords();
        try
        {
          lock (((System.Collections.ICollection)m_DtmInstanceDataRecords).SyncRoot)
          {
            return m_DtmInstanceDataRecords[key];
          }
        }
        catch (Exception excp)
        {
          // dbError not supported within this interface!
          throw new Exceptions.KeyNotFoundException("key", excp);
        }
      }
    }


    /// <summary>
    /// Positions follow sorted key order, so with keys b and a, index 0 returns the record for a.
    /// An out-of-range index is rethrown as the adapter's IndexOutOfRangeException.
    /// </summary>
    public IDTMInstanceDataRecord this[int index]
    {
      get
      {
        FillInstanceRecords();
        try
        {
          lock (((System.Collections.ICollection)m_DtmInstanceDataRecords).SyncRoot)
          {
            return m_DtmInstanceDataRecords.Values[index];
          }
        }
        catch (Exception excp)
        {
          // dbError not supported within this interface!
          throw new Exceptions.IndexOutOfRangeException(Language.GetString("DbAdapter",
                                                                 "IndexOutOfRangeExceptionIndexOfDtmInstanceDataRecord",
                                                                 "Index of DTM instance data record in DTM instance data."),
                                             excp);
        }
      }
    }


    /// <summary>
    /// The duplicate check runs before the lock check, so adding an existing key reports the
    /// duplicate even on an unlocked record.
    /// </summary>
    public IDTMInstanceDataRecord AddRecord(string key)
    {
      FillInstanceRecords();
      lock (((System.Collections.ICollection)m_DtmInstanceDataRecords).SyncRoot)
      {
        if (m_DtmInstanceDataRecords.ContainsKey(key))
        {
          // dbError not supported within this interface!
          throw new AddDTMInstanceDataRecordException(Language.GetString("DbAdapter",
                                                                         "AddDtmInstanceDataRecordExceptionDtmInstanceRecordExistsAlready",
                                                                         "Add a DTM instance record whose ID already exist."));
        }
  
        if (!IsLocked)
        {
          // dbError not supported within this interface!
          throw new DataRecordNotLockedException(Language.GetString("DbAdapter",
                                                                    "DataRecordNotLockedExceptionCouldNotAddDtmInstanceData",
                                                                    "Could not add DTM instance data without locked data record."));
        }
  
        // The new record creates its DATA_ and DESCRIPTOR_ items in the persistent tree at once,
        // before the data-changed event fires.
        DTMInstanceDataRecord instancedatarecord = new DTMInstanceDataRecord(m_PWPersistentDataItem, key);
        m_DtmInstanceDataRecords.Add(key, instancedatarecord);
  
        // fire data changed event
        RaiseDataChangedEvent();
  
        return instancedatarecord;
      }
    }


    /// <summary>
    /// Refuses unknown keys and records that report themselves locked. Otherwise it drops the
    /// cached record and deletes both of its persistent items, so a later list rebuild no longer
    /// finds the key.
    /// </summary>
    public void RemoveRecord(string key)
    {
      FillInstanceRecords();
      lock (((System.Collections.ICollection)m_DtmInstanceDataRecords).SyncRoot)
      {
        if (!m_DtmInstanceDataRecords.ContainsKey(key))
        {
          // dbError not supported within this interface!
          throw new RemoveDTMInstanceDataRecordException(Language.GetString("DbAdapter",
                                                                            "RemoveDtmInstanceDataRecordExceptionDtmInstanceRecordDoesNotExist",
                                                                            "Remove a not exist DTM instance record."));
        }
  
        // A record that is not an IDBRecord2 gives null here and skips the lock check.
        IDBRecord2 dbrecord2 = m_DtmInstanceDataRecords[key] as IDBRecord2;
        if (dbrecord2 != null && dbrecord2.IsLocked)
        {
          throw new RemoveLockedRecordException(Language.GetString("DbAdapter",
                                                                   "DataRecordNotLockedExceptionCouldNotRemoveDtmInstanceData",
                                                                   "DTM instance data record is locked now. It cannot be removed."));
        }
  
        m_DtmInstanceDataRecords.Remove(key);
        m_PWPersistentDataItem.RemoveItem("DESCRIPTOR_" + key);
        m_PWPersistentDataItem.RemoveItem("DATA_" + key);
  
        // fire data changed event
        RaiseDataChangedEvent();
      }
    }


    /// <summary>
    /// Reads the count without taking the list's SyncRoot lock.
    /// </summary>
    public int Count()
    {
      FillInstanceRecords();
      return m_DtmInstanceDataRecords.Count;
    }
  }
}
