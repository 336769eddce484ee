using System.Runtime.CompilerServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// Entry point to a legacy project database.
    /// </summary>
    public interface IDBAdapter {
        /// <summary>
        /// Gets the DTM catalog record.
        /// </summary>
        /// <returns>The DTM catalog record.</returns>
        IDTMCatalogRecord GetDTMCatalogRecord();

        /// <summary>
        /// Creates the new project record.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="userInformation">The user information.</param>
        /// <returns>The new project record.</returns>
        IProjectRecord CreateNewProjectRecord(string projectName, UserInformation userInformation);

        /// <summary>
        /// Returns the project record by user rights
        /// </summary>
        /// <param name="projectName">The name of the project.</param>
        /// <param name="userInformation">The user identification.</param>
        /// <param name="dataAccessMode">The data access mode.</param>
        /// <returns>The project record.</returns>
        IProjectRecord GetProjectRecord(string projectName, UserInformation userInformation, DataAccessModeEnum dataAccessMode, out UserInformation[] competitiveUser);
    }
}
