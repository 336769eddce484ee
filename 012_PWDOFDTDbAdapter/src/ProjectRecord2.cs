/*
 * Exposes the project root of the persistent tree through IProjectRecord2, keeping project-level
 * ENGINEERINGDATA and CUSTOMATTRIBUTES items directly on the item it is given. The constructor
 * builds the DTM table and the topology table from that same item. Each table finds or creates its
 * own child, DTMTable or TopologyTable, so both exist as soon as the project record does. Members
 * are explicit interface implementations and are reachable only through an IProjectRecord2
 * reference. Saves require the record to be locked through the base class and do not raise the
 * data-changed event.
 */
using PWID.Interfaces;
using IxmeLix5;
using OEMFDTContainer.Runtime.Callbacks;
using PWDO_FDT.DbAdapter.Exceptions;

namespace PWDO_FDT.DbAdapter
{
   internal class ProjectRecord2 : DBRecord2, IProjectRecord2
   {
      private DTMTable2 m_DTMTable;
      private IQuaneVelPersistentDataItem m_PWPersistentDataItem;
      /// <summary>
      /// The project name and ID are fixed values, not read from the persistent item.
      /// </summary>
      private string m_ProjectName = "QuaneVel";
      private string m_ProjectId = "QuaneVel";
      private TopologyTable2 m_TopologyTable;


      #region "Constructor/Destructor"
      public  ProjectRecord2(clsLanguage language, IQuaneVelPersistentDataItem pwpersistentdata)
        :
        base(language)
      {
        m_PWPersistentDataItem = pwpersistentdata;
        m_DTMTable             = new DTMTable2(language, pwpersistentdata);
        m_TopologyTable        = new TopologyTable2(language, pwpersistentdata);
      }


      /// <summary>
      /// Disposes both tables under the object lock, and each table disposes the records it has
      /// loaded; all references are then dropped.
      /// </summary>
      protected override bool Dispose(bool disposing)
      {
        if (disposing)
        {
          lock (this)
          {
            if (m_DTMTable != null)
            {
              m_DTMTable.Dispose();
            }
            if (m_TopologyTable != null)
            {
              m_TopologyTable.Dispose();
            }
          }
        }

        m_DTMTable = null;
        m_TopologyTable = null;
        m_PWPersistentDataItem = null;

        return base.Dispose(disposing);
      }
      #endregion


      #region IProjectRecord Members

      /// <summary>
      /// Always null; no bulk data location is kept for this project.
      /// </summary>
      string IProjectRecord2.BulkDataRootPath
      {
        get
        {
          return null;
        }
      }


      IDTMTable2 IProjectRecord2.DTMTable
      {
        get
        {
          return m_DTMTable;
        }
      }


      /// <summary>
      /// Returns an empty string when no CUSTOMATTRIBUTES item exists and null when its value is
      /// not a string.
      /// </summary>
      string IProjectRecord2.LoadCustomAttributes()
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


      /// <summary>
      /// Missing project data is logged through PWDebug and returned as null, as is a stored value
      /// that is not a byte array.
      /// </summary>
      byte[] IProjectRecord2.LoadEngineeringData()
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
            PWDebug.ShowData(PWDebug.L1, "Project Enginneering data missing!");
          }
        }
        return engineeringdata;
      }


      string IProjectRecord2.ProjectID
      {
        get
        {
          return m_ProjectId;
        }
      }


      string IProjectRecord2.ProjectName
      {
        get
        {
          return m_ProjectName;
        }
      }


      /// <summary>
      /// Replaces the value of an existing CUSTOMATTRIBUTES item or adds one. An unlocked record
      /// throws before anything is written.
      /// </summary>
      void IProjectRecord2.SaveCustomAttributes(string xmlCustomAttributes)
      {
        if (!IsLocked)
        {
          throw new DataRecordNotLockedException(this.Language.GetString("DbAdapter",
                                                                    "DataRecordNotLockedExceptionCouldNotWriteEngineeringData",
                                                                    "Could not write engineering data of DTM record without locked data record."));
        }

        if (m_PWPersistentDataItem != null)
        {
          IQuaneVelPersistentDataItem customattributes = m_PWPersistentDataItem.GetItem("CUSTOMATTRIBUTES");
          if (customattributes != null)
          {
            customattributes.Value = xmlCustomAttributes;
          }
          else
          {
            m_PWPersistentDataItem.AddItem("CUSTOMATTRIBUTES", xmlCustomAttributes);
          }
        }
      }


      /// <summary>
      /// Uses the same find-or-add steps as SaveCustomAttributes, for the ENGINEERINGDATA bytes.
      /// </summary>
      void IProjectRecord2.SaveEngineeringData(byte[] projectData)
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
            engineeringdataitem.Value = projectData;
          }
          else
          {
            m_PWPersistentDataItem.AddItem("ENGINEERINGDATA", projectData);
          }
        }
      }


      ITopologyTable2 IProjectRecord2.TopologyTable
      {
        get
        {
          return m_TopologyTable;
        }
      }
      #endregion
   }
}
