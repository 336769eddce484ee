/*
 * Represents one topology node as a TOPOLOGY_<nodeId> child of the topology table item, storing
 * ENGINEERINGDATA bytes and CUSTOMATTRIBUTES text beneath it. Both save methods require the record
 * to be locked through the base class. Each finds or adds its child item and then raises the
 * data-changed event. The load methods return null or an empty string when nothing is stored.
 */
using PWDO_FDT.DbAdapter.Exceptions;

using PWID.Interfaces;
using IxmeLix5;
using OEMFDTContainer.Runtime.Callbacks;

namespace PWDO_FDT.DbAdapter
{
  internal class TopologyRecord2 : DBRecord2, ITopologyRecord2
  {
    private IQuaneVelPersistentDataItem m_PWPersistentDataItem;


    #region "Constructor/Destructor"
    public  TopologyRecord2(clsLanguage language, IQuaneVelPersistentDataItem persistentdataitem, string nodeId) : base(language)
    {
      NodeID = nodeId;
      
      // Finding the item before adding keeps one TOPOLOGY_ item per node id. This holds whether
      // TopologyTable2 builds the record while loading existing items or through its Add.
      m_PWPersistentDataItem = persistentdataitem.GetItem("TOPOLOGY_" + nodeId);
      if (m_PWPersistentDataItem == null)
      {
        m_PWPersistentDataItem = persistentdataitem.AddItem("TOPOLOGY_" + nodeId);
      }
    }


    /// <summary>
    /// Only drops the item reference; the persistent data itself stays in the tree.
    /// </summary>
    protected override bool Dispose(bool disposing)
    {
      m_PWPersistentDataItem = null;

      return base.Dispose(disposing);
    }
    #endregion


    public string NodeID
    {
      get;

      private set;
    }


    /// <summary>
    /// Throws on an unlocked record before writing. Otherwise it replaces the existing
    /// ENGINEERINGDATA value or adds the item, then raises the data-changed event.
    /// </summary>
    public void SaveEngineeringData(byte[] engineeringData)
    {
      if (!IsLocked)
      {
        throw new DataRecordNotLockedException(this.Language.GetString("DbAdapter",
                                                                       "DataRecordNotLockedExceptionCouldNotSaveTopologyEngineeringData",
                                                                       "Could not save engineering data of topology without locked data record."));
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

      // fire data changed event
      RaiseDataChangedEvent();
    }


    /// <summary>
    /// A missing item is logged through PWDebug and returns null; a stored value that is not a byte
    /// array also returns null.
    /// </summary>
    public byte[] LoadEngineeringData()
    {
      byte[] engineeringdata = null;

      if (m_PWPersistentDataItem != null)
      {
        IQuaneVelPersistentDataItem engineeringdataitem = m_PWPersistentDataItem.GetItem("ENGINEERINGDATA");
        if (engineeringdataitem != null)
        {
          engineeringdata = engineeringdataitem.Value as byte[];
        }
        else
        {
          PWDebug.ShowData(PWDebug.L1, "Topology Enginneering data missing!");
        }
      }

      return engineeringdata;
    }


    public void SaveCustomAttributes(string customAttributesData)
    {
      if (!IsLocked)
      {
        throw new DataRecordNotLockedException(this.Language.GetString("DbAdapter",
                                                                       "DataRecordNotLockedExceptionCouldNotSaveTopologyCustomAttributes",
                                                                       "Could not save custom attributs of topology without locked data record."));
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


    /// <summary>
    /// Returns an empty string when no CUSTOMATTRIBUTES item exists and null when the stored value
    /// is not a string.
    /// </summary>
    public string LoadCustomAttributes()
    {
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
