using System.Runtime.CompilerServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible {

    /// <summary>
    /// The converter factory to create a DbAdapterConverter object.
    /// </summary>
    public interface IDbAdapterConverterFactory {
        /// <summary>
        /// The method that serves to create a DbAdapterConverter instance.
        /// </summary>
        /// <param name="runtimeFrame">The IRuntimeFrame that shall be used for conversion.</param>
        /// <returns>The IDbAdapterConverter instance.</returns>
        IDbAdapterConverter CreateDbAdapterConverter(IRuntimeFrame runtimeFrame);

        /// <summary>
        /// Create for the spectify project engineering data version converter
        /// </summary>
        /// <remarks>If there is no conversion necessary the method returns null.</remarks>
        IEngineeringDataConverter CreateEngineeringDataConverter(IRuntimeFrame runtimeFrame, EngineeringDataVersions sourceVersion);

        /// <summary>
        /// Method to read the project's engineering data version.
        /// </summary>
        /// <param name="projectData">The the project engineering data.</param>
        /// <returns>The project's engineering data version.</returns>
        EngineeringDataVersions GetProjectEngineeringDataVersion(byte[] projectData);
    }
}
