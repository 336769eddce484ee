/*
 * Runs the persistence tasks for one data package. Load and save only ask the persistence service
 * to act under the package's id. Export and import move the package's content through an XML file.
 * Import shows an error message and leaves the package unchanged when the file does not match the
 * device.
 */
using System.Globalization;
using System.Xml;
using BasicComponents.BasicDeviceModel.Parameter;
using BasicComponents.BaseServices;

namespace BasicComponents.BasicDeviceModel
{
    /// <summary>
    /// Load and save go through the persistence service under the data package id. Export writes
    /// an InterpreterDataSet file: the device identity as attributes and the persisted data package
    /// as child element. Import loads such a file only when vendor and device id match.
    /// </summary>
    internal class PersistenceManager : IPersistenceTaskService
    {
        private const string RootElement = "InterpreterDataSet";
        private readonly IDeviceModelInfrastructure _infrastructure;
        private readonly DataPackage _dataPackage;

        internal PersistenceManager(IDeviceModelInfrastructure infrastructure, DataPackage dataPackage)
        {
            _infrastructure = infrastructure;
            _dataPackage = dataPackage;
        }

        public void LoadInterpreterDataSet()
        {
            _infrastructure.PersistenceService.TriggerPersistableItemLoadData(_dataPackage.Id);
        }

        public void SaveInterpreterDataSet()
        {
            _infrastructure.PersistenceService.TriggerPersistableItemSaveData(_dataPackage.Id);
        }

        public void ExportInterpreterDataSet(string filePath, string vendorId, string deviceId, string productId, string deviceDescriptionFileName)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement(RootElement);
            root.SetAttribute("vendorId", vendorId);
            root.SetAttribute("deviceId", deviceId);
            root.SetAttribute("productId", productId);
            root.SetAttribute("deviceDescription", deviceDescriptionFileName);
            document.AppendChild(root);
            var content = new XmlDocument();
            // The content string is parsed into a separate document and then imported, because a
            // node can only be appended to the document that owns it. Malformed content throws
            // before anything is saved.
            content.LoadXml(_dataPackage.SaveContentToString());
            root.AppendChild(document.ImportNode(content.DocumentElement, true));
            // An existing file at the path is overwritten.
            document.Save(filePath);
        }

        public void ImportInterpreterDataSet(string filePath, string vendorId, string deviceId, string productId, string deviceDescriptionFileName)
        {
            var document = new XmlDocument { XmlResolver = null };
            // DTD processing is prohibited and no resolver is set, so a file containing a DOCTYPE
            // fails to load with an XmlException.
            using (XmlReader reader = XmlReader.Create(filePath, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                document.Load(reader);
            }
            XmlElement root = document.DocumentElement;
            // Only vendorId and deviceId are compared, as exact strings; productId and
            // deviceDescriptionFileName are written by export but not checked here. The first
            // child must be an element, so a file with a comment before the package element fails
            // the check.
            if (root == null || root.Name != RootElement || root.GetAttribute("vendorId") != vendorId || root.GetAttribute("deviceId") != deviceId
                || !(root.FirstChild is XmlElement))
            {
                string key = typeof(PersistenceManager).FullName + ".ImportDeviceMismatch";
                string format = _infrastructure.LanguageService.GetText(key);
                // The message is a language text looked up by this class's full name plus
                // ".ImportDeviceMismatch", and its {0} placeholder gets the file path.
                _infrastructure.MessageService.ShowMessageBox(MessageBoxType.Error, RootElement, string.Format(CultureInfo.CurrentCulture, format, filePath));
                return;
            }
            // Only the first child element is loaded; any later siblings are ignored.
            _dataPackage.LoadContentFromString(root.FirstChild.OuterXml);
        }
    }
}
