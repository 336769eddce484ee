/*
 * View model behind the package list window. The constructor wires three commands and loads the
 * list at once through the addin's list call. Add and remove each call the addin, which runs the
 * external tool, then report per-package failures through the addin's error message and reload the
 * list when something changed. A flag set on any successful add or remove is kept until the window
 * closes, when CommandCloseUI_Action asks the addin for one catalogue scan and clears the flag.
 * The ISearch members keep the search text, but both SearchItems methods are empty.
 */
using PWID.Interfaces;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Classes.ViewModel;
using IxmeLix.WPF.Interfaces;
using IxmeLix5;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using ZenbeFen.iDtm.JsonTypes;



namespace PWFDIAddin
{
    public class FDIPackages : clsVMGridBase, ISearch
    {
        #region private Felder

        private clsPWFDIAddin m_Addin;
        /// <summary>
        /// The grid binds to this one instance; UpdateList clears and refills it rather than
        /// replacing it, so the binding stays attached.
        /// </summary>
        private ObservableCollection<FDIPackage> m_PackageList = new ObservableCollection<FDIPackage>();
        private FDIPackage m_selectedItem;

        private string m_SearchText = "";

        private string m_AdditionalInfo = "";

        /// <summary>
        /// Set by any successful add or remove and cleared only in CommandCloseUI_Action, so
        /// several changes in one window session lead to a single catalogue scan.
        /// </summary>
        private bool m_triggerCatalogUpdate = false;
        /// <summary>
        /// Given through ISearch.SetSearchHelper; this class disposes it.
        /// </summary>
        private clsSearchHelper m_SearchHelper;

        #endregion private Felder

        #region interne Methoden

        public FDIPackages(clsPWFDIAddin addin)
        {
            this.m_Addin = addin;

            CommandRemovePackage = new clsCommand(CommandRemovePackage_Action);
            CommandAddPackage = new clsCommand(CommandAddPackage_Action);
            CommandCloseUI = new clsCommand(CommandCloseUI_Action);
            IsSorted = true;
            // Loading here means building the view model runs the tool and waits for it to finish.
            UpdateList();
        }

        protected override bool Dispose(bool disposing)
        {
            if (disposing && m_SearchHelper != null)
            {
                m_SearchHelper.Dispose();
            }
            // Cleared whether or not disposing is set.
            m_SearchHelper = null;

            return base.Dispose(disposing);
        }
        #endregion interne Methoden

        private void UpdateList()
        {
            var Result = m_Addin.ExecuteList();
            // ExecuteList returns null when the tool did not start or printed nothing; the rows
            // already shown then stay as they are.
            if (Result == null)
                return;
            m_PackageList.Clear();
            foreach (JsonDeviceType pkg in Result.packages)
            {                
                var p = new FDIPackage();
                p.PackageLocation = pkg.packageLocation;
                p.PackageId = pkg.packageId;
                p.PackageVersion = pkg.packageVersion;
                // Builds a readable file-style name, e.g. manufacturer "M", device type "D",
                // version "1.2" and protocols "P" give "M.D.1.2.P.fdix"; the remove command shows
                // it in error messages in place of the GUID. PackageNumber and DeploymentLocation
                // are not set here, so PackageNumber stays 0 on every row.
                p.PackageName = pkg.manufacturerName + "." + pkg.deviceTypeName + "." + pkg.packageVersion + "." + pkg.deviceTypeCommunicationProtocols + ".fdix";
                p.ManufacturerName = pkg.manufacturerName;
                p.ManufacturerCode = pkg.manufacturerCode;
                p.DeviceTypeGuid = pkg.deviceTypeGuid;
                p.DeviceTypeName = pkg.deviceTypeName;
                p.DeviceTypeCode = pkg.deviceTypeCode;
                p.DeviceTypeCommunicationProtocols = pkg.deviceTypeCommunicationProtocols;
                p.DeviceTypeRevisionList = pkg.deviceTypeRevisionList;
                m_PackageList.Add(p);
            }
            // E.g. three rows give "3 Packages available."
            AdditionalInfo = $"{m_PackageList.Count.ToString() } Packages available.";
        }

        public ObservableCollection<FDIPackage> PackageList
        {
            get
            {
                return m_PackageList;
            }
        }
                
        /// <summary>
        /// Property hält den selektierten Eintrag aus der Liste
        /// </summary>
        public FDIPackage SelectedItem
        {
            get
            {
                return m_selectedItem;
            }
            set
            {
                m_selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public string AdditionalInfo
        {
            get
            {
                return m_AdditionalInfo;
            }
            private set
            {
                if (m_AdditionalInfo != value)
                {
                    m_AdditionalInfo = value;
                    OnPropertyChanged("AdditionalInfo");
                }
            }
        }

        #region Commands

        public ICommand CommandRemovePackage { get; private set; }
        public ICommand CommandAddPackage { get; private set; }
        public ICommand CommandCloseUI { get; private set; }

        private void CommandRemovePackage_Action()
        {
            PWDebug.TraceIn();
            // Keyed by DeviceTypeGuid so a failure the tool reports by GUID can be shown with the
            // package name; two checked rows with the same GUID make Add throw an
            // ArgumentException.
            Dictionary<string,FDIPackage> DtmGuidsToRemove = new Dictionary<string, FDIPackage>();
            // Collects the checked GUIDs separated by single spaces, e.g. "G1 G2", and this goes
            // straight onto the tool's command line.
            string PackageIdentifierList = string.Empty;
            lock (m_PackageList)
            {
                foreach (FDIPackage package in m_PackageList)
                {
                    if (package.IsChecked)
                    {
                        DtmGuidsToRemove.Add(package.DeviceTypeGuid,package);
                        if (PackageIdentifierList != string.Empty)
                            PackageIdentifierList += " ";
                        PackageIdentifierList += package.DeviceTypeGuid;
                    }
                }
            }
            bool BackendIsBusy = false;
            // With nothing checked the tool is not run and the list is not reloaded.
            if (PackageIdentifierList != string.Empty)
            {
                JsonResultRemove Result = m_Addin.FdiPackage_Remove(PackageIdentifierList);
                if (Result != null && Result.removed.Count > 0)
                {
                    m_triggerCatalogUpdate = true;
                    BackendIsBusy = true;
                }
                if (Result != null && Result.failed.Count > 0)
                {
                    foreach (var removalError in Result.failed)
                    {
                        // Falls back to the raw GUID when the tool reports one that was not among
                        // the checked rows.
                        string pkgGuid = DtmGuidsToRemove.ContainsKey(removalError.EddGuid) ? DtmGuidsToRemove[removalError.EddGuid].PackageName : removalError.EddGuid;
                        string errorMessage = $"Package \"{pkgGuid}\" could not removed. Error {removalError.failure}";
                        m_Addin.TriggerErrorMessage(errorMessage);
                    }
                }
            }
            // Reloads only when at least one package was removed; if every removal failed, the
            // rows and their check marks stay as they were.
            if (BackendIsBusy)
                UpdateList();
            PWDebug.TraceOut(null);

        }
        
        private void CommandAddPackage_Action()
        {
            // Pairs each result that has failures with its file path, so all messages are sent
            // after every file has been tried.
            var jsonResultList = new List<Tuple<JsonResultAdd, string>>();
            bool BackendIsBusy = false;
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "FDI Packages (*.fdix)|*.fdix|All files (*.*)|*.*";
                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Multiselect = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Each selected file goes to the tool in its own call, so one bad file does
                    // not stop the others.
                    foreach (var packagePath in openFileDialog.FileNames)
                    {
                        JsonResultAdd Result = m_Addin.FdiPackage_Add(packagePath);
                        // A null result means the tool did not start or printed nothing; that file
                        // is skipped with no message.
                        if (Result == null)
                            continue;
                        if (Result.added.Count > 0)
                        {
                            m_triggerCatalogUpdate = true;
                            BackendIsBusy = true;
                        }
                        if (Result.failed.Count > 0)
                        {
                            jsonResultList.Add(new Tuple<JsonResultAdd, string>(Result, packagePath));
                        }

                    }
                    if (jsonResultList.Count > 0)
                    {
                        foreach(var res in jsonResultList)
                        {
                            var filename = Path.GetFileName(res.Item2);
                            string errorMessage = $"Package \"{filename}\" could not added. Error ";
                            // Only the first failure entry of each file is reported, and its error
                            // text is used in preference to errorDetails.
                            if (res.Item1.failed[0].error != null)
                                errorMessage += res.Item1.failed[0].error;
                            else
                                errorMessage += res.Item1.failed[0].errorDetails;
                            m_Addin.TriggerErrorMessage(errorMessage);
                        }
                    }
                    // One reload after all files, and only if at least one was added.
                    if (BackendIsBusy)
                        UpdateList();
                }
            }
        }

        
        internal void CommandCloseUI_Action()
        {
            // Runs at most one scan per window session, however many changes were made.
            if (m_triggerCatalogUpdate)
            {
                m_Addin.TriggerCatalogUpdate();
                m_triggerCatalogUpdate = false;
            }
            
        }

        #region ISearch members of the interface

        /// <summary>
        /// Suchvorgang zurücksetzen
        /// </summary>
        private void ResetSearch(bool startnewsearch = true)
        {
            // Going through the property raises SearchTextChanged, but only when the text was not
            // already empty.
            SearchText = "";

            if (startnewsearch)
            {
                SearchItems();
            }
        }

        bool ISearch.IsResetAllButtonVisible
        {
            get { return true; }
        }

        void ISearch.ResetAllFilters()
        {
            // Passes false, so resetting the filters clears the text without a search run.
            ResetSearch(false);
        }

        void ISearch.SearchItems(bool backgroundsearch, clsSearchHelper searchhelper)
        {
        }

        void ISearch.SetSearchHelper(clsSearchHelper searchhelper)
        {
            m_SearchHelper = searchhelper;
            // Runs a search as soon as a helper arrives.
            SearchItems();
        }

        public void SearchItems()
        {
        }

        public string SearchText
        {
            get
            {
                return m_SearchText;
            }
            set
            {
                if (m_SearchText != value)
                {
                    m_SearchText = value;
                    OnPropertyChanged("SearchText");

                    // Fires after the property notice, and only when the text really changed.
                    if (SearchTextChanged != null)
                    {
                        SearchTextChanged(this, new EventArgs());
                    }
                }
            }
        }

        public event EventHandler SearchTextChanged = null;

        #endregion ISearch members of the interface

        #endregion
    }
}
