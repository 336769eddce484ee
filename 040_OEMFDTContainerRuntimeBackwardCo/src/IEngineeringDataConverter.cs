using System.Runtime.CompilerServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible {
    /// <summary>
    /// Converts engineering data version that comes with the runtime.
    /// </summary>
    public interface IEngineeringDataConverter {
        /// <summary>
        /// Converts a DTM engineering data.
        /// </summary>
        /// <param name="data">The DTM engineering data.</param>
        /// <returns>The converted engineering data or null if data do not require conversion.</returns>
        byte[] ConvertDtmEngineeringData(byte[] data);

        /// <summary>
        /// Converts a topology node engineering data.
        /// </summary>
        /// <param name="data">The topology node engineering data.</param>
        /// <returns>The converted engineering data or null if data do not require conversion.</returns>
        byte[] ConvertTopologyNodeEngineeringData(byte[] data);

        /// <summary>
        /// Converts project engineering data.
        /// </summary>
        /// <param name="data">The project engineering data.</param>
        /// <returns>The converted engineering data or null if data do not require conversion.</returns>
        byte[] ConvertProjectEngineeringData(byte[] data);
    }
}
