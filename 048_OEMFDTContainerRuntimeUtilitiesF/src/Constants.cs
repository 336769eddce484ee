namespace OEMFDTContainer.Runtime.Utilities.Fdt3
{
    /// <summary>
    /// Folder names of the FDT 3 installation below the common application data folder, and the
    /// directory patterns of the protocol dependency folders.
    /// </summary>
    internal static class Constants
    {
        public const string FDT3LibFolderName = @"FDT3";

        public const string DTMsFolderName = @"DTMs";

        public const string ProtocolsFolderName = @"Protocols";

        public const string DTMsLibFolderName = @"Lib";

        public const string DTMsGUIFolderName = @"GUI";

        public const string DlrWrapperDirectoryPattern = @"*DlrWrapper*";

        public const string ClrInteropDirectoryPattern = @"*ClrInterop*";
    }
}
