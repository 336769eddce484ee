/*
 * Keeps a project's topology records under a TopologyTable child item and exposes them by node id
 * or by sorted position. The constructor only finds or creates that child. FillTopologyRecords
 * builds the in-memory list the first time an indexer, Add, Remove or Count is called, making one
 * TopologyRecord2 per TOPOLOGY_ child. Add and Remove keep the list and the persistent tree in
 * step: Add creates the node's item through the record constructor, and Remove deletes it. Neither
 * checks a lock on the table; Remove refuses only a record that is itself locked.
 */
using System;
using System.Collections.Generic;
using OEMFDTContainer.Runtime.Callbacks;
using PWID.Interfaces;
using PWDO_FDT.DbAdapter.Exceptions;
using IxmeLix5;

namespace PWDO_FDT.DbAdapter
{
    // contains all available topology records for this project
    internal class TopologyTable2 : clsBase, ITopologyTable2
    {
        /// <summary>
        /// Sorted by node id. It stays null until FillTopologyRecords runs, and every public member
        /// calls that method first.
        /// </summary>
        private SortedList<string, ITopologyRecord2> m_TopologyRecords;
        private IQuaneVelPersistentDataItem m_PWPersistentDataItem;
        /// <summary>
        /// Passed to every record and used for the localized exception texts.
        /// </summary>
        private clsLanguage m_Language;


        #region "Constructor/Destructor"

        public TopologyTable2(clsLanguage language, IQuaneVelPersistentDataItem persistentdataitem)
        {
            m_Language = language;
            // The child name is fixed, so every TopologyTable2 built on the same project item
            // shares one TopologyTable child.
            m_PWPersistentDataItem = persistentdataitem.GetItem("TopologyTable");
            if (m_PWPersistentDataItem == null)
            {
                m_PWPersistentDataItem = persistentdataitem.AddItem("TopologyTable");
            }
        }


        /// <summary>
        /// Disposes the cached records under the object lock only when disposing is true; the
        /// references are dropped in both cases.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this)
                {
                    if (m_TopologyRecords != null)
                    {
                        foreach (ITopologyRecord2 topologyrecord in m_TopologyRecords.Values)
                        {
                            ((TopologyRecord2) topologyrecord).Dispose();
                        }
                        m_TopologyRecords.Clear();
                    }
                }
            }

            m_Language = null;
            m_TopologyRecords = null;
            m_PWPersistentDataItem = null;

            return base.Dispose(disposing);
        }

        #endregion


        private void FillTopologyRecords()
        {
            // lock because of possible race condition
            // maybe to agressive, but startup will be okay!
            lock (this)
            {
                // Only the first call builds the list; later calls return without scanning. After
                // Dispose the persistent item is null, so a rebuild would give an empty list.
                if (m_TopologyRecords == null)
                {
                    m_TopologyRecords = new SortedList<string, ITopologyRecord2>();

                    // fill list with existing records
                    if (m_PWPersistentDataItem != null)
                    {
                        // must be dynamic enough, because in db all guids will be used
                        // and not the pact id
                        foreach (IQuaneVelPersistentDataItem item in m_PWPersistentDataItem.Items)
                        {
                            // look for a topology record data
                            if (item.Name.StartsWith("TOPOLOGY_"))
                            {
                                // get the topology id and create bew topology record
                                string topologyid = item.Name.Substring("TOPOLOGY_".Length);
                                // The id is the name after the prefix, so an item named
                                // TOPOLOGY_N1 becomes record N1. The record constructor finds that
                                // same item instead of adding another.
                                var topologyrecord = new TopologyRecord2(m_Language, m_PWPersistentDataItem, topologyid);

                                // add his record record to list
                                m_TopologyRecords.Add(topologyid, topologyrecord);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Any failure, including an id not in the list, is rethrown as the adapter's
        /// KeyNotFoundException carrying the original exception.
        /// </summary>
        public ITopologyRecord2 this[string nodeId]
        {
            get
            {
                FillTopologyRecords();
                try
                {
                    lock (((System.Collections.ICollection)m_TopologyRecords).SyncRoot)
                    {
                        return m_TopologyRecords[nodeId];
                    }
                }
                catch (Exception ex)
                {
                    // dbError not supported within this interface!
                    throw new Exceptions.KeyNotFoundException("Node ID", ex);
                }
            }
        }


        /// <summary>
        /// Positions follow sorted node id order, so with ids N2 and N1, index 0 is N1. Any failure
        /// is rethrown as the adapter's IndexOutOfRangeException without the original exception.
        /// </summary>
        public ITopologyRecord2 this[int index]
        {
            get
            {
                FillTopologyRecords();
                try
                {
                    lock (((System.Collections.ICollection)m_TopologyRecords).SyncRoot)
                    {
                        return m_TopologyRecords.Values[index];
                    }
                }
                catch (Exception)
                {
                    // dbError not supported within this interface!
                    throw new Exceptions.IndexOutOfRangeException(m_Language.GetString("DbAdapter",
                                                                            "IndexOutOfRangeExceptionTopologyRecordInTopologyTable",
                                                                            "Index of topology record in topology table."));
                }
            }
        }


        /// <summary>
        /// Rejects an id already in the list. Otherwise the record constructor finds or adds
        /// TOPOLOGY_&lt;nodeId&gt; in the persistent tree before the record is cached.
        /// </summary>
        public ITopologyRecord2 Add(string nodeId)
        {
            FillTopologyRecords();
            lock (((System.Collections.ICollection)m_TopologyRecords).SyncRoot)
            {
                // a topology record with that node id exists within this db already
                if (m_TopologyRecords.ContainsKey(nodeId))
                {
                    // dbError not supported within this interface!
                    throw new AddTopologyRecordException(m_Language.GetString("DbAdapter",
                                                                              "AddTopologyRecordExceptionTopologyRecordWithGivenIdAlreadyExists",
                                                                              "A topology record with the given ID already exist."));
                }
                // finally add the topology record
                ITopologyRecord2 topologyrecord = new TopologyRecord2(m_Language, m_PWPersistentDataItem, nodeId);
                m_TopologyRecords.Add(nodeId, topologyrecord);

                // data changed event is not needed for topology table, because mechanism inside topology record is enough

                return topologyrecord;
            }
        }


        /// <summary>
        /// Refuses unknown ids and records that report themselves locked. It then removes the node
        /// from both the list and the persistent tree, so the node does not return when the list is
        /// rebuilt.
        /// </summary>
        public void Remove(string nodeId)
        {
            FillTopologyRecords();

            lock (((System.Collections.ICollection)m_TopologyRecords).SyncRoot)
            {
                if (!m_TopologyRecords.ContainsKey(nodeId))
                {
                    throw new RemoveTopologyRecordException(m_Language.GetString("DbAdapter",
                                                                                 "RemoveTopologyRecordExceptionCouldNotRemoveANotExistingRecord",
                                                                                 "Could not remove a not existing record."));
                }

                IDBRecord2 idbrecord2 = m_TopologyRecords[nodeId];
                if (idbrecord2 != null && idbrecord2.IsLocked)
                {
                    throw new RemoveLockedRecordException(m_Language.GetString("DbAdapter",
                                                                               "RemoveLockedRecordExceptionLockedEntryCouldNotBeRemoved",
                                                                               "Locked entry could not be removed!"));
                }

                m_TopologyRecords.Remove(nodeId);
                // delete persistent data because currently topology children are never added to their parents!!!!
                m_PWPersistentDataItem.RemoveItem("TOPOLOGY_" + nodeId);
            }
        }


        /// <summary>
        /// Reads the count without the SyncRoot lock that the other members take.
        /// </summary>
        public int Count()
        {
            FillTopologyRecords();
            return m_TopologyRecords.Count;
        }
    }
}
