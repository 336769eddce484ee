/*
 * Adapts a catalogue node entry of an update file to IQuaneVelCatalogueNode, so an offered device
 * can be shown like an installed one. Most properties read the node entry directly. The vendor and
 * the DTM id, version and version date fall back to the owning DTM entry when the node's own value
 * is null or empty. The protocol lists are rebuilt from the node's child items on every read.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using IxmeLix5;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;

namespace SOLRIREL.UpdateManager.Classes
{
    /// <summary>
    /// A device that an update offers, shown in the update catalogue: the catalogue node that the
    /// update file holds under one of its DTMs (the reverse of clsDataItemCatalogueNode's
    /// constructor from a live catalogue node).
    /// </summary>
    public class clsCatalogueItem : clsPWBase, IQuaneVelCatalogueNode
    {
        /// <summary>
        /// The DTM entry that holds m_Node. It supplies values that the node entry leaves empty.
        /// </summary>
        private readonly clsDataItemDtm m_Dtm;
        private readonly clsDataItemCatalogueNode m_Node;

        public clsCatalogueItem(clsUpdateInfoItem updateinfo, clsDataItemDtm dtm, clsDataItemCatalogueNode node)
        {
            UpdateInfo = updateinfo;
            m_Dtm = dtm;
            m_Node = node;
        }

        /// <summary>The update that brings this device.</summary>
        public clsUpdateInfoItem UpdateInfo { get; private set; }

        public override string Id
        {
            // Falls back to the base id only when the node's id is null. An empty id is returned
            // as it is.
            get { return m_Node.Id ?? base.Id; }
        }

        public string Name { get { return m_Node.Name; } }
        public string Description { get { return m_Node.Description; } }
        public Icon Icon { get { return m_Node.Icon; } }
        public Bitmap DeviceBitmap { get { return m_Node.DeviceBitmap; } }
        /// <summary>
        /// A node vendor of null or "" gives the DTM's vendor. For example, node "" and DTM "Acme"
        /// return "Acme".
        /// </summary>
        public string Vendor { get { return string.IsNullOrEmpty(m_Node.Vendor) ? m_Dtm.Vendor : m_Node.Vendor; } }
        public string Group { get { return m_Node.Group; } }
        public string SpecVersion { get { return m_Node.SpecVersion; } }
        public string DeviceTypeId { get { return m_Node.DeviceTypeId; } }
        public string DeviceTypeVersion { get { return m_Node.DeviceTypeVersion; } }
        public string DeviceTypeVersionDate { get { return m_Node.DeviceTypeVersionDate; } }
        /// <summary>
        /// The same fallback rule as Vendor: an empty node value takes the DTM entry's id.
        /// </summary>
        public string DTMId { get { return string.IsNullOrEmpty(m_Node.DTMId) ? m_Dtm.DTMId : m_Node.DTMId; } }
        public string DTMVersion { get { return string.IsNullOrEmpty(m_Node.DTMVersion) ? m_Dtm.Version : m_Node.DTMVersion; } }
        /// <summary>
        /// Falls back to the DTM's version date string, not to a date value.
        /// </summary>
        public string DTMVersionDate { get { return string.IsNullOrEmpty(m_Node.DTMVersionDate) ? m_Dtm.VersionDateString : m_Node.DTMVersionDate; } }
        public string ProgId { get { return m_Node.ProgId; } }
        public string DtmRootPath { get { return m_Node.DtmRootPath; } }

        public ReadOnlyCollection<QuaneVelProtocol> RequiredProtocols
        {
            // Builds a new read-only list on every call, in the order GetItems returns. Callers
            // cannot change the node through it.
            get { return m_Node.GetItems<clsDataItemRequiredProtocol>().Select(p => new QuaneVelProtocol(p.Id, p.Name)).ToList().AsReadOnly(); }
        }

        public ReadOnlyCollection<QuaneVelProtocol> SupportedProtocols
        {
            // Built like RequiredProtocols, from the supported-protocol items instead.
            get { return m_Node.GetItems<clsDataItemSupportedProtocol>().Select(p => new QuaneVelProtocol(p.Id, p.Name)).ToList().AsReadOnly(); }
        }

        /// <summary>An offered device is not installed yet, so it supports no use case.</summary>
        public bool UseCaseSupported(QuaneVelEnumDeviceUseCase usecase)
        {
            return false;
        }
    }
}
