using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// A topology node record; nodeId on each call selects the node whose data is used.
    /// </summary>
    [Guid("443931CD-29E5-4af4-9154-55DCDCC85552")]
    public interface ITopologyRecord : IDBRecord {
        /// <summary>
        /// Gets the node id.
        /// </summary>
        /// <value>The node id.</value>
        string NodeID {
            get;
        }

        /// <summary>
        /// Saves the engineering data.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="engineeringData">The engineering data.</param>
        void SaveEngineeringData(string nodeId, byte[] engineeringData);

        /// <summary>
        /// Loads the engineering data of the node.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        byte[] LoadEngineeringData(string nodeId);

        /// <summary>
        /// Saves the CustomAttributes text Data.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="customAttributesData">The CustomAttributes text Data.</param>
        void SaveCustomAttributes(string nodeId, string customAttributesData);

        /// <summary>
        /// Gets the CustomAttributes text Data.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns>The CustomAttributes text Data.</returns>
        string LoadCustomAttributes(string nodeId);
    }
}
