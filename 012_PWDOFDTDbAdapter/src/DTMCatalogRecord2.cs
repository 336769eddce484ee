using System;
using System.IO;

using OEMFDTContainer.Runtime.Callbacks;
using PWDO_FDT.DbAdapter.Exceptions;

using PWID.Enumerations;
using PWID.Interfaces;
using IxmeLix5;

namespace PWDO_FDT.DbAdapter
{
    /// <summary>
    /// Catalogue record stored through the kernel's catalogue persistent data, with icons kept as
    /// files beside the catalogue file.
    /// </summary>
    internal class DTMCatalogRecord2 : DBRecord2, IDTMCatalogRecord2, IQuaneVelDescriptor
    {
        /// <summary>
        /// This string identifies the CATALOG in QuaneVel!
        /// </summary>
        private const string CPWDESCID = "{FB9EE525-B77A-46D1-8D2E-B08DD8E18343}";

        /// <summary>
        /// Locker object for DTM catalog instance.
        /// </summary>
        private readonly object m_DtmCatalogueContentLock;

        /// <summary>
        /// The file path of the catalog.
        /// </summary>
        private readonly string m_DtmCatalogueLocation;

        private IQuaneVelKernel m_PWKernel;

        public DTMCatalogRecord2(clsLanguage language, IQuaneVelKernel pwkernel, string dtmCatalogueLocation)
            : base(language)
        {
            m_PWKernel = pwkernel;
            m_DtmCatalogueLocation = dtmCatalogueLocation;

            // The catalogue folder is created up front so the icon folders below it can be made
            // later.
            string dir = Path.GetDirectoryName(dtmCatalogueLocation);
            if (dir != null && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            m_DtmCatalogueContentLock = new object();
        }

        protected override bool Dispose(bool disposing)
        {
            m_PWKernel = null;

            return base.Dispose(disposing);
        }

        public string Load()
        {
            string dtmCatalogXml = "";

            // By the contents from QuaneVels application catalog.
            if (null != m_PWKernel)
            {
                // A null async result leaves the catalogue empty instead of failing.
                IAsyncResult asyncResult =
                m_PWKernel.Catalogue.BeginGetPersistentData(clsGuid.GetGuid(false), this, null, null);
                if (null != asyncResult)
                {
                    dtmCatalogXml = m_PWKernel.Catalogue.EndGetPersistentData(asyncResult);
                }
            }

            return dtmCatalogXml;
        }

        /// <exception cref="DataRecordNotLockedException"></exception>
        public void Save(string content)
        {
            // Saving needs the record lock taken first through Lock; the content lock only keeps
            // threads apart inside this process.
            if (!IsLocked)
            {
                throw new DataRecordNotLockedException(Language.GetString(
                    "DbAdapter",
                    "DataRecordNotLockedExceptionCouldNotSaveDtmCatalog",
                    "Could not save DTM catalogue record without locked data record."));
            }

            // To prevent multithreaded access on DTM catalog content.
            lock (m_DtmCatalogueContentLock)
            {
                IAsyncResult result = m_PWKernel.Catalogue.BeginSetPersistentData(
                    clsGuid.GetGuid(false),
                    this,
                    content,
                    null,
                    null);

                if (null != result)
                {
                    try
                    {
                        // Failures from the kernel are logged and passed on to the caller, so the
                        // data changed event is not raised after a failed save.
                        m_PWKernel.Catalogue.EndSetPersistentData(result);
                    }
                    catch (Exception e)
                    {
                        PWDebug.ShowData(PWDebug.L1, "Save Catalog data exception: " + e.Message);
                        throw;
                    }
                }
            }

            RaiseDataChangedEvent();
        }

        /// <summary>
        /// Save device icons to the FDT container's icons folder, using the catalog directory as prefix.
        /// </summary>
        /// <param name="icons">The collection of icons to save.</param>
        /// <exception cref="ArgumentNullException"><paramref name="icons"/> is <see langword="null"/>.</exception>
        /// <exception cref="DataRecordNotLockedException">The catalog record is not locked. Threading issues may occur.</exception>
        public void SaveIcons(System.Collections.ObjectModel.ReadOnlyCollection<DTMCatalogIcon> icons)
        {
            if (icons == null)
            {
                throw new ArgumentNullException("icons");
            }

            // Same lock rule as the catalogue content, since the icon files are shared between
            // processes.
            if (!IsLocked)
            {
                throw new DataRecordNotLockedException(Language.GetString(
                    "DbAdapter",
                    "DataRecordNotLockedExceptionCouldNotSaveDtmCatalog",
                    "Could not save DTM catalogue record without locked data record."));
            }

            DTMCatalogIcons dtmCatalogIcons = new DTMCatalogIcons(Language, m_DtmCatalogueLocation);
            dtmCatalogIcons.SaveIcons(icons);
        }

        /// <summary>
        /// Load and properly deserialize device icons form the container icon folder, using the catalog directory as its prefix.
        /// </summary>
        /// <returns>A collection of deserialized icons.</returns>
        /// <exception cref="DBAdapterRecordReadException">An icon could not be deserialized.</exception>
        public System.Collections.ObjectModel.ReadOnlyCollection<DTMCatalogIcon> LoadIcons()
        {
            DTMCatalogIcons dtmCatalogIcons = new DTMCatalogIcons(Language, m_DtmCatalogueLocation);
            return dtmCatalogIcons.LoadIcons();
        }

        /// <summary>
        /// Clears all icon files.
        /// </summary>
        public void ClearAllIcons()
        {
            DTMCatalogIcons dtmCatalogIcons = new DTMCatalogIcons(Language, m_DtmCatalogueLocation);
            dtmCatalogIcons.ClearAllIcons();
        }

        /// <summary>
        /// QuaneVel internal variable - NOT for user modification!
        /// </summary>
        string IQuaneVelDescriptor.Id
        {
            // Fixed id by which the kernel recognises this descriptor as the catalogue; it must
            // not change.
            get { return (CPWDESCID); }
        }

        string IQuaneVelDescriptor.Version
        {
            get { return ("");  }
        }
        /// <summary>
        /// QuaneVel internal variable - NOT for user modification!
        /// </summary>
        QuaneVelEnumObjectTyp IQuaneVelDescriptor.ObjectTyp
        {
            get { return (QuaneVelEnumObjectTyp.OT_ROOT); }
        }
    }
}
