namespace DradeNia.GenericDeviceDTM.Configurator.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DradeNia.GenericDeviceDTM.Configurator.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        internal static string AddCollectionFromFolder {
            get {
                return ResourceManager.GetString("AddCollectionFromFolder", resourceCulture);
            }
        }
        
        internal static string AddCollectionFromFolderHint {
            get {
                return ResourceManager.GetString("AddCollectionFromFolderHint", resourceCulture);
            }
        }
        
        internal static string AddCollectionFromZipArchive {
            get {
                return ResourceManager.GetString("AddCollectionFromZipArchive", resourceCulture);
            }
        }
        
        internal static string AddFromCatalogueForbiddenMessage {
            get {
                return ResourceManager.GetString("AddFromCatalogueForbiddenMessage", resourceCulture);
            }
        }
        
        internal static string AddFromIoddFinder {
            get {
                return ResourceManager.GetString("AddFromIoddFinder", resourceCulture);
            }
        }
        
        internal static string AddingFileFailedMessage {
            get {
                return ResourceManager.GetString("AddingFileFailedMessage", resourceCulture);
            }
        }
        
        internal static string AddingProgressMessage {
            get {
                return ResourceManager.GetString("AddingProgressMessage", resourceCulture);
            }
        }
        
        internal static string AutomaticIoddImport {
            get {
                return ResourceManager.GetString("AutomaticIoddImport", resourceCulture);
            }
        }
        
        internal static string AutomaticIoddImportTooltipText {
            get {
                return ResourceManager.GetString("AutomaticIoddImportTooltipText", resourceCulture);
            }
        }
        
        internal static string BadCommandArgs {
            get {
                return ResourceManager.GetString("BadCommandArgs", resourceCulture);
            }
        }
        
        internal static string BadCrcMessage {
            get {
                return ResourceManager.GetString("BadCrcMessage", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string CannotCreateCatalogue {
            get {
                return ResourceManager.GetString("CannotCreateCatalogue", resourceCulture);
            }
        }
        
        internal static string CatalogueFromBetaVersionDetectedMessage {
            get {
                return ResourceManager.GetString("CatalogueFromBetaVersionDetectedMessage", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon check {
            get {
                object obj = ResourceManager.GetObject("check", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string ChkBxSelectAllLabel {
            get {
                return ResourceManager.GetString("ChkBxSelectAllLabel", resourceCulture);
            }
        }
        
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        internal static string CloseFDTApplications {
            get {
                return ResourceManager.GetString("CloseFDTApplications", resourceCulture);
            }
        }
        
        internal static string CommandLineHelp {
            get {
                return ResourceManager.GetString("CommandLineHelp", resourceCulture);
            }
        }
        
        internal static string CRCStampValid {
            get {
                return ResourceManager.GetString("CRCStampValid", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string DeleteFileFailedMessage {
            get {
                return ResourceManager.GetString("DeleteFileFailedMessage", resourceCulture);
            }
        }
        
        internal static string DeleteFilesQuestion {
            get {
                return ResourceManager.GetString("DeleteFilesQuestion", resourceCulture);
            }
        }
        
        internal static string DeleteProgressMessage {
            get {
                return ResourceManager.GetString("DeleteProgressMessage", resourceCulture);
            }
        }
        
        internal static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        internal static string DeviceID {
            get {
                return ResourceManager.GetString("DeviceID", resourceCulture);
            }
        }
        
        internal static string DisableSubIndexAccessSupport {
            get {
                return ResourceManager.GetString("DisableSubIndexAccessSupport", resourceCulture);
            }
        }
        
        internal static string ErrorDuringCreateDirectoryMessage {
            get {
                return ResourceManager.GetString("ErrorDuringCreateDirectoryMessage", resourceCulture);
            }
        }
        
        internal static string ErrorDuringFileCopyMessage {
            get {
                return ResourceManager.GetString("ErrorDuringFileCopyMessage", resourceCulture);
            }
        }
        
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        internal static string FileVersion {
            get {
                return ResourceManager.GetString("FileVersion", resourceCulture);
            }
        }
        
        internal static string InfoPageBottomSectionWebPageFileName {
            get {
                return ResourceManager.GetString("InfoPageBottomSectionWebPageFileName", resourceCulture);
            }
        }
        
        internal static string InfoPageTopSectionWebPageFileName {
            get {
                return ResourceManager.GetString("InfoPageTopSectionWebPageFileName", resourceCulture);
            }
        }
        
        internal static string InitialOnlineTasksMode {
            get {
                return ResourceManager.GetString("InitialOnlineTasksMode", resourceCulture);
            }
        }
        
        internal static string InitialOnlineTasksModeTooltip {
            get {
                return ResourceManager.GetString("InitialOnlineTasksModeTooltip", resourceCulture);
            }
        }
        
        internal static string InstalledIODDs {
            get {
                return ResourceManager.GetString("InstalledIODDs", resourceCulture);
            }
        }
        
        internal static string IODDDTMConfigurator {
            get {
                return ResourceManager.GetString("IODDDTMConfigurator", resourceCulture);
            }
        }
        
        internal static string IODDDTMConfiguratorAbout {
            get {
                return ResourceManager.GetString("IODDDTMConfiguratorAbout", resourceCulture);
            }
        }
        
        internal static string IODDDTMConfiguratorIODDFinderView {
            get {
                return ResourceManager.GetString("IODDDTMConfiguratorIODDFinderView", resourceCulture);
            }
        }
        
        internal static string IODDDTMConfiguratorSettings {
            get {
                return ResourceManager.GetString("IODDDTMConfiguratorSettings", resourceCulture);
            }
        }
        
        internal static string IoddFileVersionCheckFailedMessage {
            get {
                return ResourceManager.GetString("IoddFileVersionCheckFailedMessage", resourceCulture);
            }
        }
        
        internal static string IODDFinderViewAddIodd {
            get {
                return ResourceManager.GetString("IODDFinderViewAddIodd", resourceCulture);
            }
        }
        
        internal static string DradeNiaRevision {
            get {
                return ResourceManager.GetString("DradeNiaRevision", resourceCulture);
            }
        }
        
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        internal static string LoggingMessage {
            get {
                return ResourceManager.GetString("LoggingMessage", resourceCulture);
            }
        }
        
        internal static string NoFileToAddMessage {
            get {
                return ResourceManager.GetString("NoFileToAddMessage", resourceCulture);
            }
        }
        
        internal static string NoFileToAddMessageAddAllFromFolder {
            get {
                return ResourceManager.GetString("NoFileToAddMessageAddAllFromFolder", resourceCulture);
            }
        }
        
        internal static string NoFileToAddMessageAddFromFolders {
            get {
                return ResourceManager.GetString("NoFileToAddMessageAddFromFolders", resourceCulture);
            }
        }
        
        internal static string NoFileToAddMessageAddFromZipArchives {
            get {
                return ResourceManager.GetString("NoFileToAddMessageAddFromZipArchives", resourceCulture);
            }
        }
        
        internal static string NoFileToDeleteMessage {
            get {
                return ResourceManager.GetString("NoFileToDeleteMessage", resourceCulture);
            }
        }
        
        internal static string ParallelOnlineTasksMode {
            get {
                return ResourceManager.GetString("ParallelOnlineTasksMode", resourceCulture);
            }
        }
        
        internal static string ParallelOnlineTasksModeTooltip {
            get {
                return ResourceManager.GetString("ParallelOnlineTasksModeTooltip", resourceCulture);
            }
        }
        
        internal static string ParameterCycleTime {
            get {
                return ResourceManager.GetString("ParameterCycleTime", resourceCulture);
            }
        }
        
        internal static string ParameterCycleTimeTooltipText {
            get {
                return ResourceManager.GetString("ParameterCycleTimeTooltipText", resourceCulture);
            }
        }
        
        internal static string PerformFdtCatalogueUpdateMessage {
            get {
                return ResourceManager.GetString("PerformFdtCatalogueUpdateMessage", resourceCulture);
            }
        }
        
        internal static string ProcessDataCycleTime {
            get {
                return ResourceManager.GetString("ProcessDataCycleTime", resourceCulture);
            }
        }
        
        internal static string ProcessDataCycleTimeTooltipText {
            get {
                return ResourceManager.GetString("ProcessDataCycleTimeTooltipText", resourceCulture);
            }
        }
        
        internal static string ProductId {
            get {
                return ResourceManager.GetString("ProductId", resourceCulture);
            }
        }
        
        internal static string ReconnectInterval {
            get {
                return ResourceManager.GetString("ReconnectInterval", resourceCulture);
            }
        }
        
        internal static string ReconnectIntervalTooltipText {
            get {
                return ResourceManager.GetString("ReconnectIntervalTooltipText", resourceCulture);
            }
        }
        
        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        internal static string RegistryModifyFailedMessage {
            get {
                return ResourceManager.GetString("RegistryModifyFailedMessage", resourceCulture);
            }
        }
        
        internal static string ReleaseDate {
            get {
                return ResourceManager.GetString("ReleaseDate", resourceCulture);
            }
        }
        
        internal static string ReplaceDeviceFileQuestion {
            get {
                return ResourceManager.GetString("ReplaceDeviceFileQuestion", resourceCulture);
            }
        }
        
        internal static string ResourceFileMissingMessage {
            get {
                return ResourceManager.GetString("ResourceFileMissingMessage", resourceCulture);
            }
        }
        
        internal static string ResourceFileNullMessage {
            get {
                return ResourceManager.GetString("ResourceFileNullMessage", resourceCulture);
            }
        }
        
        internal static string RestartFDTApplications {
            get {
                return ResourceManager.GetString("RestartFDTApplications", resourceCulture);
            }
        }
        
        internal static string SelectAutomaticIoddImportFolderHint {
            get {
                return ResourceManager.GetString("SelectAutomaticIoddImportFolderHint", resourceCulture);
            }
        }
        
        internal static string SelectColumns {
            get {
                return ResourceManager.GetString("SelectColumns", resourceCulture);
            }
        }
        
        internal static string SettingNotFound {
            get {
                return ResourceManager.GetString("SettingNotFound", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string SupportedProducts {
            get {
                return ResourceManager.GetString("SupportedProducts", resourceCulture);
            }
        }
        
        internal static string ValueMustBeNumerical {
            get {
                return ResourceManager.GetString("ValueMustBeNumerical", resourceCulture);
            }
        }
        
        internal static string ValueTooSmallOrTooLarge {
            get {
                return ResourceManager.GetString("ValueTooSmallOrTooLarge", resourceCulture);
            }
        }
        
        internal static string ValueTooSmallOrTooLargeOrNotSpecialValue {
            get {
                return ResourceManager.GetString("ValueTooSmallOrTooLargeOrNotSpecialValue", resourceCulture);
            }
        }
        
        internal static string Variant {
            get {
                return ResourceManager.GetString("Variant", resourceCulture);
            }
        }
        
        internal static string Vendor {
            get {
                return ResourceManager.GetString("Vendor", resourceCulture);
            }
        }
        
        internal static string VendorID {
            get {
                return ResourceManager.GetString("VendorID", resourceCulture);
            }
        }
        
        internal static string VersionFormat {
            get {
                return ResourceManager.GetString("VersionFormat", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string XmlFilter {
            get {
                return ResourceManager.GetString("XmlFilter", resourceCulture);
            }
        }
        
        internal static string ZipFilter {
            get {
                return ResourceManager.GetString("ZipFilter", resourceCulture);
            }
        }
    }
}
