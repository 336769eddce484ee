using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// The table of DTMs
    /// </summary>
    [Guid("5625AF6D-D526-432c-BD2B-85DA000D2BAA")]
    public interface IDTMTable {
        /// <summary>
        /// Gets the DTM record with the specified DTM id.
        /// </summary>
        /// <value>The DTM record.</value>
        IDTMRecord this[string dtmId] {
            get;
        }

        /// <summary>
        /// Gets the DTM record with the specified index.  
        /// </summary>
        /// <value>The DTM record.</value>
        IDTMRecord this[int index] {
            get;
        }

        /// <summary>
        /// Adds the DTM with the specified DTM id.
        /// </summary>
        /// <param name="dtmId">The DTM id.</param>
        /// <returns>The newly added DTM record.</returns>
        IDTMRecord Add(string dtmId);

        /// <summary>
        /// Removes the DTM with the specified DTM id.
        /// </summary>
        /// <param name="dtmId">The DTM id.</param>
        void RemoveDTM(string dtmId);

        /// <summary>
        /// Returns the number of DTM records.
        /// </summary>
        /// <returns>The number of DTM records.</returns>
        int Count();
    }
}
