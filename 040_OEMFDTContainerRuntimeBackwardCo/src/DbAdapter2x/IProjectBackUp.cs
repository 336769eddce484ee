using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// A project record that can also produce its whole data as one byte block.
    /// </summary>
    [Guid("58F8BF0D-DDE4-4f91-859C-98CA1FC5622F")]
    public interface IProjectBackUp : IDisposable, IDBRecord, IProjectRecord {
        /// <summary>
        /// Creates a block of bytes with the backup data in the project.
        /// </summary>
        /// <returns>Byte array with backup data one project.</returns>
        byte[] BackUp {
            get;
        }
    }
}
