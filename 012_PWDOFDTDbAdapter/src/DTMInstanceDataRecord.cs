/*
 * Wraps one DTM instance data record as two sibling persistent items: DATA_<key> holds the raw
 * bytes and DESCRIPTOR_<key> holds a text descriptor. The constructor finds or creates both under
 * the parent passed in. Reads and writes go straight to those items, with no lock check and no
 * change event. A read returns the stored value only when it has the expected type.
 */
using PWDO_FDT.DbAdapter.Exceptions;

using PWID.Interfaces;
using IxmeLix5;
using OEMFDTContainer.Runtime.Callbacks;

namespace PWDO_FDT.DbAdapter
{
  internal class DTMInstanceDataRecord : clsBase, IDTMInstanceDataRecord
  {
    private IQuaneVelPersistentDataItem m_PWPersistentDataItemData;
    private IQuaneVelPersistentDataItem m_PWPersistentDataItemDescriptor;


    #region "Constructor/Destructor"
    public  DTMInstanceDataRecord(IQuaneVelPersistentDataItem persistentdataitem, string key)
    {
      Key = key;

      m_PWPersistentDataItemData = persistentdataitem.GetItem("DATA_" + key);
      if (m_PWPersistentDataItemData == null)
      {
        m_PWPersistentDataItemData = persistentdataitem.AddItem("DATA_" + key);
      }

      m_PWPersistentDataItemDescriptor = persistentdataitem.GetItem("DESCRIPTOR_" + key);
      if (m_PWPersistentDataItemDescriptor == null)
      {
        m_PWPersistentDataItemDescriptor = persistentdataitem.AddItem("DESCRIPTOR_" + key);
      }
    }


    protected override bool Dispose(bool disposing)
    {
      m_PWPersistentDataItemData = null;
      m_PWPersistentDataItemDescriptor = null;

      return base.Dispose(disposing);
    }
    #endregion


    public string Descriptor
    {
      get
      {
        // Returns an empty string only when the item reference has been released. A descriptor
        // item holding a non-string value yields null.
        string descriptor = "";

        if (m_PWPersistentDataItemDescriptor != null)
        {
          descriptor = m_PWPersistentDataItemDescriptor.Value as string;
        }

        return descriptor;
      }

      set
      {
        if (m_PWPersistentDataItemDescriptor != null)
        {
          m_PWPersistentDataItemDescriptor.Value = value;
        }
      }
    }


    public string Key
    {
      get;

      private set;
    }


    public byte[] ReadData()
    {
      byte[] data = null;

      if (m_PWPersistentDataItemData != null)
      {
        // Null when the item was released by Dispose or when its value is not a byte array.
        data = m_PWPersistentDataItemData.Value as byte[];
      }

      return data;
    }


    public void WriteData(byte[] data)
    {
      if (m_PWPersistentDataItemData != null)
      {
        m_PWPersistentDataItemData.Value = data;
      }
    }
  }
}
