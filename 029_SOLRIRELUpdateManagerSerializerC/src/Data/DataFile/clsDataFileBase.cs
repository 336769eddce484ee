/*
 * Loads and saves the update-manager XML files that the derived file classes describe. Loading
 * runs in two steps: the XmlSerializer fills the attributes, then each child of the root element
 * goes to LoadData for the contained items. The disk and server overloads both feed into the
 * XmlDocument overload and then set Filename. FactoryLoadSubStructureFromServer walks the items of
 * a file that is already loaded. It downloads the file each item points to and grafts that file's
 * items under the item. Saving runs the other way: serializer output, then SaveData, then the
 * namespace attribute, the optional signature and the access rights.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using IxmeLix5;
using SOLRIREL.UpdateManager.Serializer.Classes.General;
using SOLRIREL.UpdateManager.Serializer.Classes.Data.DataItem;
using PWID.Classes;
using PWID.Exceptions;
using PWID.Interfaces;

namespace SOLRIREL.UpdateManager.Serializer.Classes.Data.DataFile
{
    public abstract class clsDataFileBase : clsDataItemBase
    {
        #region Private Fields
        public const string CFILEEXTENSION = ".pwupd";
        /// <summary>
        /// Format version written by the constructor and required by FactoryLoadFromServer; a
        /// server file whose FileVersion attribute holds any other value is rejected.
        /// </summary>
        public const string CFILEVERSION = "1";
        /// <summary>
        /// Root element name: the derived file classes use it in their XmlRoot attribute and
        /// RootElementName returns it, so the download, install and local-install files all share
        /// the same top-level tag.
        /// </summary>
        internal const string CELEMENT_NAME = "PWUPDATEMANAGER";
        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Builds a T from a document that is already parsed, in two passes: the XmlSerializer
        /// fills the serializable properties, then each child node of the matching root element is
        /// passed to LoadData.
        /// </summary>
        public static T FactoryLoadFromFile<T>(XmlDocument xmldoc) where T : clsDataFileBase
        {
            T downloaditem = null;
            // A throwaway instance is created only to read the virtual DefaultNamespace, so T
            // needs a public parameterless constructor; for the base class the namespace is null
            // and the serializer uses no namespace.
            T downloaditemtemp = Activator.CreateInstance<T>();
            string defaultnamespace = downloaditemtemp.DefaultNamespace;
            downloaditem = default(T);
            // Only the root element's markup is fed to the serializer, so the XML declaration and
            // any other top-level nodes are skipped.
            using (StringReader sr = new StringReader(xmldoc.DocumentElement.OuterXml))
            {
                XmlSerializer ser = new XmlSerializer(typeof(T), defaultnamespace);
                downloaditem = ser.Deserialize(sr) as T;
            }

            // The root name defaults to the type name and is replaced by the ElementName of an
            // XmlRoot attribute on T or a base type; the file classes here all declare
            // PWUPDATEMANAGER.
            string rootelementname = typeof(T).Name;
            foreach (object attribute in typeof(T).GetCustomAttributes(typeof(XmlRootAttribute), true))
            {
                XmlRootAttribute root = attribute as XmlRootAttribute;
                if (root != null)
                {
                    rootelementname = root.ElementName;
                    break;
                }
            }

            // Only the first top-level node whose name matches has its children loaded; if none
            // matches, the object is returned with only its serialized attributes filled.
            foreach (XmlNode xmlnode in xmldoc.ChildNodes)
            {
                if (xmlnode.Name == rootelementname)
                {
                    foreach (XmlNode node in xmlnode.ChildNodes)
                    {
                        downloaditem.LoadData(node, defaultnamespace);
                    }

                    break;
                }
            }

            return downloaditem;
        }

        /// <summary>
        /// Loads a file from disk. The messages returned by XSD validation are only logged, and the
        /// load goes on whatever they say. The parsed object gets Filename set to the path exactly
        /// as passed in.
        /// </summary>
        public static T FactoryLoadFromFile<T>(string filename) where T : clsDataFileBase
        {
            T ret = default(T);
            PWDebug.ShowData(PWDebug.L0, "BEGIN READ FILE <" + filename + ">");

            foreach (string info in clsXsdValidate.FactoryValidateXmlFile<T>(filename))
            {
                PWDebug.ShowData(PWDebug.L0, info);
            }

            // Parse and deserialization errors are logged and rethrown, and the closing log line
            // is written in either case.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(filename);
                ret = FactoryLoadFromFile<T>(xmldoc);
                ret.Filename = filename;
            }
            catch (Exception e)
            {
                PWDebug.ShowData(e);
                throw e;
            }
            finally
            {
                PWDebug.ShowData(PWDebug.L0, "DONE READ FILE <" + filename + ">");
            }

            return ret;
        }

        /// <summary>
        /// Downloads a file with HTTP GET and deserializes it, then checks the version and after
        /// that the signature. The file is fully parsed before either check can reject it, and any
        /// failure is logged and rethrown.
        /// </summary>
        public static T FactoryLoadFromServer<T>(string address, clsCertificate certificate = null) where T : clsDataFileBase
        {
            T serverdesc = default(T);
            PWDebug.ShowData(PWDebug.L0, "BEGIN LOAD SERVERDESC <" + address + ">");

            try
            {
                clsHttpRequestResult result = clsHttpHelper.Request(new Uri(address), "GET", null, null, null, null);
                // A transport failure arrives as result.Exception rather than being thrown, so it
                // is rethrown here to reach the common catch.
                if (result.Exception != null)
                {
                    throw result.Exception;
                }

                XmlDocument xmldoc = new XmlDocument();
                // Whitespace is kept because an XML signature covers the exact text, and dropping
                // insignificant whitespace would change what VerifyXml checks.
                xmldoc.PreserveWhitespace = true;
                xmldoc.LoadXml(result.Response);
                serverdesc = FactoryLoadFromFile<T>(xmldoc);
                // Only the part of the address after the last slash is kept, which is the name the
                // parameterless SaveDataToFile later uses inside the local cache.
                serverdesc.Filename = Path.GetFileName(address);

                // Only a FileVersion attribute holding a value other than CFILEVERSION fails here.
                if (serverdesc.FileVersion != CFILEVERSION)
                {
                    throw new Exception("File <" + address + "> could not be loaded. Error: Invalid FileVersion (Expected: " + CFILEVERSION + " Found: " + serverdesc.FileVersion + ")");
                }

                // The signature is checked only when a certificate is given; VerifyXml returns a
                // failure as an exception object, which is thrown here.
                if (certificate != null)
                {
                    Exception exception = new clsXmlSign(certificate).VerifyXml(xmldoc);
                    if (exception != null)
                    {
                        throw exception;
                    }
                }
            }
            catch (Exception e)
            {
                PWDebug.ShowData(e);
                throw e;
            }
            finally
            {
                PWDebug.ShowData(PWDebug.L0, "DONE LOAD SERVERDESC <" + address + ">");
            }

            return serverdesc;
        }

        /// <summary>
        /// Expands each DataItem child of file in place: the file named by that child's
        /// clsDataItemFile is downloaded as DataFile and its top-level items are added to the
        /// child. Each child's outcome is stored through SetException on its clsDataItemLocalState,
        /// so a failure on one child does not stop the loop.
        /// </summary>
        public static void FactoryLoadSubStructureFromServer<DataItem, DataFile>(
            clsDataItemBase file,
            IQuaneVelWindow1 wnd = null,
            float progress = 0f,
            float progressrange = 100f,
            bool deletetitemswitherror = true,
            clsCertificate certificate = null)
            where DataItem : clsDataItemBase where DataFile : clsDataFileBase
        {
            Exception exception = null;
            IList<DataItem> itemlist = file.GetItems<DataItem>();

            // A certificate problem on the parent server item becomes every child's error, so no
            // child is downloaded and, with deletetitemswitherror, all children are removed.
            if (file is clsDataItemServer)
            {
                certificate = new clsCertificate((file as clsDataItemServer).Certificate);
                if (certificate.Exception != null)
                {
                    exception = certificate.Exception;
                }
            }

            foreach (DataItem item in itemlist)
            {
                DataFile serverdatafile = default(DataFile);
                Exception itemexception = exception;

                // A child that is itself a server item replaces the certificate, and that
                // replacement stays in effect for the children that follow.
                if (itemexception == null && item is clsDataItemServer)
                {
                    certificate = new clsCertificate((item as clsDataItemServer).Certificate);
                    if (certificate.Exception != null)
                    {
                        itemexception = certificate.Exception;
                    }
                }

                if (itemexception == null)
                {
                    try
                    {
                        clsDataItemFile downloaditemfile = item.GetItem<clsDataItemFile>();

                        if (wnd != null)
                        {
                            Uri uri = new Uri(downloaditemfile.Address);

                            // The step is the range split evenly over the children and is added
                            // before each download: with progress 0, range 100 and 4 children the
                            // bar shows 25, 50, 75 and 100. The step is only added when a window
                            // is given and the child has no earlier error.
                            if (progressrange > 0)
                            {
                                progress = progress + (progressrange / itemlist.Count);
                            }

                            wnd.BeginProgress(progress, "Read information from " + uri.Host);

                            // throw exception if user canceled the update method
                            if (wnd.ProgressCancellationToken.IsCancellationRequested)
                            {
                                throw new QuaneVelExceptionUserCancel();
                            }
                        }

                        // A failure in the download, the version check or the signature check is
                        // caught and becomes this child's error.
                        serverdatafile = FactoryLoadFromServer<DataFile>(downloaditemfile.Address, certificate);
                    }
                    catch (Exception e)
                    {
                        itemexception = e;
                    }
                }

                clsDataItemLocalState localstate = item.GetItem<clsDataItemLocalState>();
                localstate.SetException(itemexception);

                if (itemexception == null)
                {
                    foreach (clsDataItemBase subitem in serverdatafile.ItemList)
                    {
                        item.AddItem(subitem);
                    }
                }
                else
                {
                    PWDebug.ShowData(PWDebug.L1, "Item <" + item.GetItem<clsDataItemFile>().Address + "> Error: " + itemexception.Message);
                    // With deletetitemswitherror false, the failed child stays in file and carries
                    // its error in its local state.
                    if (deletetitemswitherror)
                    {
                        file.DeleteItem(item);
                    }
                }
            }
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Runs once, before the class is first used, and registers it with PWDebug under the
        /// UpdateManager label.
        /// </summary>
        static clsDataFileBase()
        {
            PWDebug.AddDescriptorType(MethodInfo.GetCurrentMethod().DeclaringType, "UpdateManager");
        }

        /// <summary>
        /// Derived classes pass their own table of allowed child elements. FileVersion starts as
        /// CFILEVERSION, so a new file is saved with the current version. A deserialized file whose
        /// attribute is missing keeps that value and passes the server version check.
        /// </summary>
        public clsDataFileBase(Dictionary<string, clsSupportedType> supportedtypelist)
            : base(supportedtypelist)
        {
            FileVersion = CFILEVERSION;
        }

        #endregion Protected Methods

        #region Properties

        /// <summary>
        /// Not serialized; the loaders set it, and the parameterless SaveDataToFile needs it as the
        /// file name inside the cache folder.
        /// </summary>
        [XmlIgnore]
        [DefaultValue("")]
        public string Filename { get; set; }

        /// <summary>
        /// Null here means no namespace on load and no xmlns attribute on save; derived classes
        /// that override it get both.
        /// </summary>
        [XmlIgnore]
        internal virtual string DefaultNamespace
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Null here; the download and install file classes override it with their schema file
        /// name.
        /// </summary>
        [XmlIgnore]
        internal virtual string XsdFile
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        internal virtual string RootElementName
        {
            get
            {
                return clsDataFileBase.CELEMENT_NAME;
            }
        }

        #endregion Properties

        #region XML Properties

        [XmlAttribute]
        public virtual string FileVersion { get; set; }

        #endregion XML Properties

        #region Public Methods

        /// <summary>
        /// Saves into the local cache folder under Filename. Both must be set, otherwise a
        /// FileNotFoundException is thrown before anything is written.
        /// </summary>
        public void SaveDataToFile(bool generalfileflag, clsCertificate certificate = null)
        {
            if (string.IsNullOrEmpty(Statics.LocalCachePath))
            {
                throw new FileNotFoundException("Statics.LocalCachePath not initialized");
            }

            if (string.IsNullOrEmpty(this.Filename))
            {
                throw new FileNotFoundException("clsDataFileBase.Filename not initialized");
            }

            SaveDataToFile(Path.Combine(Statics.LocalCachePath, Filename), generalfileflag, certificate);
        }

        /// <summary>
        /// Filename is taken from the target path only while it is still empty, so a name set
        /// earlier by a loader is kept even when saving under another path.
        /// </summary>
        public void SaveDataToFile(string filename, bool generalfileflag, clsCertificate certificate = null)
        {
            if (string.IsNullOrEmpty(this.Filename))
            {
                this.Filename = Path.GetFileName(filename);
            }

            XmlDocument xmldoc = new XmlDocument();
            XmlDeclaration xmldecl = xmldoc.CreateXmlDeclaration("1.0", "utf-8", null);
            xmldoc.InsertBefore(xmldecl, xmldoc.DocumentElement);

            // The serializer writes straight into the document through a navigator; the namespace
            // list holding only the empty name stops it from adding the xsi and xsd declarations
            // to the root.
            using (XmlWriter writer = xmldoc.CreateNavigator().AppendChild())
            {
                XmlSerializer ser = new XmlSerializer(GetType());
                ser.Serialize(writer, this, new XmlSerializerNamespaces(new XmlQualifiedName[] { XmlQualifiedName.Empty }));
                writer.Close();
            }

            // The last top-level node is the root element just written, because the declaration
            // was inserted first; SaveData is given that element.
            SaveData(xmldoc.ChildNodes[xmldoc.ChildNodes.Count - 1]);
            if (!string.IsNullOrEmpty(DefaultNamespace))
            {
                // This serializer was built without a default namespace, so the namespace is added
                // afterwards as a plain attribute; without it the saved root would not match the
                // namespaced serializer in FactoryLoadFromFile.
                xmldoc.DocumentElement.SetAttribute("xmlns", DefaultNamespace);
            }

            // Signing works on the saved file, so the file must be written first; a signing
            // failure comes back as an exception object and is thrown.
            xmldoc.Save(filename);

            if (certificate != null)
            {
                Exception ex = new clsXmlSign(certificate).SignXml(filename);
                if (ex != null)
                {
                    throw ex;
                }
            }

            // Access rights are opened only for files marked as general.
            if (generalfileflag)
            {
                clsFile.AllowAllAccess(filename);
            }
        }
        #endregion Public Methods
    }
}
