using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Fdt;
using OEMFDTContainer.Runtime.BackwardCompatible.DbAdapter2x;

namespace OEMFDTContainer.Runtime.BackwardCompatible {
    /// <summary>
    /// Converts legacy project databases; Initialize must be called before either Begin method.
    /// </summary>
    public interface IDbAdapterConverter {
        /// <summary>
        /// Method to initialize the instance.
        /// </summary>
        /// <param name="newProjectName">The new project name.</param>
        /// <param name="fdt3DbAdapter">The converter to write data directly.</param>
        void Initialize(string newProjectName, OEMFDTContainer.Runtime.Callbacks.IDBAdapter2 fdt3DbAdapter);

        /// <summary>
        /// Before call this method, please call Initialize to config.
        /// </summary>
        /// <param name="projectDatabaseFile">The project database file to Convert.</param>
        /// <param name="fdt1DbAdapter">The fdt1 DB Adapter to access data from Fdt1.</param>
        /// <param name="progress">The progress to show the convert status.</param>
        /// <param name="callback">Called when ready to convert.</param>
        /// <param name="asyncState">A user-provided object that distinguishes this particular asynchronous read request from other requests.</param>
        /// <returns>An IAsyncResult that represents the asynchronous read, which could still be pending.</returns>
        IAsyncResult BeginConvertFdt1DbAdapter(string projectDatabaseFile, IDBAdapter fdt1DbAdapter, ProgressCallback progress, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Before call this method, please call Initialize to config.
        /// </summary>
        /// <param name="projectNamesInDatabase">The project names in database to Convert.</param>
        /// <param name="fdt2DbAdapter">The fdt2 DB Adapter to access data from Fdt2.</param>
        /// <param name="progress">The progress to show the convert status.</param>
        /// <param name="callback">Called when ready to convert.</param>
        /// <param name="asyncState">A user-provided object that distinguishes this particular asynchronous read request from other requests.</param>
        /// <returns>An IAsyncResult that represents the asynchronous read, which could still be pending.</returns>
        IAsyncResult BeginConvertFdt2DbAdapter(IReadOnlyList<string> projectNamesInDatabase, OEMFDTContainer.Runtime.Callbacks.IDBAdapter2 fdt2DbAdapter, ProgressCallback progress, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Cancel the convert progress.
        /// </summary>
        /// <param name="asyncResult">The returned value by asynchrnous call BeginConvert, which used to specify which convert thread be canceled.
        /// </param>
        void CancelConvert(IAsyncResult asyncResult);

        /// <summary>
        /// Call after the convert progress is finished or canceled.
        /// </summary>
        /// <param name="asyncResult">The returned value by asynchrnous call BeginConvert, which used to specify which convert thread to access.
        /// </param>
        /// <returns>True if the convert progress is succeed; otherwise, false.</returns>
        bool EndConvert(IAsyncResult asyncResult);
    }
}
