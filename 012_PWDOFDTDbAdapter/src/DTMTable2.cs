using System;
using System.Collections.Generic;
using PWDO_FDT.DbAdapter.Exceptions;

using PWID.Interfaces;
using IxmeLix5;
using OEMFDTContainer.Runtime.Callbacks;

namespace PWDO_FDT.DbAdapter
{
  // contains all available DTM records for this project
  internal class DTMTable2 : clsBase, IDTMTable2
  {
    /// <summary>
    /// Lazily filled by FillDtmRecords and kept sorted by DTM ID.
    /// </summary>
    private SortedList<string, IDTMRecord2> m_DtmRecords;
    private IQuaneVelPersistentDataItem m_PWPersistentDataItem;
    private clsLanguage m_Language;


    /// <summary>
    /// The table keeps its records under a child named "DTMTable", created if absent.
    /// </summary>
    public DTMTable2(clsLanguage language, IQuaneVelPersistentDataItem persistentdataitem)
    {
      m_Language = language;

      m_PWPersistentDataItem = persistentdataitem.GetItem("DTMTable");
      if (m_PWPersistentDataItem == null)
      {
        m_PWPersistentDataItem = persistentdataitem.AddItem("DTMTable");
      }
    }


    protected override bool Dispose(bool disposing)
    {
      if (disposing)
      {
        lock (this)
        {
          if (m_DtmRecords != null)
          {
            foreach (IDTMRecord2 dtmrecord in m_DtmRecords.Values)
            {
              ((DTMRecord2) dtmrecord).Dispose();
            }
            m_DtmRecords.Clear();
          }
        }
      }

      m_DtmRecords = null;
      m_PWPersistentDataItem = null;
      m_Language = null;

      return base.Dispose(disposing);
    }


    /// <summary>
    /// Rebuilds the cache once from children named "DTM_"+id; later changes go through Add and
    /// RemoveDTM only.
    /// </summary>
    private void FillDtmRecords()
    {
      // lock because of possible race condition
      // maybe to agressive, but startup will be okay!
      lock (this)
      {
        if (m_DtmRecords == null)
        {
          m_DtmRecords = new SortedList<string, IDTMRecord2>();

          // fill list with existing records
          if (m_PWPersistentDataItem != null)
          {
            // must be dynamic enough, because in db all guids will be used
            // and not the pact id
            foreach (IQuaneVelPersistentDataItem item in m_PWPersistentDataItem.Items)
            {
              // look for a simple DTM record data
              if (item.Name.StartsWith("DTM_"))
              {
                // get the dtm id and create bew dtm record
                string dtmid = item.Name.Substring("DTM_".Length);
                // Constructing with the existing id finds the persisted item instead of adding a
                // new one.
                IDTMRecord2 dtmrecord = new DTMRecord2(m_Language, m_PWPersistentDataItem, dtmid);

                // add his record record to list
                m_DtmRecords.Add(dtmid, dtmrecord);
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// A missing DTM ID surfaces as the project's KeyNotFoundException wrapping the original error.
    /// </summary>
    public IDTMRecord2 this[string dtmId]
    {
      get
      {
        FillDtmRecords();
        try
        {
          lock (((System.Collections.ICollection)m_DtmRecords).SyncRoot)
          {
            return  m_DtmRecords[dtmId];
          }
        }
        catch (Exception excp)
        {
          // dbError not supported within this interface!
          throw new Exceptions.KeyNotFoundException("DTM ID", excp);
        }
      }
    }


    public IDTMRecord2 this[int index]
    {
      get
      {
        FillDtmRecords();
        try
        {
          lock (((System.Collections.ICollection)m_DtmRecords).SyncRoot)
          {
            return m_DtmRecords.Values[index];
          }
        }
        catch (Exception excp)
        {
          // dbError not supported within this interface!
          throw new Exceptions.IndexOutOfRangeException(m_Language.GetString("DbAdapter",
                                                                  "IndexOutOfRangeExceptionIndexOfDtmRecordInDtmTable",
                                                                  "Index of DTM record in DTM table."),
                                             excp);
        }
      }
    }


    /// <summary>
    /// Adding does not require a lock and creates the persistent "DTM_" item immediately;
    /// duplicates throw.
    /// </summary>
    public IDTMRecord2 Add(string dtmId)
    {
      FillDtmRecords();
      lock (((System.Collections.ICollection)m_DtmRecords).SyncRoot)
      {
        // a dtm with that dtm id exists within this db already
        if (m_DtmRecords.ContainsKey(dtmId))
        {
          // dbError not supported within this interface!
          throw new AddDTMRecordException(m_Language.GetString("DbAdapter",
                                                               "AddDtmRecordExceptionDtmRecordWithGivenIdAlreadyExists",
                                                               "A DTM record with the given ID already exists."));
        }

        // finally add the dtm record
        DTMRecord2 dtmrecord = new DTMRecord2(m_Language, m_PWPersistentDataItem, dtmId);
        m_DtmRecords.Add(dtmId, dtmrecord);

        // data changed event is not needed for DTM table, because mechanism inside DTM record is enough

        return dtmrecord;
      }
    }


    /// <summary>
    /// Only unlocked records can be removed; the record leaves the cache but its "DTM_" item stays,
    /// so it is listed again after the next fill.
    /// </summary>
    public void RemoveDTM(string dtmId)
    {
      FillDtmRecords();

      lock (((System.Collections.ICollection)m_DtmRecords).SyncRoot)
      {
        if (!m_DtmRecords.ContainsKey(dtmId))
        {
          throw new RemoveDTMRecordException(m_Language.GetString("DbAdapter",
                                                                  "RemoveDtmRecordExceptionCouldNotRemoveANotExistingRecord",
                                                                  "Could not remove a not existing DTM record."));
        }

        IDTMRecord2 idtmrecord2 = m_DtmRecords[dtmId];
        if (idtmrecord2 != null && idtmrecord2.IsLocked)
        {
          throw new RemoveLockedRecordException(m_Language.GetString("DbAdapter",
                                                                     "RemoveLockedRecordExceptionLockedEntryCouldNotBeRemoved",
                                                                     "Locked entry could not be removed!"));
        }

        m_DtmRecords.Remove(dtmId);
        // do not delete persistent data, because it is not considered here !!
      }
    }


    public int Count()
    {
      FillDtmRecords();
      return m_DtmRecords.Count;
    }
  }
}
