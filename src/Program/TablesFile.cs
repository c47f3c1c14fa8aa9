/*
 * Loads, locks, checks and saves a tables file and its spreadsheet-options XML file, reporting
 * problems in message boxes and in an EntryLog dialog. LoadQTF reads the file through a read-only
 * stream, records its UTC last-write time, takes default spread options and then overrides them
 * from a matching XML file if one exists, and closes the stream after parsing. On the first edit,
 * TablesHaveBeenChanged or TableHasBeenChanged calls LockTheQTF, which reopens the file for
 * writing only if its write time has not moved past the recorded one. CloseTheQTF releases the
 * stream and clears both lock flags. SaveQTF rewrites the file and refreshes the recorded time, so
 * a later lock check does not treat this program's own save as an outside change.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;

using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	/******************************************************************************
	Class
	**/
	public class TablesFile
	{
		/******************************************************************************
		Method
		**/
		public static bool LoadQTF(object Owner, ProjectDetailsPortable Pdp, ProjectSettings psMain, bool checkOnly, TablesDetailsClassic tdc)
		{
			DateTime dateTimeLastChanged;
			FileStream fileStreamQTF;

			try
			{
				// The write time is read before opening the file; LockTheQTF later compares the
				// file against it to detect changes made elsewhere after this load.
				dateTimeLastChanged = File.GetLastWriteTimeUtc(tdc.StrFullPath);
				fileStreamQTF = new FileStream(
					tdc.StrFullPath,
					FileMode.Open,
					FileAccess.Read,
					FileShare.Read);
			}
			catch (Exception e)
			{
				// On failure the fixed text and then the exception message are shown, and false is
				// returned before tdc is changed.
				MessageBox.Show(tdc.StrFullPath + " " + AllTexts.ERR_File_PreOpen, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}

			// tdc is changed only after the file has opened successfully.
			tdc.DtLastChangedQTF = dateTimeLastChanged;
			tdc.FileStreamQTF = fileStreamQTF;
			EntryLog el;
			// checkOnly chooses only the log heading; loading itself is the same either way.
			if (checkOnly)
			{
				el = new EntryLog(AllTexts.INF_Log_LoadSaved, tdc.StrFullPath);
			}
			else
			{
				el = new EntryLog(AllTexts.INF_Log_Load, tdc.StrFullPath);
			}

			// Now get SpreadOptions.
			tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(
				psMain,
				Path.GetDirectoryName(tdc.StrFullPath),
				PurposeCLRun.Analysis);
			// Sos starts as a clone of the defaults; SaveQTF later compares the two with IsSameAs
			// to decide whether the options file is written or deleted.
			tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();

			// The options file name is the tables path without its extension, then a space, the
			// options text and ".xml"; for example "dir\a.qtf" gives "dir\a", followed by the
			// suffix.
			string strFullNameSpread = Path.ChangeExtension(
				tdc.StrFullPath,
				null);
			strFullNameSpread = strFullNameSpread + " " + AllTexts.CON_Spreadsheet_Options + ".xml";
			if (File.Exists(strFullNameSpread))
			{
				try
				{
					tdc.Tdg.Sos = HandleSpreadOptions.LoadSpreadOptions(strFullNameSpread);
				}
				catch (Exception e)
				{
					// If loading the options fails, the assignment never runs, so Sos stays the
					// defaults clone; the fault is logged and loading goes on.
					el.AddFault(strFullNameSpread, AllTexts.ERR_Scan_Fail, e);
				}
			}

			// Start to read.
			try
			{
				try
				{
					// This StreamReader constructor still detects a byte order mark, so the UTF-8
					// BOM that SaveQTF writes is honoured; Encoding.Default is used only when no
					// BOM is present.
					StreamReader reader = new StreamReader(fileStreamQTF, Encoding.Default);
					// A false result aborts the load only when the parser has set DoNotOpen;
					// otherwise the tables are kept and marked as the Qtf type.
					if (!QTFParsingClass.LoadFromTablesFile(Pdp, el, reader, tdc))
					{
						if (tdc.DoNotOpen)
						{
							CloseTheQTF(tdc);
							return false;
						}
					}
					tdc.Ftiut = FileTypeInUseTables.Qtf;
				}
				catch (Exception e)
				{
					// If the parser throws, the exception is logged and Ftiut is not set.
					el.AddFault(tdc.StrFullPath, AllTexts.ERR_Scan_Fail, e);
				}
				// The stream is released after reading and is not held while the file is open.
				// CloseTheQTF also resets both lock flags, so the first edit tries to lock afresh.
				CloseTheQTF(tdc);

				if (el.HasContents)
				{
					WpfLog dlg = new WpfLog(Pdp, psMain, el, null)
					{
						Owner = Owner as Window
					};
					dlg.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			// True is returned even when faults were logged or the outer catch ran; only an open
			// failure or DoNotOpen give false.
			return true;
		}

		/******************************************************************************
		Methods
		**/
		public static bool CheckClassicTables(object Owner, ProjectDetailsPortable Pdp, ProjectSettings ps, bool checkOnly, TablesDetailsClassic tdc)
		{
			// An empty log returns true. When checkOnly is set, any log content is shown and false
			// is returned. Otherwise the log is shown with a save question, and only an explicit
			// true dialog result lets the caller go on.
			try
			{
				string strFullName = tdc.StrFullPath;
				EntryLog el = new EntryLog(AllTexts.INF_Log_Scan, strFullName);
				try
				{
					CheckTablesClass.CheckBuildTablesAll(el, Pdp, tdc);
				}
				catch (Exception e)
				{
					el.AddFault(strFullName, AllTexts.ERR_Check_Fail, e);
				}
				if (el.HasContents)
				{
					if (checkOnly)
					{
						WpfLog dlg = new WpfLog(Pdp, ps, el, null);
						Window windowOwnerLog = Owner as Window;
						if (windowOwnerLog != null)
						{
							dlg.Owner = windowOwnerLog;
						}
						else
						{
							// With no owning window, the dialog is made topmost so it cannot end
							// up hidden behind other windows.
							dlg.Topmost = true;
						}
						dlg.ShowDialog();
						return false;
					}
					WpfLog dlgQ = new WpfLog(Pdp, ps, el, AllTexts.QUE_Save_Go);
					Window windowOwner = Owner as Window;
					if (windowOwner != null)
					{
						dlgQ.Owner = windowOwner;
					}
					else
					{
						dlgQ.Topmost = true;
					}
					dlgQ.ShowDialog();
					// A null result means the dialog was closed without a choice, and it counts as
					// a refusal.
					if ((dlgQ.DialogResult == null) || (dlgQ.DialogResult == false))
					{
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
		}

		/******************************************************************************
		Methods
		**/
		public static bool CheckGlobalBeforeRun(ProjectDetailsPortable Pdp, TablesDetailsGlobal tdg)
		{
			try
			{
				if (!CheckDataFilesBeforeRun(Pdp, tdg))
				{
					return false;
				}
			}
			catch (Exception e)
			{
				// An exception thrown by the check is shown, but the method still returns true.
				MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return true;
		}

		/******************************************************************************
		Methods
		**/
		public static bool CheckDataFilesBeforeRun(ProjectDetailsPortable Pdp, TablesDetailsGlobal tdg)
		{
			// The flag is reset first, so every early return leaves IsDataAsCSV false.
			tdg.IsDataAsCSV = false;
			bool flagBin = false;
			bool flagCSV = false;
			if (tdg.StrRelativeDataNames.Count == 0)
			{
				MessageBox.Show(AllTexts.ERR_Data_NoFiles, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			InputDataFileType idft;
			DataReadFileSubType drfst = default(DataReadFileSubType);
			bool fileIsMissing = false;
			string strFullName;
			foreach (string strRelativeDataName in tdg.StrRelativeDataNames)
			{
				strFullName = strRelativeDataName;
				// A trailing fixed-length marker is removed before type detection and the
				// existence check; for example, name plus marker becomes the name alone.
				if (strFullName.EndsWith(AllTexts.CON_Data_FixedLen))
				{
					strFullName = strFullName.Substring(0, strFullName.Length - AllTexts.CON_Data_FixedLen.Length);
				}
				idft = DataGeneral.GetFileTypeFromName(strFullName, out drfst);
				// Reflect projects accept only Dat files and skip the subtype, mixing and
				// existence checks.
				if (Pdp.ProjectIsReflect)
				{
					if (idft != InputDataFileType.Dat)
					{
						MessageBox.Show(AllTexts.ERR_Data_NotRecognised + Environment.NewLine + strFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
						return false;
					}
					continue;
				}
				// Pop, Txt and Csv files set flagBin, while Dat files set flagCSV. The subtype
				// must match the project's BinaryDataFormat setting.
				if ((idft == InputDataFileType.Pop) || (idft == InputDataFileType.Txt) || (idft == InputDataFileType.Csv))
				{
					if (Pdp.BinaryDataFormat)
					{
						if ((drfst != DataReadFileSubType.BUnsigned) && (drfst != DataReadFileSubType.BFloat4) && (drfst != DataReadFileSubType.BFloat8))
						{
							MessageBox.Show(AllTexts.ERR_Data_NotBinary + Environment.NewLine + strFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
							return false;
						}
					}
					else
					{
						if ((drfst != DataReadFileSubType.CCommaSep) && (drfst != DataReadFileSubType.CSpaceSep))
						{
							MessageBox.Show(AllTexts.ERR_Data_NotCharacter + Environment.NewLine + strFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
							return false;
						}
					}
					flagBin = true;
				}
				else if (idft == InputDataFileType.Dat)
				{
					flagCSV = true;
				}
				else
				{
					MessageBox.Show(AllTexts.ERR_Data_NotRecognised + Environment.NewLine + strFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
					return false;
				}
				// This check runs after each file, so the first file of the other kind stops the
				// loop; for a list [a.pop, b.dat], the method fails at b.dat.
				if (flagBin && flagCSV)
				{
					MessageBox.Show(AllTexts.ERR_Data_Mixed + Environment.NewLine + strFullName, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
					return false;
				}
				// Missing files are reported one by one, but the loop goes on so that every
				// missing file is listed before false is returned.
				string strFullNameConverted = GeneralProject.SetRelativeToProject(Pdp, strFullName);
				if (!File.Exists(strFullNameConverted))
				{
					MessageBox.Show(AllTexts.ERR_File_NotExist + Environment.NewLine + strFullNameConverted, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
					fileIsMissing = true;
					continue;
				}
			}
			// The flag is set only when the loop finishes, and it is true when any Dat file was
			// seen.
			tdg.IsDataAsCSV = flagCSV;
			if (fileIsMissing)
			{
				return false;
			}
			return true;
		}

		/******************************************************************************
		Methods
		**/
		public static bool TablesHaveBeenChanged(
			TablesDetailsClassic tdc,
			Window windowOwner)
		{
			// Locking is tried only for tables that are not on the clipboard, have a path, and are
			// neither locked nor marked as failed. False is returned only when a reload was
			// requested; in every other case the change event is raised, even if the lock could
			// not be taken.
			if (!tdc.IsClipboard)
			{
				if (!tdc.HasBeenLocked)
				{
					if (!tdc.HasFailedToLock)
					{
						if (tdc.StrFullPath != null)
						{
							LockTheQTF(tdc, windowOwner, out bool reloadRequested);
							if (reloadRequested)
							{
								return false;
							}
							// LockTheQTF can leave the file unlocked without requesting a reload,
							// for example after an open error or when there is no owner window.
							// The user is then asked instead.
							if (!tdc.HasBeenLocked)
							{
								UnableToLockTheQTF(tdc, out reloadRequested);
								if (reloadRequested)
								{
									return false;
								}
							}
						}
					}
				}
			}
			tdc.TablesChangedPostEvent(true, windowOwner);
			return true;
		}

		/******************************************************************************
		Methods
		**/
		public static void TableHasBeenChanged(
			TablesDetailsClassic tdc,
			Window windowOwner,
			TableClassic tcChanged)
		{
			// Follows the same lock sequence as TablesHaveBeenChanged, but raises the single-table
			// event, and a reload request ends it silently.
			if (!tdc.IsClipboard)
			{
				if (!tdc.HasBeenLocked)
				{
					if (!tdc.HasFailedToLock)
					{
						if (tdc.StrFullPath != null)
						{
							LockTheQTF(tdc, windowOwner, out bool reloadRequested);
							if (reloadRequested)
							{
								return;
							}
							if (!tdc.HasBeenLocked)
							{
								UnableToLockTheQTF(tdc, out reloadRequested);
								if (reloadRequested)
								{
									return;
								}
							}
						}
					}
				}
			}
			tdc.TableChangedPostEvent(windowOwner, tcChanged);
		}

		/******************************************************************************
		Methods
		**/
		public static void LockTheQTF(TablesDetailsClassic tdc, Window windowOwner, out bool ReloadRequested)
		{
			ReloadRequested = false;
			try
			{
				if (!tdc.IsClipboard)
				{
					if (!tdc.HasBeenLocked)
					{
						if (!tdc.HasFailedToLock)
						{
							if (tdc.StrFullPath != null)
							{
								// Any stream still open from loading is released before the file
								// is reopened for writing.
								CloseTheQTF(tdc);
								try
								{
									// A write time later than the one recorded at load or save
									// means the file changed elsewhere. HasFailedToLock stops
									// later edits from retrying until CloseTheQTF clears it.
									if (File.GetLastWriteTimeUtc(tdc.StrFullPath) > tdc.DtLastChangedQTF)
									{
										tdc.HasFailedToLock = true;
										MessageBox.Show(tdc.StrFullPath + " " + AllTexts.ERR_File_Modified, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
										// A reload is requested only when there is an owner
										// window.
										if (windowOwner != null)
										{
											tdc.ReloadRequestedPostEvent();
											ReloadRequested = true;
										}
									}
									else
									{
										// Opening with ReadWrite access and FileShare.Read lets
										// other processes read the file but not write to it while
										// edits are pending.
										tdc.FileStreamQTF = new FileStream(
												tdc.StrFullPath,
												FileMode.Open,
												FileAccess.ReadWrite,
												FileShare.Read);
										tdc.HasBeenLocked = true;
									}
								}
								catch (Exception exc)
								{
									// Neither flag is set here, so callers see HasBeenLocked as
									// false and go on to UnableToLockTheQTF.
									MessageBox.Show(tdc.StrFullPath + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
									MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/******************************************************************************
		Methods
		**/
		private static void UnableToLockTheQTF(TablesDetailsClassic tdc, out bool ReloadRequested)
		{
			ReloadRequested = false;
			// Setting this flag stops later edits from asking again until CloseTheQTF clears it.
			tdc.HasFailedToLock = true;
			if (MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				tdc.ReloadRequestedPostEvent();
				ReloadRequested = true;
			}
			else
			{
				MessageBox.Show(AllTexts.ERR_File_NoSave, AllTexts.INF_Banner_User, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/******************************************************************************
		Methods
		**/
		public static void CloseTheQTF(TablesDetailsClassic tdc)
		{
			try
			{
				// With no open stream nothing happens, and both flags keep their values.
				if (tdc.FileStreamQTF != null)
				{
					((FileStream)tdc.FileStreamQTF).Close();
					tdc.FileStreamQTF = null;
					// Clearing the flags lets the next edit attempt a fresh lock.
					tdc.HasBeenLocked = false;
					tdc.HasFailedToLock = false;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return;
		}

		/******************************************************************************
		Method
		**/
		public static bool SaveQTF(object Owner, ProjectDetailsPortable Pdp, ProjectSettings psMain, PurposeCLRun pos, TablesDetailsClassic tdc)
		{
			string strFullName = tdc.StrFullPath;
			// The global name and creator project are set before writing so that they are part of
			// the saved file.
			tdc.StrGlobalName = Path.GetFileName(tdc.StrFullPath);
			tdc.StrCreatorProject = Pdp.ProjectName;
			StreamWriter writer;
			try
			{
				// Append is false, so the file is overwritten. The encoding is UTF-8 with a BOM
				// and does not throw on invalid data.
				writer = new StreamWriter(strFullName, false, new UTF8Encoding(true, false));
			}
			catch (Exception ex)
			{
				// If the file cannot be opened, false is returned before any log is created.
				MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			EntryLog el = new EntryLog(AllTexts.INF_Log_Save, strFullName);
			try
			{
				QTFParsingClass.SaveToTablesFile(Pdp, writer, tdc);
			}
			catch (Exception e)
			{
				el.AddFault(strFullName, AllTexts.ERR_Save_Fail, e);
			}
			writer.Close();
			// Refreshing the recorded time stops the next LockTheQTF from treating this save as a
			// change made elsewhere.
			tdc.DtLastChangedQTF = File.GetLastWriteTimeUtc(strFullName);
			if (el.HasContents)
			{
				WpfLog dlg = new WpfLog(Pdp, psMain, el, null);
				Window windowOwner = Owner as Window;
				if (windowOwner != null)
				{
					dlg.Owner = windowOwner;
				}
				else
				{
					dlg.Topmost = true;
				}
				dlg.ShowDialog();
			}
			if (tdc.Tdg.OutputSpread)
			{
				// The options file uses the same naming rule as in LoadQTF and is skipped for the
				// CheckTheDataFile purpose.
				if (pos != PurposeCLRun.CheckTheDataFile)
				{
					string strFullNameSpread = Path.ChangeExtension(
						strFullName,
						null);
					strFullNameSpread = strFullNameSpread + " " + AllTexts.CON_Spreadsheet_Options + ".xml";
					try
					{
						// Options equal to the defaults delete the file, so the next load falls
						// back to the defaults; other options are written without a confirmation
						// message.
						if (tdc.Tdg.Sos.IsSameAs(tdc.Tdg.SosDefaults))
						{
							if (File.Exists(strFullNameSpread))
							{
								File.Delete(strFullNameSpread);
							}
						}
						else
						{
							SaveSpreadOptions(tdc.Tdg.Sos, strFullNameSpread, true);
						}
					}
					catch (Exception exc)
					{
						MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
					}
				}
			}
			// True is returned even when faults were logged or the options file could not be
			// written.
			return true;
		}

		/******************************************************************************
		Method
		**/
		public static void SaveSpreadOptions(SpreadOptionsSettings Sos, string strFullName, bool silent)
		{
			FileStream fs = null;
			XmlTextWriter xtw = null;
			try
			{
				// Existence is checked before FileMode.Create overwrites the file, so the message
				// can say whether the file was saved or created.
				bool wasExisting = false;
				if (File.Exists(strFullName))
				{
					wasExisting = true;
				}
				fs = new FileStream(strFullName, FileMode.Create, FileAccess.Write);

				xtw = new XmlTextWriter(fs, Encoding.UTF8);
				xtw.Formatting = Formatting.Indented;
				// The serializer is built from the runtime type of Sos.
				XmlSerializer xs = new XmlSerializer(Sos.GetType());
				xs.Serialize(xtw, Sos);
				if (!silent)
				{
					if (wasExisting)
					{
						MessageBox.Show(
							AllTexts.INF_File_Saved + Environment.NewLine + strFullName,
							AllTexts.INF_Banner_Information,
							MessageBoxButton.OK,
							MessageBoxImage.Information);
					}
					else
					{
						MessageBox.Show(
							AllTexts.INF_File_Created + Environment.NewLine + strFullName,
							AllTexts.INF_Banner_Information,
							MessageBoxButton.OK,
							MessageBoxImage.Information);
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(
					AllTexts.ERR_File_Create + Environment.NewLine + strFullName + Environment.NewLine + e.Message,
					AllTexts.INF_Banner_Request,
					MessageBoxButton.OK,
					MessageBoxImage.Error);
			}
			finally
			{
				// Closing the XmlTextWriter also closes the underlying stream, so fs is set to
				// null and not closed twice. fs is closed directly only when the writer was never
				// created.
				if (xtw != null)
				{
					xtw.Close();
					fs = null;
				}
				if (fs != null)
				{
					fs.Close();
				}
			}
		}
	}
}
