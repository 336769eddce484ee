// Stand-in for the frame's project stores: a 2.x DB adapter (IDBAdapter) and a current one
// (IDBAdapter2), both kept in memory, between which FdtDbAdapterConverter (042) migrates.
using System;
using System.Collections.Generic;
using System.Linq;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x;
using OEMFDTContainer.Runtime.Callbacks;

namespace ContainerExample.ProjectStores
{
    /// <summary>Lock state shared by every record kind of both stores.</summary>
    public abstract class MemoryRecord : IDBRecord, IDBRecord2
    {
        private UserInformation _lockedBy;

        public DBRecordEvents Events { get; } = new DBRecordEvents();

        public bool IsLocked => _lockedBy != null;

        public bool Lock(UserInformation userInformation, out UserInformation lockedByUser)
        {
            lock (Events)
            {
                lockedByUser = _lockedBy;
                if (_lockedBy != null && _lockedBy != userInformation)
                {
                    return false;
                }

                _lockedBy = userInformation;
            }

            Events.OnLocked(this, userInformation);
            return true;
        }

        public void Unlock()
        {
            var user = _lockedBy;
            _lockedBy = null;
            Events.OnUnlocked(this, user);
        }

        public void TriggerDataChangedEvent(string changedData, string changeInfo) => Events.OnDataChanged(this, _lockedBy, changedData, changeInfo);

        public void Dispose()
        {
        }

        public byte[] EngineeringData { get; set; }

        public string CustomAttributes { get; set; }
    }

    /// <summary>Records by id in insertion order.</summary>
    public sealed class MemoryTable<T> where T : class
    {
        private readonly List<KeyValuePair<string, T>> _records = new List<KeyValuePair<string, T>>();
        private readonly Func<string, T> _create;

        public MemoryTable(Func<string, T> create) => _create = create;

        public T this[string id] => _records.FirstOrDefault(r => r.Key == id).Value;

        public T this[int index] => _records[index].Value;

        public T Add(string id)
        {
            var record = _create(id);
            _records.Add(new KeyValuePair<string, T>(id, record));
            return record;
        }

        public void Remove(string id) => _records.RemoveAll(r => r.Key == id);

        public int Count() => _records.Count;
    }

    // ---- 2.x store ----

    public sealed class Db2xAdapter : IDBAdapter
    {
        public Dictionary<string, Project2x> Projects { get; } = new Dictionary<string, Project2x>();

        public IDTMCatalogRecord GetDTMCatalogRecord() => new Catalog2x();

        public IProjectRecord CreateNewProjectRecord(string projectName, UserInformation userInformation) => Projects[projectName] = new Project2x(projectName);

        public IProjectRecord GetProjectRecord(string projectName, UserInformation userInformation, DataAccessModeEnum dataAccessMode, out UserInformation[] competitiveUser)
        {
            competitiveUser = new UserInformation[0];
            return Projects[projectName];
        }

        private sealed class Catalog2x : MemoryRecord, IDTMCatalogRecord
        {
            public string Load() => CustomAttributes;

            public void Save(string content) => CustomAttributes = content;
        }
    }

    public sealed class Project2x : MemoryRecord, IProjectRecord, IDTMTable, ITopologyTable
    {
        private readonly MemoryTable<Dtm2x> _dtms = new MemoryTable<Dtm2x>(id => new Dtm2x(id));
        private readonly MemoryTable<Topology2x> _nodes = new MemoryTable<Topology2x>(id => new Topology2x(id));

        public Project2x(string name) => ProjectName = ProjectID = name;

        public string ProjectName { get; }

        public string ProjectID { get; }

        public IDTMTable DTMTable => this;

        public ITopologyTable TopologyTable => this;

        public void SaveEngineeringData(string projectId, byte[] projectData) => EngineeringData = projectData;

        public byte[] LoadEngineeringData(string projectId) => EngineeringData;

        public void SaveCustomAttributes(string projectId, string xmlCustomAttributes) => CustomAttributes = xmlCustomAttributes;

        public string LoadCustomAttributes(string projectId) => CustomAttributes;

        public void DeleteProjectRecord(string projectId) => EngineeringData = null;

        IDTMRecord IDTMTable.this[string dtmId] => _dtms[dtmId];

        IDTMRecord IDTMTable.this[int index] => _dtms[index];

        IDTMRecord IDTMTable.Add(string dtmId) => _dtms.Add(dtmId);

        void IDTMTable.RemoveDTM(string dtmId) => _dtms.Remove(dtmId);

        int IDTMTable.Count() => _dtms.Count();

        ITopologyRecord ITopologyTable.this[string nodeId] => _nodes[nodeId];

        ITopologyRecord ITopologyTable.this[int index] => _nodes[index];

        ITopologyRecord ITopologyTable.Add(string nodeId) => _nodes.Add(nodeId);

        void ITopologyTable.Remove(string nodeId) => _nodes.Remove(nodeId);

        int ITopologyTable.Count() => _nodes.Count();
    }

    public sealed class Dtm2x : MemoryRecord, IDTMRecord
    {
        public Dtm2x(string id) => DTMID = id;

        public string DTMID { get; }

        public byte[] DtmData { get; set; }

        public void SaveEngineeringData(string dtmId, byte[] engineeringData) => EngineeringData = engineeringData;

        public byte[] LoadEngineeringData(string dtmId) => EngineeringData;

        public void SaveDTMData(string dtmId, byte[] configurationData) => DtmData = configurationData;

        public byte[] LoadDTMData(string dtmId) => DtmData;

        public void SaveCustomAttributes(string dtmId, string customAttributesData) => CustomAttributes = customAttributesData;

        public string LoadCustomAttributes(string dtmId) => CustomAttributes;
    }

    public sealed class Topology2x : MemoryRecord, ITopologyRecord
    {
        public Topology2x(string id) => NodeID = id;

        public string NodeID { get; }

        public void SaveEngineeringData(string nodeId, byte[] engineeringData) => EngineeringData = engineeringData;

        public byte[] LoadEngineeringData(string nodeId) => EngineeringData;

        public void SaveCustomAttributes(string nodeId, string customAttributesData) => CustomAttributes = customAttributesData;

        public string LoadCustomAttributes(string nodeId) => CustomAttributes;
    }

    // ---- current store ----

    public sealed class MemoryDbAdapter2 : IDBAdapter2
    {
        public Dictionary<string, Project> Projects { get; } = new Dictionary<string, Project>();

        public IProjectRecord2 CreateNewProjectRecord(string projectName, UserInformation userInformation) => Projects[projectName] = new Project(projectName);

        public IProjectRecord2 GetProjectRecord(string projectName, UserInformation userInformation, DataAccessModeEnum dataAccessMode, out UserInformation[] competitiveUser)
        {
            competitiveUser = new UserInformation[0];
            return Projects[projectName];
        }

        public void DeleteProjectRecord(string projectName) => Projects.Remove(projectName);
    }

    public sealed class Project : MemoryRecord, IProjectRecord2, IDTMTable2, ITopologyTable2
    {
        public Project(string name) => ProjectName = ProjectID = name;

        public MemoryTable<Dtm> Dtms { get; } = new MemoryTable<Dtm>(id => new Dtm(id));

        public MemoryTable<TopologyNode> Nodes { get; } = new MemoryTable<TopologyNode>(id => new TopologyNode(id));

        public string ProjectName { get; }

        public string ProjectID { get; }

        public string BulkDataRootPath => string.Empty;

        public IDTMTable2 DTMTable => this;

        public ITopologyTable2 TopologyTable => this;

        public byte[] LoadEngineeringData() => EngineeringData;

        public void SaveEngineeringData(byte[] projectData) => EngineeringData = projectData;

        public string LoadCustomAttributes() => CustomAttributes;

        public void SaveCustomAttributes(string xmlCustomAttributes) => CustomAttributes = xmlCustomAttributes;

        IDTMRecord2 IDTMTable2.this[string dtmId] => Dtms[dtmId];

        IDTMRecord2 IDTMTable2.this[int index] => Dtms[index];

        IDTMRecord2 IDTMTable2.Add(string dtmId) => Dtms.Add(dtmId);

        void IDTMTable2.RemoveDTM(string dtmId) => Dtms.Remove(dtmId);

        int IDTMTable2.Count() => Dtms.Count();

        ITopologyRecord2 ITopologyTable2.this[string nodeId] => Nodes[nodeId];

        ITopologyRecord2 ITopologyTable2.this[int index] => Nodes[index];

        ITopologyRecord2 ITopologyTable2.Add(string nodeId) => Nodes.Add(nodeId);

        void ITopologyTable2.Remove(string nodeId) => Nodes.Remove(nodeId);

        int ITopologyTable2.Count() => Nodes.Count();
    }

    public sealed class Dtm : MemoryRecord, IDTMRecord2, IDTMInstanceData
    {
        private readonly MemoryTable<InstanceRecord> _records = new MemoryTable<InstanceRecord>(key => new InstanceRecord(key));

        public Dtm(string id) => DTMID = id;

        public string DTMID { get; }

        public IDTMInstanceData InstanceData => this;

        public Guid FormatId { get; set; }

        public byte[] LoadEngineeringData() => EngineeringData;

        public void SaveEngineeringData(byte[] engineeringData) => EngineeringData = engineeringData;

        public string LoadCustomAttributes() => CustomAttributes;

        public void SaveCustomAttributes(string customAttributesData) => CustomAttributes = customAttributesData;

        public IDTMInstanceDataRecord this[string key] => _records[key];

        public IDTMInstanceDataRecord this[int index] => _records[index];

        public IDTMInstanceDataRecord AddRecord(string key) => _records.Add(key);

        public void RemoveRecord(string key) => _records.Remove(key);

        int IDTMInstanceData.Count() => _records.Count();
    }

    public sealed class InstanceRecord : IDTMInstanceDataRecord
    {
        private byte[] _data;

        public InstanceRecord(string key) => Key = key;

        public string Key { get; }

        public string Descriptor { get; set; }

        public byte[] ReadData() => _data;

        public void WriteData(byte[] data) => _data = data;
    }

    public sealed class TopologyNode : MemoryRecord, ITopologyRecord2
    {
        public TopologyNode(string id) => NodeID = id;

        public string NodeID { get; }

        public byte[] LoadEngineeringData() => EngineeringData;

        public void SaveEngineeringData(byte[] engineeringData) => EngineeringData = engineeringData;

        public string LoadCustomAttributes() => CustomAttributes;

        public void SaveCustomAttributes(string customAttributesData) => CustomAttributes = customAttributesData;
    }
}
