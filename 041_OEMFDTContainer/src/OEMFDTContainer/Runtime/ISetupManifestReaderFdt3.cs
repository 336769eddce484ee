namespace OEMFDTContainer.Runtime
{
    using System;
    using System.Collections.ObjectModel;

    using FdtExtensionMethods;
    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;

    /// <summary>
    /// This interface is only used at this time as InterfaceBasisdefinition for object  to read setup manifests from files.
    /// </summary>
    public interface ISetupManifestReaderFdt3
    {
        /// <summary>
        /// Initiate the asynchronous reading of setup manifest from the setup package.
        /// This function is only available on IDtmCatalog and not on IDtmCatalog2.
        /// </summary>
        /// <param name="callback">A callback to be called when the function returns.</param>
        /// <param name="progress">Handle the progress of the Read operation.</param>
        /// <param name="asyncState">An object to recalled at a "EndReadSetupManifests" invocation.</param>
        /// <returns>An asynchronous result, needed to call "EndReadSetupManifests".</returns>
        IAsyncResult BeginReadSetupManifests(AsyncCallback callback, Fdt.ProgressCallback progress, Object asyncState);

        /// <summary>
        /// Ends the retrieval of the manifests and returns the results.
        /// </summary>
        /// <param name="asyncResult">
        /// A reference to the IAsyncResult instance. It was obtained when calling this classes "BeginReadSetupManifests" method and should
        /// be passed to this method "EndReadSetupManifests".
        /// </param>
        /// <returns>The read out setup manifests info.</returns>
        ReadOnlyCollection<DtmSetupInfoFdt3> EndReadSetupManifests(IAsyncResult asyncResult);

        /// <summary>
        /// Installs the device type described by the package manifest.
        /// </summary>
        /// <param name="setupManifest">Manifest of package containing the device type description.</param>
        /// <returns>An object providing methods and properties for the DTM installation.</returns>
        IDtmInstallerFdt3 CreateInstaller(DtmPackageManifest setupManifest);
    }
}
