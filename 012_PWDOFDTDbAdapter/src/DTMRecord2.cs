/*
 * Represents one DTM in the persistent tree as a DTM_<id> child of the table item. It holds
 * ENGINEERINGDATA bytes, CUSTOMATTRIBUTES text and, through the DTMInstanceData built in the
 * constructor, the instance data records. Save methods require the record to be locked through the
 * base class and find or add their child item. Load methods return null or an empty string when
 * nothing is stored. Dispose releases the instance data before dropping references.
 */
using PWDO_FDT.DbAdapter.Exceptions;

using PWID.Interfaces;
using IxmeLix5;
using OEMFDTContainer.Runtime.Callbacks;

namespace PWDO_FDT.DbAdapter
{
  internal class DTMRecord2 : DBRecord2, IDTMRecord2
  {
    private DTMInstanceData m_DtmInstanceData;
    private IQuaneVelPersistentDataItem m_PWPersistentDataItem;


    public DTMRecord2(clsLanguage language, IQuaneVelPersistentDataItem persistentdataitem, string dtmId) : base(language)
    {
      DTMID = dtmId;
      
      // Reuses an existing DTM_<id> item. A record built for an id already stored, as DTMTable2
      // does when it fills its list, therefore reads the stored data instead of starting empty.
      m_PWPersistentDataItem = persistentdataitem.GetItem("DTM_" + dtmId);
      if (m_PWPersistentDataItem == null)
      {
        m_PWPersistentDataItem = persistentdataitem.AddItem("DTM_" + dtmId);
      }

      // Created eagerly, so its DTMINSTANCEDATA_ child item exists as soon as the DTM record does.
      m_DtmInstanceData = new DTMInstanceData(language, m_PWPersistentDataItem);
    }


    protected override bool Dispose(bool disposing)
    {
      if (disposing)
      {
        lock (this)
        {
          if (m_DtmInstanceData != null)
          {
            m_DtmInstanceData.Dispose();
          }
        }
      }

      m_DtmInstanceData = null;
      m_PWPersistentDataItem = null;

      return base.Dispose(disposing);
    }


    public string DTMID
    {
      get;

      private set;
    }


    public IDTMInstanceData InstanceData
    {
      get
      {
        return m_DtmInstanceData;
      }
    }


    /// <summary>
    /// Stores the bytes without raising the data-changed event; of the two save methods here only
    /// SaveCustomAttributes raises it.
    /// </summary>
    public void SaveEngineeringData(byte[] engineeringData)
    {
      if (!IsLocked)
      {
        throw new DataRecordNotLockedException(Language.GetString("DbAdapter",
                                                                  "DataRecordNotLockedExceptionCouldNotWriteEngineeringData",
                                                                  "Could not write engineering data of DTM record without locked data record."));
      }

      if (m_PWPersistentDataItem != null)
      {
        IQuaneVelPersistentDataItem engineeringdataitem = m_PWPersistentDataItem.GetItem("ENGINEERINGDATA");
        if (engineeringdataitem != null)
        {
          engineeringdataitem.Value = engineeringData;
        }
        else
        {
          m_PWPersistentDataItem.AddItem("ENGINEERINGDATA", engineeringData);
        }
      }
    }


    public byte[] LoadEngineeringData()
    {
      byte[] engineeringdata = null;

      if (m_PWPersistentDataItem != null)
      {
        IQuaneVelPersistentDataItem engineeringdataitem = m_PWPersistentDataItem.GetItem("ENGINEERINGDATA");
        if (engineeringdataitem != null)
        {
          // Null if the stored value is not a byte array; a missing item is logged through PWDebug
          // and also yields null.
          engineeringdata = engineeringdataitem.Value as byte[];
        }
        else
        {
          PWDebug.ShowData(PWDebug.L1, "DTM Enginneering data missing!");
        }
      }

      return engineeringdata;
    }


    public void SaveCustomAttributes(string customAttributesData)
    {
      if (!IsLocked)
      {
        throw new DataRecordNotLockedException(Language.GetString("DbAdapter",
                                                                  "DataRecordNotLockedExceptionCouldNotSaveTopologyCustomAttributes",
                                                                  "Could not save engineering data of topology without locked data record."));
      }

      if (m_PWPersistentDataItem != null)
      {
        IQuaneVelPersistentDataItem customattributes = m_PWPersistentDataItem.GetItem("CUSTOMATTRIBUTES");
        if (customattributes != null)
        {
          customattributes.Value = customAttributesData;
        }
        else
        {
          m_PWPersistentDataItem.AddItem("CUSTOMATTRIBUTES", customAttributesData);
        }
      }

      // fire data changed event
      RaiseDataChangedEvent();
    }


    public string LoadCustomAttributes()
    {
      // An empty string means there is no CUSTOMATTRIBUTES item; a non-string value gives null
      // instead.
      string customAttributesData = "";

      if (m_PWPersistentDataItem != null)
      {
        IQuaneVelPersistentDataItem customattributesitem = m_PWPersistentDataItem.GetItem("CUSTOMATTRIBUTES");
        if (customattributesitem != null)
        {
          customAttributesData = customattributesitem.Value as string;
        }
      }

      return customAttributesData;
    }
  }
}
