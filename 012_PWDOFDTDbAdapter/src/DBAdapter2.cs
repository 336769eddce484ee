/*
 * Keeps the kernel's persistent data item for the current project and, when its DBADAPTERVERSION
 * marker is "0", converts the project, topology and DTM engineering data before setting the marker
 * to "1". The converted data is wrapped in a ProjectRecord2, which CreateNewProjectRecord and
 * GetProjectRecord both return. SetPersistentDataItem must therefore run before either of them, or
 * they return null. The DTM catalog record is created on first request and then reused, and
 * Dispose disposes both records.
 */
using System;
using System.Linq;
using PWID.Interfaces;
using PWID.Enumerations;
using System.Xml.Serialization;
using IxmeLix5;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.BackwardCompatible;

namespace PWDO_FDT.DbAdapter
{
    public sealed class DBAdapter2 : clsBase, IDBAdapter2
    {
        private IDTMCatalogRecord2 m_DtmCatalogRecord2;

        /// <summary>
        /// Set only by the constructor and passed to DTMCatalogRecord2 when GetDtmCatalogRecord
        /// first creates it.
        /// </summary>
        private readonly string m_DtmCatalogLocation = "";

        private IQuaneVelPersistentDataItem m_PWPersistentDataItem;

        private IQuaneVelKernel m_PWKernel;

        private IRuntimeFrame m_RuntimeFrame;

        private clsLanguage m_Language;

        private ProjectRecord2 m_ProjectRecord2;

        private UserInformation m_UserInformation;

        public DBAdapter2(IRuntimeFrame runtimeframe, IQuaneVelKernel pwkernel, clsLanguage language, string dtmCatalogLocation)
        {
            m_RuntimeFrame = runtimeframe;
            m_PWKernel = pwkernel;
            m_DtmCatalogLocation = dtmCatalogLocation;
            m_Language = language;
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                // Owned records are disposed only on the disposing path, but the references below
                // are cleared in both cases.
                if (null != m_ProjectRecord2) m_ProjectRecord2.Dispose();
                if (null != m_DtmCatalogRecord2) m_DtmCatalogRecord2.Dispose();
            }

            // Release references to heap objects.
            m_ProjectRecord2 = null;
            m_PWPersistentDataItem = null;
            m_DtmCatalogRecord2 = null;
            m_PWKernel = null;
            m_UserInformation = null;
            m_Language = null;

            return base.Dispose(disposing);
        }

        /// <summary>
        /// Each call replaces the project record: the old one is disposed, the version marker is
        /// read or created, old data is converted if needed, and a new ProjectRecord2 is built over
        /// the item.
        /// </summary>
        public void SetPersistentDataItem(IQuaneVelPersistentDataItem persistentdataitem)
        {
            string dbadapterversion = "";

            // Store reference to current pw kernel projects persistent data.
            m_PWPersistentDataItem = persistentdataitem;

            // Call dispose the current project record if available. 
            // Persistent data will invalidated not early than SetPersistentData is called in callback from pw kernel.
            if (null != m_ProjectRecord2) m_ProjectRecord2.Dispose();

            // Backward compatible checks. Covert the engineering data version 6.2 to 7.0 if necessary.
            // First time call of SetPersistentData
            if (m_PWPersistentDataItem.Items.Count > 0)
            {
                // Existing data without a marker is treated as version "0" by adding the marker as
                // "0". For example, an item holding only ENGINEERINGDATA gets DBADAPTERVERSION =
                // "0" and then goes through conversion below.
                IQuaneVelPersistentDataItem dbadapterversionnode = m_PWPersistentDataItem.GetItem("DBADAPTERVERSION");
                if (null == dbadapterversionnode)
                {
                    dbadapterversionnode = m_PWPersistentDataItem.AddItem("DBADAPTERVERSION", "0");
                }

                dbadapterversion = dbadapterversionnode.Value.ToString();
            }
            // Create new project from scratch.
            else
            {
                // An empty item means a new project, so it is marked "1" at once and no conversion
                // runs.
                m_PWPersistentDataItem.AddItem("DBADAPTERVERSION", "1");
                dbadapterversion = "1";
            }

            // Old version founded, start conversion process.
            if (dbadapterversion == "0")
            {
                IQuaneVelPersistentDataItem engineeringdataitem = m_PWPersistentDataItem.GetItem("ENGINEERINGDATA");
                if (null != engineeringdataitem)
                {
                    Byte[] OldEngineeringData = engineeringdataitem.Value as byte[];

                    // Project engineering data conversion.
                    DbAdapterConverterReflectionFactory factory = new DbAdapterConverterReflectionFactory();

                    // Create converter
                    EngineeringDataVersions sourcedataVersion = factory.GetProjectEngineeringDataVersion(OldEngineeringData);
                    // The factory reads the source version from the project bytes. That single
                    // converter then handles the project, every topology node and every DTM
                    // instance.
                    IEngineeringDataConverter converter = factory.CreateEngineeringDataConverter(m_RuntimeFrame, sourcedataVersion);

                    Byte[] NewEngineeringData = converter.ConvertProjectEngineeringData(OldEngineeringData);

                    // Removing and re-adding replaces each value. Writing "1" here makes later
                    // calls skip conversion for this item.
                    m_PWPersistentDataItem.RemoveItem("ENGINEERINGDATA");
                    m_PWPersistentDataItem.RemoveItem("DBADAPTERVERSION");
                    m_PWPersistentDataItem.AddItem("ENGINEERINGDATA", NewEngineeringData);
                    m_PWPersistentDataItem.AddItem("DBADAPTERVERSION", "1");


                    // Device instance engineering data conversion.

                    // Topology table.
                    foreach (IQuaneVelPersistentDataItem deviceinstanceitem in m_PWPersistentDataItem.GetItem("TopologyTable").Items)
                    {
                        // Only children whose name has the TOPOLOGY_ prefix are converted; other
                        // entries in the table are left untouched.
                        if (deviceinstanceitem.Name.StartsWith("TOPOLOGY_"))
                        {
                            IQuaneVelPersistentDataItem devicedataitem = deviceinstanceitem.GetItem("ENGINEERINGDATA");

                            Byte[] oldDeviceData = devicedataitem.Value as byte[];
                            Byte[] newDeviceData = converter.ConvertTopologyNodeEngineeringData(oldDeviceData);

                            deviceinstanceitem.RemoveItem("ENGINEERINGDATA");
                            deviceinstanceitem.AddItem("ENGINEERINGDATA", newDeviceData);
                        }
                    }

                    // DTM instances
                    foreach (IQuaneVelPersistentDataItem dtminstanceitem in m_PWPersistentDataItem.GetItem("DTMTable").Items)
                    {
                        // As with topology, only DTM_-prefixed children get their ENGINEERINGDATA
                        // converted.
                        if (dtminstanceitem.Name.StartsWith("DTM_"))
                        {
                            IQuaneVelPersistentDataItem dtmdataitem = dtminstanceitem.GetItem("ENGINEERINGDATA");

                            Byte[] oldDtmData = dtmdataitem.Value as byte[];
                            Byte[] newDtmData = converter.ConvertDtmEngineeringData(oldDtmData);

                            dtminstanceitem.RemoveItem("ENGINEERINGDATA");
                            dtminstanceitem.AddItem("ENGINEERINGDATA", newDtmData);
                        }
                    }
                }
                else
                {
                    // Without project engineering data, the problem is only logged. The marker
                    // stays "0", so the next call tries the conversion again.
                    PWDebug.ShowData(PWDebug.L1, "Project Enginneering data missing!");
                }
            }
            // Create record with current pw kernel persistent data
            m_ProjectRecord2 = new ProjectRecord2(m_Language, m_PWPersistentDataItem);
        }

        public IDTMCatalogRecord2 GetDtmCatalogRecord()
        {
            // Created on first call with the stored language, kernel and location, then returned
            // unchanged on every later call until Dispose clears it.
            return m_DtmCatalogRecord2 ?? (m_DtmCatalogRecord2 =
                new DTMCatalogRecord2(m_Language, m_PWKernel, m_DtmCatalogLocation));
        }

        /// <summary>
        /// projectName is not used. Only the user information is kept, so GetProjectRecord can
        /// report it, and the current project record is returned.
        /// </summary>
        public IProjectRecord2 CreateNewProjectRecord(string projectName, UserInformation userInformation)
        {

            // Save penotation information.
            m_UserInformation = userInformation;

            return m_ProjectRecord2;
        }

        public IProjectRecord2 GetProjectRecord(string projectName, UserInformation userInformation, DataAccessModeEnum dataAccessMode, out UserInformation[] competitiveUser)
        {
           
            // Always a one-element array holding the user stored by CreateNewProjectRecord, or
            // null if none was stored. The name, user and access mode arguments are not used.
            competitiveUser = new UserInformation[1];


            competitiveUser[0] = m_UserInformation;

            return m_ProjectRecord2;
        }

        /// <summary>
        /// Has no effect; the project record stays as it is.
        /// </summary>
        public void DeleteProjectRecord(string projectName)
        {
        }
    }
}
