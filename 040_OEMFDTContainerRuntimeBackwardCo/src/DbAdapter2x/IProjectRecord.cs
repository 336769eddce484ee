using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x {
    /// <summary>
    /// A project record whose DTM and topology tables give access to all stored nodes.
    /// </summary>
    [Guid("A21D3D46-48E3-4f6c-8905-64B1FABE1DB2")]
    public interface IProjectRecord : IDisposable, IDBRecord {
        /// <summary>
        /// Gets the project name.
        /// </summary>
        /// <value>The project name.</value>
        string ProjectName {
            get;
        }

        /// <summary>
        /// Gets the project id.
        /// </summary>
        /// <value>The project id.</value>
        string ProjectID {
            get;
        }

        /// <summary>
        /// Gets the DTM table.
        /// </summary>
        /// <value>The DTM table of the project.</value>
        IDTMTable DTMTable {
            get;
        }

        /// <summary>
        /// Gets the topology table.
        /// </summary>
        /// <value>The topology table of the project.</value>
        ITopologyTable TopologyTable {
            get;
        }

        /// <summary>
        /// Saves the engineering data of the project.
        /// </summary>
        /// <param name="projectId">The id of the project.</param>
        /// <param name="projectData">The engineering data of the project.</param>
        void SaveEngineeringData(string projectId, byte[] projectData);

        /// <summary>
        /// Loads the engineering data of the project.
        /// </summary>
        /// <param name="projectId">The id of the project.</param>
        /// <returns>The engineering data of the project.</returns>
        byte[] LoadEngineeringData(string projectId);

        /// <summary>
        /// Saves the CustomAttributes text for the project.
        /// </summary>
        /// <param name="projectId">The id of the project.</param>
        /// <param name="xmlCustomAttributes">The CustomAttributes text Data.</param>
        void SaveCustomAttributes(string projectId, string xmlCustomAttributes);

        /// <summary>
        /// Gets the CustomAttributes text for the project.
        /// </summary>
        /// <param name="projectId">The id of the project.</param>
        /// <returns>The CustomAttributes text of the project.</returns>
        string LoadCustomAttributes(string projectId);

        /// <summary>
        /// Removes all of the project data out of the DB - whole function has to be in transaction context.
        /// </summary>
        /// <param name="projectId">The id of the project.</param>
        void DeleteProjectRecord(string projectId);
    }
}
