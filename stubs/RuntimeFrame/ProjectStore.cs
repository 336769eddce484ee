// Stand-in for the container engine (RuntimeFrame): the project-store callbacks that a frame
// implements (IDBAdapter2 and its records) and the project conversion (042) writes to.
using System;

namespace OEMFDTContainer.Runtime.Callbacks
{
    public partial interface IDBAdapter2
    {
        IProjectRecord2 CreateNewProjectRecord(string projectName, UserInformation userInformation);

        IProjectRecord2 GetProjectRecord(string projectName, UserInformation userInformation, DataAccessModeEnum dataAccessMode, out UserInformation[] competitiveUser);

        void DeleteProjectRecord(string projectName);
    }

    public partial interface IDBRecord2
    {
        bool IsLocked { get; }

        bool Lock(UserInformation userInformation, out UserInformation lockedByUser);

        void Unlock();
    }

    public partial interface IProjectRecord2 : IDBRecord2, IDisposable
    {
        string ProjectName { get; }

        string ProjectID { get; }

        string BulkDataRootPath { get; }

        IDTMTable2 DTMTable { get; }

        ITopologyTable2 TopologyTable { get; }

        byte[] LoadEngineeringData();

        void SaveEngineeringData(byte[] projectData);

        string LoadCustomAttributes();

        void SaveCustomAttributes(string xmlCustomAttributes);
    }

    public partial interface IDTMTable2
    {
        IDTMRecord2 this[string dtmId] { get; }

        IDTMRecord2 this[int index] { get; }

        IDTMRecord2 Add(string dtmId);

        void RemoveDTM(string dtmId);

        int Count();
    }

    public partial interface IDTMRecord2 : IDBRecord2
    {
        string DTMID { get; }

        IDTMInstanceData InstanceData { get; }

        byte[] LoadEngineeringData();

        void SaveEngineeringData(byte[] engineeringData);

        string LoadCustomAttributes();

        void SaveCustomAttributes(string customAttributesData);
    }

    public partial interface ITopologyTable2
    {
        ITopologyRecord2 this[string nodeId] { get; }

        ITopologyRecord2 this[int index] { get; }

        ITopologyRecord2 Add(string nodeId);

        void Remove(string nodeId);

        int Count();
    }

    public partial interface ITopologyRecord2 : IDBRecord2
    {
        string NodeID { get; }

        byte[] LoadEngineeringData();

        void SaveEngineeringData(byte[] engineeringData);

        string LoadCustomAttributes();

        void SaveCustomAttributes(string customAttributesData);
    }

    /// <summary>The instance data of one DTM: records of keyed blobs in one format.</summary>
    public partial interface IDTMInstanceData : IDBRecord2
    {
        Guid FormatId { get; set; }

        IDTMInstanceDataRecord this[string key] { get; }

        IDTMInstanceDataRecord this[int index] { get; }

        IDTMInstanceDataRecord AddRecord(string key);

        void RemoveRecord(string key);

        int Count();
    }

    public partial interface IDTMInstanceDataRecord
    {
        string Key { get; }

        string Descriptor { get; set; }

        byte[] ReadData();

        void WriteData(byte[] data);
    }
}
