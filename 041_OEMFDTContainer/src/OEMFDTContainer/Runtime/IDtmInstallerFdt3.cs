namespace OEMFDTContainer.Runtime
{
    using System;

    using FdtExtensionMethods;
    using Fdt;
    using Fdt.Communication;
    using Fdt.Deployment;

    /// <summary>
    /// Asynchronous installer following the Begin/End pattern. EndInstallation must receive the
    /// IAsyncResult that BeginInstallation returned.
    /// </summary>
    public interface IDtmInstallerFdt3
    {
        /// <summary>
        /// Passing options with InstallDtmUi true and InstallDtmBl false can make the installation
        /// fail.
        /// </summary>
        IAsyncResult BeginInstallation(DtmInstallerOptionsFdt3 options, AsyncCallback callback, Fdt.ProgressCallback progress, Object asyncState);
        void EndInstallation(IAsyncResult asyncResult);

        /// <summary>
        /// Gets the package manifest that contains information about the type definitions that will be installed.
        /// </summary>
        DtmPackageManifest Manifest { get; }
    }
}
