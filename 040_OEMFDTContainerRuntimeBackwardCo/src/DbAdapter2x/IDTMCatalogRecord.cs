using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// DTM catalog record
    /// </summary>
    [Guid("916CD69C-1392-405b-969C-83B152EB0896")]
    public interface IDTMCatalogRecord : IDisposable, IDBRecord {
        /// <summary>
        /// Loads the xml content of the DTM catalog.
        /// </summary>
        /// <returns>The xml content of the DTM catalog.</returns>
        string Load();

        /// <summary>
        /// Saves the xml content of the DTM catalog.
        /// </summary>
        /// <param name="content">The xml content of the DTM catalog.</param>
        void Save(string content);
    }
}
