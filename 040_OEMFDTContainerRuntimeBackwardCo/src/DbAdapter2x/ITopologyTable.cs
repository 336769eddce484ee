using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// Nodes are reached by id or by position from zero up to Count.
    /// </summary>
    [Guid("DDBAAADB-A5C0-4c48-BFD0-1BEE81D19DEC")]
    public interface ITopologyTable {
        /// <summary>
        /// Gets the topology node record with the specified node id.
        /// </summary>
        /// <value>The topology node record.</value>
        ITopologyRecord this[string nodeId] {
            get;
        }

        /// <summary>
        /// Gets the topology node record with the specified index.
        /// </summary>
        /// <value>The topology node record.</value>
        ITopologyRecord this[int index] {
            get;
        }

        /// <summary>
        /// Adds the topology node record.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns>The topology node record.</returns>
        ITopologyRecord Add(string nodeId);

        /// <summary>
        /// Removes the topology node with the specified node id.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        void Remove(string nodeId);

        /// <summary>
        /// Returns the number of topology node records.
        /// </summary>
        /// <returns>The number of topology node records.</returns>
        int Count();
    }
}
