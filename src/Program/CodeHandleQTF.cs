/*
 * Provides static helpers for the tables file (the QTF) and a project's data files, each of which
 * shows any exception in a message box instead of rethrowing. NowSaveQTF locks the tables file,
 * copies its current bytes into an archive file, closes it and then hands over to
 * TablesFile.SaveQTF. SetGlobalFormats and SetDefaultData fill the global format list and the
 * relative data file names held in tdc.Tdg. GetDataFiles lets the user pick data files, stores the
 * chosen paths on the project and returns them through its out array.
 */
using System;
using System.IO;
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program {
	/// <summary>
	/// Handles all the QTF references.
	/// </summary>
	public class CodeHandleQTF {
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------
		public static bool NowSaveQTF(object Owner, ProjectSettings Ps, ProjectDetailsPortable Pdp, PurposeCLRun Pos, 
            TablesDetailsClassic tdc) {
			// Returns true only when the lock succeeds and SaveQTF succeeds. Any exception is
			// shown to the user and the method falls through to return false.
			try {
				bool outLocked;
				TablesFile.LockTheQTF(tdc, null, out outLocked);

				// The lock outcome is read from tdc.HasBeenLocked rather than from the out flag.
				// Without a lock the file is closed and nothing is archived or saved.
				if (!tdc.HasBeenLocked) {
					TablesFile.CloseTheQTF(tdc);
					return false;
				}

				// The cast to int limits the archive copy to files whose length fits in an int. An
				// empty file skips the archive step but is still saved.
				int nLength = (int)tdc.FileStreamQTF.Length;
				if (nLength > 0) {
					// get the current qtf first - convert the fileStream to buffer
					Byte[] bArray = new byte[ nLength ];
					// The stream position is reset because an earlier read or write may have left
					// it elsewhere, and the buffer must hold the file from its first byte.
					tdc.FileStreamQTF.Position = 0;
					tdc.FileStreamQTF.Read(bArray, 0, nLength);

					// Create archive file and write the data
					FileStream outStream = new FileStream(Archive.GetArchiveFileName(Archive.GetArchiveFolder(Pdp), tdc.StrFullPath), 
                        FileMode.Create, FileAccess.Write, FileShare.None);
					// FileMode.Create overwrites any archive of the same name, so only the most
					// recent pre-save contents are kept for a given archive name.
					outStream.Write(bArray, 0, nLength);
					outStream.Close();
				}

				// The stream is closed before SaveQTF runs, so the save does not happen while this
				// method still holds the stream open.
				TablesFile.CloseTheQTF(tdc);
				if (!TablesFile.SaveQTF(Owner, Pdp, Ps, Pos, tdc))
					return false;

				return true;
			} catch (Exception exc) {
				System.Windows.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}

			return false;
		}

		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------
		public static void SetGlobalFormats(ProjectDetailsPortable Pdp, TablesDetailsClassic tdc, string strFormats) {
			// The list is cleared first, so blank or whitespace input leaves no global formats at
			// all.
			tdc.Tdg.FsListGlobal = null;

			try {
				if (!String.IsNullOrWhiteSpace(strFormats)) {
					EntryLog elogErrors = new EntryLog(AllTexts.INF_Global_Formats, null);
					// The list is assigned before it is checked. If CheckFormats throws, the
					// parsed list stays on tdc.Tdg and the error is only shown in a message box.
					tdc.Tdg.FsListGlobal = new FormatSettingList(strFormats);
					CheckTablesClass.CheckFormats(elogErrors, Pdp, AllTexts.INF_Global_Formats, TableWhereFormat.FromGlobal, 0, tdc.Tdg.FsListGlobal);
				}
			} catch (Exception exc) {
				System.Windows.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
		}

		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------
		public static void SetDefaultData(ProjectDetailsPortable Pdp, TablesDetailsClassic tdc) {
			try {
				// Defaults are filled in only when no data names are set yet, so names the user
				// has already chosen are never replaced.
				if (tdc.Tdg.StrRelativeDataNames.Count == 0) {
					if ((Pdp.StrDataFilesUsed != null) && (Pdp.StrDataFilesUsed.Length > 0)) {
						foreach (String str in Pdp.StrDataFilesUsed) {

							// Reflect projects look for a sibling database rather than the listed
							// file. For example, "survey.dat" yields "survey.qrfx" if that file
							// exists, otherwise "survey.qrf" if that exists, and nothing when
							// neither exists.
							if (Pdp.ProjectIsReflect) {
								String strx = Path.ChangeExtension(str, ".qrfx");
								if (File.Exists(strx))
									tdc.Tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, strx));
								else {
									strx = Path.ChangeExtension(str, ".qrf");
									if (File.Exists(strx))
										tdc.Tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, strx));
								}
							} else {
								// Files that do not exist are skipped without a message, so the
								// list can end up shorter than StrDataFilesUsed or stay empty.
								if (File.Exists(str))
									tdc.Tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, str));
							}
						}

					} else if (!String.IsNullOrWhiteSpace(Pdp.DataFullPath)) {
						if (Pdp.ProjectIsReflect) {
							String strx = Path.ChangeExtension(Pdp.DataFullPath, ".qrfx");
							if (File.Exists(strx))
								tdc.Tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, strx));
							else {
								strx = Path.ChangeExtension(Pdp.DataFullPath, ".qrf");
								if (File.Exists(strx))
									tdc.Tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, strx));
							}
						} else {
							if (File.Exists(Pdp.DataFullPath))
								tdc.Tdg.StrRelativeDataNames.Add(GeneralProject.GetRelativeToProject(Pdp, Pdp.DataFullPath));
						}
					}
				}
			} catch (Exception exc) {
				System.Windows.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
		}

        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static bool GetDataFiles(ProjectDetailsPortable Pdp, bool dataCSV, bool dataASC, out string[] addDataFiles)
		{
		    // The out array starts empty so that callers get a non-null array on cancel or on
		    // error.
		    addDataFiles = new String[0];

		    try
		    {
		        OpenFileDialog dlg;
		        if (Pdp.ProjectIsReflect)
		        {
		            dlg = new OpenFileDialog
		            {
		                Title = AllTexts.INF_Data_SelectFiles,
		                CheckFileExists = true,
		                Multiselect = true,
		                InitialDirectory = Pdp.ProjectDirectory,
		                Filter = "Reflect database|*.qrfx;*.qrf",
		                DefaultExt = "qrfx"
		            };
		        }
		        else
		        {
		            // Filter changes depending on the characteristics of the project. Can be overridden
		            dlg = new OpenFileDialog
		            {
		                Title = AllTexts.INF_Data_SelectFiles,
		                CheckFileExists = true,
		                Multiselect = true,
		                InitialDirectory = Pdp.ProjectDirectory,
		                Filter = "Raw data|*.csv;*.asc;*.uni|Portable CSV data|*.csv|Character data|*.uni;*.asc|Binary data|*.cba;*.cbe;*.csi",
		                FilterIndex = 1,
		                DefaultExt = "asc"
		            };

		            // FilterIndex counts from 1 over the filter pairs, so 4 selects the "Binary
		            // data" entry, 2 selects CSV and 3 selects character data.
		            if (Pdp.BinaryDataFormat)
		            {
		                dlg.FilterIndex = 4;
		                dlg.DefaultExt = "cba";
		            }
		            else
		            {
		                if (dataCSV)
		                {
		                    dlg.FilterIndex = 2;
		                    dlg.DefaultExt = "csv";
		                }
		                else if (dataASC)
		                {
		                    dlg.FilterIndex = 3;
		                    dlg.DefaultExt = "asc";
		                }
		                else
		                {
		                    dlg.FilterIndex = 1;
		                    dlg.DefaultExt = "csv";
		                }
		            }
		        }

		        // ShowDialog returns a nullable bool. Both false and null count as a cancel, and
		        // the project is left unchanged.
		        if (dlg.ShowDialog() != true)
		            return false; // User chose not to continue

		        addDataFiles = new String[dlg.FileNames.Length];
		        for (int i = 0; i < dlg.FileNames.Length; i++)
		        {
		            String strFile = dlg.FileNames[i];
		            addDataFiles[i] = strFile;
		        }

		        if (addDataFiles.Length > 0)
		        {
		            // The project stores the paths exactly as they were picked, before the suffix
		            // below is added. Only the returned array carries the altered names.
		            Pdp.StrDataFilesUsed = new String[addDataFiles.Length];
		            Array.Copy(addDataFiles, Pdp.StrDataFilesUsed, addDataFiles.Length);
		        }

		        // Make sure that the extensions are OK
		        for (int i = 0; i < dlg.FileNames.Length; i++)
		        {
		            String str = dlg.FileNames[i];
		            // Names ending in " Partial.asc" get AllTexts.CON_Data_FixedLen appended in
		            // the returned array only.
		            if (str.EndsWith(" Partial.asc"))
		                str = str + AllTexts.CON_Data_FixedLen;
		            addDataFiles[i] = str;
		        }

		        return true;
		    }
		    catch (Exception exc)
		    {
		        System.Windows.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
		    }

		    return false;
		}
	}
}
