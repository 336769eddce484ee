using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using DradeNia.DDInterpreter;

using DradeNia.GenericDeviceDTM.Configurator.Utilities;
using DradeNia.GenericDeviceDTM.Configurator.Properties;
using System.Linq;
using System.IO;
using DradeNia.GenericDeviceDTM.Configurator.BusinessLogic;

namespace DradeNia.GenericDeviceDTM.Configurator.UserInteraction
{
	/// <summary>
	/// Class to run the Configurator in command line mode
	/// </summary>
	static class CommandLine
	{
		/// <summary>
		/// Returns true if the Configurator was started by the command line
		/// </summary>
		internal static bool CommandLineMode { get; private set; }

		/// <summary>
		/// Returns true if the Configurator was started in silent mode
		/// </summary>
		internal static bool SilentMode { get; private set; }

		/// <summary>
		/// //HVO = Add new IODD only, if its IODD version is higher than the one, already stored in database
		/// </summary>
		internal static bool AddWithHigherIoddVersionOnly { get; private set; }

		/// <summary>
		/// If the command line argument option SILENT is given then the dialogs, if not closed until a certain timeout, are closed automatically. 
		///	In any case but not if SILENT is given a progrs dialog is shown every time when ProgressMessage is called.
		/// </summary>
		private const string SilentCommandOption = "-SILENT";

		/// <summary>
		/// ADD all devices from all XML path entries but only those, greater equal to the already stored device
		///  (used together with addfolder, addfin, addsaz, but not with deleteonly)
		/// </summary>
		private const string HigherVersionsOnlyCommandOption = "-HVO";
		

		#region "Public members"
		
		/// <summary>
		/// Parses the command line arguments and initializes the interaction mode.
		/// </summary>
		internal static void InitializeGlobalProperties(string[] args)
		{
			// Reset first so a second call does not keep flags from an earlier argument list.
			SilentMode = false;
			AddWithHigherIoddVersionOnly = false;

			// With no arguments the tool runs interactively, and none of the command paths are
			// used.
			if (args.Length == 0)
			{
				CommandLineMode = false;
				return;
			}

			// at least one command line option must be provided for command line mode
			CommandLineMode = true;

			//SILENT and HVO Mode should default to Off, Commands are evaluated indipendent from their sequence, later in the cmdline arguments are of higher prio than earlier args.
			foreach (string val in args)
			{
				// Options match case-insensitively and may appear anywhere in the list, so
				// "-silent" counts the same as "-SILENT". An option repeated several times has the
				// same effect as giving it once.
				if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == CommandLine.SilentCommandOption)
				{
					CommandLine.SilentMode = true;
				}
				//HVO = Add new IODD only, if its IODD version is higher than the one, already stored in database
				if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == CommandLine.HigherVersionsOnlyCommandOption)
				{
					CommandLine.AddWithHigherIoddVersionOnly = true;
				}
			}
		}

		/// <summary>
		/// Executes an command given in the command line argument list
		/// </summary>
		internal static void RunCommand(IWin32Window parentWindow, string[] args)
		{
			bool addFromFoldersCmd = false;
			bool addFromZipArchiveCmd = false;
			bool addAllFromFolderCmd = false;
			bool addFromIoddFinderCmd = false;
			bool deleteCmd = false;
			bool changeDtmSettingsCmd = false;

			try
			{
				// This loop only records which commands are present. Tokens it does not recognize,
				// such as paths, ID pairs or key=value pairs, are left for the chosen handler to
				// read as data.
				foreach (string val in args)
				{
					if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-SET")
					{
						changeDtmSettingsCmd = true;
					}
					else if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-ADD")
					{
						addFromFoldersCmd = true;
					}
					else if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-ADDZIP")
					{
						addFromZipArchiveCmd = true;
					}
					else if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-ADDALL")
					{
						addAllFromFolderCmd = true;
					}
					else if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-ADDFIN")
					{
						addFromIoddFinderCmd = true;
					}
					else if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-DELETE")
					{
						deleteCmd = true;
					}
					else if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-?")
					{
						// Help wins over everything else. A "-?" anywhere in the list shows the
						// help text, and no command runs, even if other command flags were seen
						// earlier.
						CommandLine.DisplayHelp();
						return;
					}
					else if (val.ToUpper(Thread.CurrentThread.CurrentUICulture) == "-HELP")
					{
						CommandLine.DisplayHelp();
						return;
					}
				}

				// for command -ADD
				if ((addFromFoldersCmd == true) && (addFromZipArchiveCmd == false) && (addAllFromFolderCmd == false) && (addFromIoddFinderCmd == false) && (deleteCmd == false) && (changeDtmSettingsCmd == false))
				{
					RunCommanAddFromFolders(parentWindow, args);
				}
				// for command -ADDZIP
				else if ((addFromFoldersCmd == false) && (addFromZipArchiveCmd == true) && (addAllFromFolderCmd == false) && (addFromIoddFinderCmd == false) && (deleteCmd == false) && (changeDtmSettingsCmd == false))
				{
					RunCommanAddFromZipArchives(parentWindow, args);
				}
				// for command -ADDALL
				else if ((addFromFoldersCmd == false) && (addFromZipArchiveCmd == false) && (addAllFromFolderCmd == true) && (addFromIoddFinderCmd == false) && (deleteCmd == false) && (changeDtmSettingsCmd == false))
				{
					RunCommanAddAllFromFolder(parentWindow, args);
				}
				// for command -ADDFIN
				else if ((addFromFoldersCmd == false) && (addFromZipArchiveCmd == false) && (addAllFromFolderCmd == false) && (addFromIoddFinderCmd == true) && (deleteCmd == false) && (changeDtmSettingsCmd == false))
				{
					RunCommanAddFromIoddFinder(parentWindow, args);
				}
				// for command -DELETE			
				else if ((addFromFoldersCmd == false) && (addFromZipArchiveCmd == false) && (addAllFromFolderCmd == false) && (addFromIoddFinderCmd == false) && (deleteCmd == true) && (changeDtmSettingsCmd == false))
				{
					// The newer-version-only mode applies only to adding. Combining it with
					// -DELETE is rejected before anything is deleted.
					if (AddWithHigherIoddVersionOnly)
                    {
						throw new BadArgumentException();
                    }
					RunCommandDelete(parentWindow, args);
				}
				// for command -SET			
				else if ((addFromFoldersCmd == false) && (addFromZipArchiveCmd == false) && (addAllFromFolderCmd == false) && (addFromIoddFinderCmd == false) && (deleteCmd == false) && (changeDtmSettingsCmd == true))
				{
					// The newer-version-only mode applies only to adding. Combining it with -SET
					// is rejected before any setting is written.
					if (AddWithHigherIoddVersionOnly)
					{
						throw new BadArgumentException();
					}
					RunCommandChangeDtmSettings(args);
				}
				else
				{
					throw new BadArgumentException();
				}
			}
			catch (Exception e)
			{
				// an exception has occurred -> set return value
				Program.ReturnValue = -1;
				// Every failure is logged, including bad arguments and failures inside a handler.
				// In silent mode this log entry and the return value of -1 are the only signs of
				// the error.
				Program.LoggingService.LogMessage(LoggingLevel.Error, "DTMConfigurator", "", String.Format(CultureInfo.InvariantCulture, "Exception {0}", e), "");
				//hide the progress dialog when unhandled exception happened
				Program.ProgressDialog.ProgressMessage("", "", 0, false);
				if (!SilentMode)
				{
					Program.ExceptionHandler.HandleException(e, e.Source);
				}
			}
		}
		#endregion

		#region "Private members"
		/// <summary>
		/// Executes the -DELETE command line argument
		/// </summary>
		private static void RunCommandDelete(IWin32Window parentWindow, IEnumerable<string> args)
		{
			List<VendorIdDeviceId> deleteArgs = new List<VendorIdDeviceId>();
			foreach (string val in args)
			{
				// filter out the -SILENT and the -DELETE argument
				if ((val.ToUpper(Thread.CurrentThread.CurrentCulture) != CommandLine.SilentCommandOption) && (val.ToUpper(Thread.CurrentThread.CurrentCulture) != "-DELETE"))
				{
					// the only argument left are all VendorID,DeviceID pairs: they must be própery separated by a comman.
					string[] idPair = val.Split(new char[] { ',' });
					if (idPair.Length != 2)
					{
						throw new BadArgumentException();
					}

					deleteArgs.Add(new VendorIdDeviceId() { VendorId = idPair[0], DeviceId = idPair[1] });
				}
			}

			// All IDs are checked before the presenter is created. A bad token therefore fails
			// before any entry is selected.
			if (deleteArgs.Count < 1)
			{
				throw new BadArgumentException();
			}

			Program.InitPresenter(parentWindow);

			MarkEntriesToDelete(deleteArgs);

			// Only IDs that matched an entry are counted. IDs with no match are skipped without an
			// error, unless none of them match.
			int iCountDel = Program.Presenter.SelectedRowCount;
			if (iCountDel > 0)
			{
				if (!SilentMode)
				{
					Program.ProgressDialog.Show();
				}
				Program.Presenter.RunCommandDelete(iCountDel);
			}
			else
			{
				if (!SilentMode)
				{
					// show the message box that nothing to delete was found
					MessageBox.Show(parentWindow,
									Resources.NoFileToDeleteMessage,
									Resources.IODDDTMConfigurator,
									MessageBoxButtons.OK,
									MessageBoxIcon.Warning);
				}

				// and set application return value because no file was deleted
				Program.ReturnValue = -1;
			}
			Program.Presenter.Dispose();
		}

		/// <summary>
		/// Executes the -ADD command line argument
		/// </summary>
		private static void RunCommanAddFromFolders(IWin32Window parentWindow, IEnumerable<string> args)
		{
			try
			{
				// store if files are added
				Boolean bFilesAdded = true;

				Program.InitPresenter(parentWindow);
				string sPath = null;

				foreach (string val in args)
				{
					// here the -ADDand otional -HVO or -SILENT are already processed and hence needs to be filtered out here
					if ((val.ToUpper(Thread.CurrentThread.CurrentUICulture) != CommandLine.SilentCommandOption) && (val.ToUpper(Thread.CurrentThread.CurrentUICulture) != HigherVersionsOnlyCommandOption) && (val.ToUpper(CultureInfo.CurrentCulture) != "-ADD"))
					{
						//add IODD
						sPath = val;
						if (!Program.Presenter.RunCommandAddFromFolder(sPath))
						{
							// A single folder that fails makes the whole run report -1 and show
							// the warning, even if other folders were added.
							bFilesAdded = false;
						}
					}
				}

				//Path check -ADD argument is mandatory
				if (sPath == null)
				{
					throw new BadArgumentException();
				}

				// show the message when no file was added
				if (!bFilesAdded)
				{
					//and set application return value because no IODD was added
					Program.ReturnValue = -1;
					if (!SilentMode)
					{
						MessageBox.Show(parentWindow,
										Resources.NoFileToAddMessageAddFromFolders,
										Resources.IODDDTMConfigurator,
										MessageBoxButtons.OK,
										MessageBoxIcon.Warning);
					}
				}
			}
			finally
			{
				Program.Presenter.Dispose();
			}
		}

		/// <summary>
		/// Executes the -ADDzip command line argument
		/// </summary>
		private static void RunCommanAddFromZipArchives(IWin32Window parentWindow, IEnumerable<string> args)
		{
			try
			{
				// store if files are added
				Boolean bFilesAdded = true;

				Program.InitPresenter(parentWindow);
				string sZipArchivePath = null;

				foreach (string val in args)
				{
					// here the -ADDzip and otional -HVO or -SILENT are already processed and hence needs to be filtered out here
					if ((val.ToUpper(Thread.CurrentThread.CurrentUICulture) != CommandLine.SilentCommandOption) && (val.ToUpper(Thread.CurrentThread.CurrentUICulture) != HigherVersionsOnlyCommandOption) && (val.ToUpper(CultureInfo.CurrentCulture) != "-ADDZIP"))
					{
						//add IODD
						sZipArchivePath = val;
						if (!Program.Presenter.RunCommandAddFromZipArchive(sZipArchivePath, false))
						{
							bFilesAdded = false;
						}
					}
				}

				//Path check -ADDZIP argument is mandatory
				if (sZipArchivePath == null)
				{
					throw new BadArgumentException();
				}

				// show the message when no file was added
				if (!bFilesAdded)
				{
					//and set application return value because no IODD was added
					Program.ReturnValue = -1;
					if (!SilentMode)
					{
						MessageBox.Show(parentWindow,
										Resources.NoFileToAddMessageAddFromZipArchives,
										Resources.IODDDTMConfigurator,
										MessageBoxButtons.OK,
										MessageBoxIcon.Warning);
					}
				}
			}
			finally
			{
				Program.Presenter.Dispose();
			}
		}

		/// <summary>
		/// Executes the -ADDALL command line argument
		/// </summary>
		private static void RunCommanAddAllFromFolder(IWin32Window parentWindow, IEnumerable<string> args)
		{
			try
			{
				Program.InitPresenter(parentWindow);
				string sPath = null;
				//Since all XMLs and ZIPs should be looked at, there are no special -HVO logics in here and the Presenter is called as usual without any -HVO logics

				//Filter all arguments that are not needed
				foreach (string val in args)
				{
					// here the -ADDALL and otional -HVO or -SILENT are already processed and hence needs to be filtered out here
					if ((val.ToUpper(Thread.CurrentThread.CurrentUICulture) != CommandLine.SilentCommandOption) && (val.ToUpper(Thread.CurrentThread.CurrentUICulture) != HigherVersionsOnlyCommandOption) && (val.ToUpper(CultureInfo.CurrentCulture) != "-ADDALL"))
					{
						// -ADDALL takes exactly one folder. A second path throws instead of being
						// ignored.
						if(String.IsNullOrEmpty(sPath))
						{
							sPath = val;
						} 
						else
						{
							//two or more -ADDALL paths were given
							throw new BadArgumentException();
						}
					}
				}

				//Path check -ADDALL argument is mandatory
				if (sPath == null)
				{
					throw new BadArgumentException();
				}


				//apply -ADD logics
				bool bFilesAddedFromFolders = true;
				// The folder's description files are added first, then every archive in the same
				// folder.
				if (!Program.Presenter.RunCommandAddFromFolder(sPath))
				{
					bFilesAddedFromFolders = false;
				}


				//Get Zip Archive Names from given directory
				DirectoryInfo dirInfo = new DirectoryInfo(sPath);
				List<string> zipFilesToDecompress = FileManager.GetZipFileNamesFromDirectory(dirInfo);
				// With no archives this flag starts false. The warning and -1 then depend only on
				// the folder result.
				bool bFilesAddedFromZipArchives = (zipFilesToDecompress.Count > 0);
				foreach (string sZipArchivePath in zipFilesToDecompress)
				{
					if (!Program.Presenter.RunCommandAddFromZipArchive(sZipArchivePath, false))
					{
						bFilesAddedFromZipArchives = false;
					}
				}

				// show the message when no file was added
				if ((!bFilesAddedFromFolders) && (!bFilesAddedFromZipArchives))
				{
					//and set application return value because no IODD was added
					Program.ReturnValue = -1;
					if (!SilentMode)
					{
						MessageBox.Show(parentWindow,
										Resources.NoFileToAddMessageAddAllFromFolder,
										Resources.IODDDTMConfigurator,
										MessageBoxButtons.OK,
										MessageBoxIcon.Warning);
					}
				}
			}
			finally
			{
				Program.Presenter.Dispose();
			}
		}


		/// <summary>
		/// Executes the -ADDFIN command line argument
		/// </summary>
		private static void RunCommanAddFromIoddFinder(IWin32Window parentWindow, IEnumerable<string> args)
		{
			try
			{
				Program.InitPresenter(parentWindow);
				List<KeyValuePair<string, string>> iddfinderArgs = new List<KeyValuePair<string, string>>();

				// filter out the -SILENT, -HVO and the -ADDFIN argument
				foreach (string val in args)
				{
					if ((val.ToUpper(Thread.CurrentThread.CurrentUICulture) != CommandLine.SilentCommandOption) && ((val.ToUpper(Thread.CurrentThread.CurrentUICulture) != CommandLine.HigherVersionsOnlyCommandOption) && (val.ToUpper(CultureInfo.CurrentCulture) != "-ADDFIN")))
					{
						// the only argument left is the -> now isolate and check key value pairs
						string[] searchPair = val.Split(new char[] { '=' });
						if (searchPair.Length != 2)
						{
							throw new BadArgumentException();
						}

						iddfinderArgs.Add(new KeyValuePair<string, string>(searchPair[0], searchPair[1]));
					}
				}

				// check if iodd finder arguments were given
				if (iddfinderArgs.Count < 1)
				{
					// if not -> exit
					throw new BadArgumentException();
				}

				// if there are arguments present there is no need to build a search template
				Program.Presenter.RunCommandDownloadIoddsFromIoddFinder(iddfinderArgs, null);
			}
			finally
			{
				Program.Presenter.Dispose();
			}
		}

		/// <summary>
		/// Executes the -SET command line argument
		/// </summary>
		private static void RunCommandChangeDtmSettings(IEnumerable<string> args)
		{
			List<KeyValuePair<string, string>> changeDtmSettingsArgs = new List<KeyValuePair<string, string>>();

			// filter out the -SILENT and the -SET argument
			foreach (string val in args)
			{
				if ((val.ToUpper(Thread.CurrentThread.CurrentCulture) != CommandLine.SilentCommandOption) && (val.ToUpper(Thread.CurrentThread.CurrentCulture) != "-SET"))
				{
					// the only argument left are all key,value pairs
					string[] searchPair = val.Split(new char[] { '=' });
					if ((searchPair.Length != 2))
					{
						throw new BadArgumentException();
					}

					changeDtmSettingsArgs.Add(new KeyValuePair<string, string>(searchPair[0], searchPair[1]));
				}
			}

			// check if change options were given
			if (changeDtmSettingsArgs.Count < 1)
			{
				//if not -> exit
				throw new BadArgumentException();
			}
			foreach (KeyValuePair<string, string> kvp in changeDtmSettingsArgs)
			{
				// This check runs inside the write loop. With "=x" as the second pair, the first
				// pair has already been written when this throws.
				if (string.IsNullOrEmpty(kvp.Key))
                {
					throw new BadArgumentException();
                }
				DtmSettingsManager.WriteSettingValue(kvp.Key, kvp.Value);
			}
		}

		/// <summary>
		/// Checks, if the vendorId and device Id given in the command line option are found 
		/// within the displayed database - and marks the respective entries to delete.
		/// </summary>
		private static void MarkEntriesToDelete(IEnumerable<VendorIdDeviceId> deleteArgs)
		{
			foreach (VendorIdDeviceId idPair in deleteArgs)
			{
				// Selections add up over all pairs. SelectedRowCount is read only after every pair
				// has been tried.
				Program.Presenter.SelectEntry(idPair.VendorId, idPair.DeviceId);
			}
		}

		/// <summary>
		/// Displays the syntax of the command line arguments
		/// </summary>
		private static void DisplayHelp()
		{
			// The progress dialog is hidden before the help text is written, and
			// Program.ReturnValue is left unchanged.
			Program.ProgressDialog.ProgressMessage("", "", 0, false);
			// return value was not changed because no command was executed
			Console.WriteLine(Resources.CommandLineHelp);
		}

		#endregion
	}
}
