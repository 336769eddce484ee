namespace DradeNia.GenericDeviceDTM.Configurator.Properties {

    /// <summary>
    /// The configurator's own settings (user scope, so the window layout is kept between runs and
    /// a run can point the folders and the IODDfinder URLs elsewhere through the exe.config).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>Folder of the installed IODDs, below the common application data folder (an absolute path is used as it is).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IO-Link/IODD interpreter and DTM/IODDs")]
        public string DDFolderPath {
            get {
                return ((string)(this["DDFolderPath"]));
            }
            set {
                this["DDFolderPath"] = value;
            }
        }

        /// <summary>Folder of the IODD schema files the catalogue validates against, below the executable's folder.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Schema")]
        public string DDSchemaFolderPath {
            get {
                return ((string)(this["DDSchemaFolderPath"]));
            }
            set {
                this["DDSchemaFolderPath"] = value;
            }
        }

        /// <summary>Default DTM settings file shipped beside the executable.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DradeNia.GenericDeviceDTM.config")]
        public string DTMConfigPath {
            get {
                return ((string)(this["DTMConfigPath"]));
            }
            set {
                this["DTMConfigPath"] = value;
            }
        }

        /// <summary>DTM settings file edited by the configurator, below the common application data folder.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IO-Link/IODD interpreter and DTM/DradeNia.GenericDeviceDTM.config")]
        public string DTMConfigSettingsFile {
            get {
                return ((string)(this["DTMConfigSettingsFile"]));
            }
            set {
                this["DTMConfigSettingsFile"] = value;
            }
        }

        /// <summary>Log folder, below the common application data folder.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("IO-Link/IODD interpreter and DTM/Log")]
        public string LogFilePath {
            get {
                return ((string)(this["LogFilePath"]));
            }
            set {
                this["LogFilePath"] = value;
            }
        }

        /// <summary>Catalogue list URL; {0} = page.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:50321/api/drivers?page={0}")]
        public string IoddFinderUrlDownloadIoddInfo {
            get {
                return ((string)(this["IoddFinderUrlDownloadIoddInfo"]));
            }
            set {
                this["IoddFinderUrlDownloadIoddInfo"] = value;
            }
        }

        /// <summary>Filtered catalogue list URL; {0} = page, {1} = filter query.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:50321/api/drivers?page={0}&{1}")]
        public string IoddFinderUrlDownloadFilteredIoddInfo {
            get {
                return ((string)(this["IoddFinderUrlDownloadFilteredIoddInfo"]));
            }
            set {
                this["IoddFinderUrlDownloadFilteredIoddInfo"] = value;
            }
        }

        /// <summary>IODD ZIP URL; {0} = vendor ID, {1} = IODD ID.</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:50321/api/vendors/{0}/iodds/{1}/files/zip")]
        public string IoddFinderUrlDownloadIodd {
            get {
                return ((string)(this["IoddFinderUrlDownloadIodd"]));
            }
            set {
                this["IoddFinderUrlDownloadIodd"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IoddFinderLogDownloadedIoddInfo {
            get {
                return ((bool)(this["IoddFinderLogDownloadedIoddInfo"]));
            }
            set {
                this["IoddFinderLogDownloadedIoddInfo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFdtFrameApplicationRelatedWarnings {
            get {
                return ((bool)(this["ShowFdtFrameApplicationRelatedWarnings"]));
            }
            set {
                this["ShowFdtFrameApplicationRelatedWarnings"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        public global::System.Windows.Forms.FormWindowState MainWindowState {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["MainWindowState"]));
            }
            set {
                this["MainWindowState"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point MainWindowLocation {
            get {
                return ((global::System.Drawing.Point)(this["MainWindowLocation"]));
            }
            set {
                this["MainWindowLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000, 600")]
        public global::System.Drawing.Size MainWindowSize {
            get {
                return ((global::System.Drawing.Size)(this["MainWindowSize"]));
            }
            set {
                this["MainWindowSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>1</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo VendorColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["VendorColumn"]));
            }
            set {
                this["VendorColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>2</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo VendorIdColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["VendorIdColumn"]));
            }
            set {
                this["VendorIdColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>3</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo DeviceColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["DeviceColumn"]));
            }
            set {
                this["DeviceColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>4</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo DeviceIdColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["DeviceIdColumn"]));
            }
            set {
                this["DeviceIdColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>5</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo ProductColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["ProductColumn"]));
            }
            set {
                this["ProductColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>6</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo ProductIdColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["ProductIdColumn"]));
            }
            set {
                this["ProductIdColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>7</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo DradeNiaRevisionColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["DradeNiaRevisionColumn"]));
            }
            set {
                this["DradeNiaRevisionColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>8</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo FileNameColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["FileNameColumn"]));
            }
            set {
                this["FileNameColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>9</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo FileVersionColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["FileVersionColumn"]));
            }
            set {
                this["FileVersionColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>10</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo ReleaseDateColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["ReleaseDateColumn"]));
            }
            set {
                this["ReleaseDateColumn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.SettingsSerializeAs(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ColumnInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <IsVisible>true</IsVisible>\r\n  <DisplayIndex>11</DisplayIndex>\r\n</ColumnInfo>")]
        public global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo CRCStampValidColumn {
            get {
                return ((global::DradeNia.GenericDeviceDTM.Configurator.BusinessLogic.ColumnInfo)(this["CRCStampValidColumn"]));
            }
            set {
                this["CRCStampValidColumn"] = value;
            }
        }
    }
}
