using System.Runtime.CompilerServices;
using OEMFDTContainer.Runtime.BackwardCompatible;

namespace OEMFDTContainer.Runtime.BackwardCompatible {
    /// <summary>
    /// Forwards every call to a factory implementation created by reflection at construction.
    /// </summary>
    public class DbAdapterConverterReflectionFactory : IDbAdapterConverterFactory {
        /// <summary>
        /// Create the DbAdapterConverter object by the reflection.
        /// </summary>
        public DbAdapterConverterReflectionFactory() {
            // Construction fails if the runtime type cannot be created; every method below relies
            // on factory being set.
            this.factory = RuntimeFrameReflectionFactory.CreateRuntimeInstance<IDbAdapterConverterFactory>(global::b.al(-698683312), global::b.al(-698683295));
        }

        /// <summary>
        /// The method that serves to create a DbAdapterConverter instance.
        /// </summary>
        /// <param name="runtimeFrame">The IRuntimeFrame that shall be used for conversion.</param>
        /// <returns>The IDbAdapterConverter instance.</returns>
        public IDbAdapterConverter CreateDbAdapterConverter(IRuntimeFrame runtimeFrame) {
            return this.factory.CreateDbAdapterConverter(runtimeFrame);
        }

        /// <summary>
        /// Create for the spectify project engineering data version converter
        /// </summary>
        /// <remarks>If there is no conversion necessary the method returns null.</remarks>
        public IEngineeringDataConverter CreateEngineeringDataConverter(IRuntimeFrame runtimeFrame, EngineeringDataVersions sourceVersion) {
            return this.factory.CreateEngineeringDataConverter(runtimeFrame, sourceVersion);
        }

        /// <summary>
        /// Method to read the project's engineering data version.
        /// </summary>
        /// <param name="projectData">The the project engineering data.</param>
        /// <returns>The project's engineering data version.</returns>
        public EngineeringDataVersions GetProjectEngineeringDataVersion(byte[] projectData) {
            return this.factory.GetProjectEngineeringDataVersion(projectData);
        }

        private readonly IDbAdapterConverterFactory factory;
    }
}
