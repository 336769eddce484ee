using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// DTM in process station record
    /// </summary>
    [Guid("F534E7B2-0292-4df7-86B3-A451D117FA5A")]
    public interface IDTMRecord : IDBRecord {
        /// <summary>
        /// Gets the id of the DTM.
        /// </summary>
        /// <value>The id of the DTM.</value>
        string DTMID {
            get;
        }

        /// <summary>
        /// Save the engineering data of the DTM.
        /// </summary>
        /// <param name="dtmId">The id of the DTM.</param>
        /// <param name="engineeringData">The engineering data.</param>
        void SaveEngineeringData(string dtmId, byte[] engineeringData);

        /// <summary>
        /// Loads the engineering data of the DTM.
        /// </summary>
        /// <param name="dtmId">The id of the DTM.</param>
        /// <returns>The engineering data of the DTM.</returns>
        byte[] LoadEngineeringData(string dtmId);

        /// <summary>
        /// Saves the stream containing configuration data of the DTM.
        /// </summary>
        /// <param name="dtmId">The id of the DTM.</param>
        /// <param name="configurationData">Stream containing the DTM's configuration data.</param>
        void SaveDTMData(string dtmId, byte[] configurationData);

        /// <summary>
        /// Loads the stream containing configuration data of the DTM.
        /// </summary>
        /// <param name="dtmId">The id of the DTM.</param>
        /// <returns>The stream containing the configuration data of the DTM.</returns>
        byte[] LoadDTMData(string dtmId);

        /// <summary>
        /// Save the CustomAttributes text of the DTM.
        /// </summary>
        /// <param name="dtmId">The id of the DTM.</param>
        /// <param name="customAttributesData">The CustomAttributes text Data.</param>
        void SaveCustomAttributes(string dtmId, string customAttributesData);

        /// <summary>
        /// Loads the CustomAttributes text of the DTM.
        /// </summary>
        /// <param name="dtmId">The id of the DTM.</param>
        /// <returns>The CustomAttributes text of the DTM.</returns>
        string LoadCustomAttributes(string dtmId);
    }
}
