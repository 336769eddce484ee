// Stand-in for the frame's FDT device object (the add-in that owns the FDT container runtime, not
// in the project): it keeps the project's persistent-data tree, binds the runtime's project store
// (012's DBAdapter2) to it, hands FDT 1.2 DTM answers on to the observers of their project node,
// and runs the diagnosis scanner (031) that fits a node's DTM, reporting the state to the kernel.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using IxmeLix5;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using PWDO_FDT.DbAdapter;
using PWDO_FDT.DiagnosisScan;
using PWID.Classes;
using PWID.Interfaces;

namespace FrameHost
{
    /// <summary>A node of a project's persistent-data tree: a name, a value (text or bytes) and children.</summary>
    public class PersistentDataItem : IQuaneVelPersistentDataItem
    {
        private readonly List<IQuaneVelPersistentDataItem> m_Items = new List<IQuaneVelPersistentDataItem>();

        public PersistentDataItem(string name, object value = null)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; set; }

        public ReadOnlyCollection<IQuaneVelPersistentDataItem> Items { get { lock (m_Items) return m_Items.ToList().AsReadOnly(); } }

        public IQuaneVelPersistentDataItem GetItem(string name)
        {
            lock (m_Items) return m_Items.FirstOrDefault(i => i.Name == name);
        }

        public IQuaneVelPersistentDataItem AddItem(string name)
        {
            lock (m_Items)
            {
                IQuaneVelPersistentDataItem item = GetItem(name);
                if (item == null) m_Items.Add(item = new PersistentDataItem(name));
                return item;
            }
        }

        public IQuaneVelPersistentDataItem AddItem(string name, object value)
        {
            IQuaneVelPersistentDataItem item = AddItem(name);
            item.Value = value;
            return item;
        }

        public bool RemoveItem(string name)
        {
            lock (m_Items) return m_Items.RemoveAll(i => i.Name == name) > 0;
        }
    }

    public class FdtDeviceObject : IDisposable
    {
        private readonly Host m_Host;

        public FdtDeviceObject(Host host, IRuntimeFrame runtimeFrame, string dtmCatalogLocation)
        {
            m_Host = host;
            Language = new clsLanguage(host.SystemInformation, "PWDOFDTLNG", "", "ENG", "English", Host.CLANGUAGE);
            DbAdapter = new DBAdapter2(runtimeFrame, host.Kernel, Language, dtmCatalogLocation);
        }

        public clsLanguage Language { get; private set; }

        /// <summary>The project store the container runtime works on.</summary>
        public DBAdapter2 DbAdapter { get; private set; }

        /// <summary>The kernel hands the project's persistent data over: the store is bound to it (and upgraded).</summary>
        public void SetPersistentData(IQuaneVelPersistentDataItem data)
        {
            DbAdapter.SetPersistentDataItem(data);
        }

        /// <summary>The scanner that fits the node's DTM, or null when none does.</summary>
        public DiagnosisScanComponentBase CreateScanner(IQuaneVelProjectNode node)
        {
            object dtm = node.EndGetObjectPointer(node.BeginGetObjectPointer(clsGuid.GetGuid(), null, null));
            node.BeginReleaseObjectPointer(clsGuid.GetGuid(), null, null);
            if (dtm is Fdt.Dtm.IDtm) return new DiagnosisScanComponentFdt2(node);
            if (dtm is IDtmSingleDeviceDataAccess) return new DiagnosisScanComponentFdt(node);
            var protocols = node.CatalogueObject == null ? new List<QuaneVelProtocol>() : node.CatalogueObject.SupportedProtocols.ToList();
            if (protocols.Any(p => p.Name.IndexOf("HART", StringComparison.OrdinalIgnoreCase) >= 0)) return new DiagnosisScanComponentHart(node);
            if (protocols.Any(p => p.Name.IndexOf("Profibus", StringComparison.OrdinalIgnoreCase) >= 0)) return new DiagnosisScanComponentProfibus(node);
            return null;
        }

        /// <summary>Starts the scan; when it ends with a state the kernel's diagnosis reports it.</summary>
        public AsyncResult<QuaneVelDiagnosisDataItem> StartDiagnosis(DiagnosisScanComponentBase scanner)
        {
            var result = new AsyncResult<QuaneVelDiagnosisDataItem>(ar =>
            {
                var r = (AsyncResult<QuaneVelDiagnosisDataItem>)ar;
                QuaneVelDiagnosisDataItem item = null;
                try { item = r.EndInvoke(); } catch (Exception) { }
                if (item != null) m_Host.Kernel.Diagnosis.Report(item.Node, item.State);
            }, null);
            scanner.StartDiagnosisUpdate(result);
            return result;
        }

        public void Dispose()
        {
            DbAdapter.Dispose();
        }
    }

    /// <summary>
    /// The container an FDT 1.2 DTM of a project node answers to: each answer goes to the node's
    /// observers that take it (the diagnosis scanner registers itself as one).
    /// </summary>
    public class NodeDtmEvents : IDtmSingleDeviceDataAccessEvents
    {
        private readonly ProjectNode m_Node;

        public NodeDtmEvents(ProjectNode node) { m_Node = node; }

        private void Forward(Action<IDtmSingleDeviceDataAccessEvents> call)
        {
            foreach (var observer in m_Node.Observers.OfType<IDtmSingleDeviceDataAccessEvents>()) call(observer);
        }

        public void OnItemListResponse(string invokeId, string response) { Forward(o => o.OnItemListResponse(invokeId, response)); }

        public void OnReadResponse(string invokeId, string response) { Forward(o => o.OnReadResponse(invokeId, response)); }

        public void OnWriteResponse(string invokeId, string response) { Forward(o => o.OnWriteResponse(invokeId, response)); }

        public void OnDeviceItemListChanged(string systemTag) { Forward(o => o.OnDeviceItemListChanged(systemTag)); }
    }
}
