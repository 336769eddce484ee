using System;
using System.IO;
using DradeNia.GenericDeviceDTM.Configurator;

namespace Configurator.Tests
{
    /// <summary>
    /// Points the configurator's folders (IODDs, DTM settings file, log) and the IODDfinder URLs
    /// into a temporary folder and at the IODDfinder stand-in.
    /// </summary>
    public sealed class ConfiguratorFixture : IDisposable
    {
        public ConfiguratorFixture()
        {
            Finder = new FinderServerFixture();
            Folder = Path.Combine(Finder.Folder, "configurator");
            var settings = Program.Settings;
            settings.DDFolderPath = Path.Combine(Folder, "IODDs");
            settings.DTMConfigSettingsFile = Path.Combine(Folder, "DradeNia.GenericDeviceDTM.config");
            settings.LogFilePath = Path.Combine(Folder, "Log");
            settings.IoddFinderUrlDownloadIoddInfo = Finder.ListUrl;
            settings.IoddFinderUrlDownloadFilteredIoddInfo = Finder.FilteredListUrl;
            settings.IoddFinderUrlDownloadIodd = Finder.ZipUrl;
        }

        public FinderServerFixture Finder { get; }

        public string Folder { get; }

        public string IoddFolder
        {
            get { return Program.Settings.DDFolderPath; }
        }

        public void Dispose()
        {
            Finder.Dispose();
        }
    }
}
