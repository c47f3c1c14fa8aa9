using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Microsoft.Win32;
using VeldaTro.Britenix.Library;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class CodeReflectExport
    {
        /// <summary>
        /// Runs the whole export in order; each step depends on the one before, and a failure
        /// returns early without undoing files already written.
        /// </summary>
        public static void DoExport(Companion MainClass, ProjectSettings Ps, Window tablesWindow, ProjectDistinct pdMain, TablesDetailsClassic tdc, EntryLog elLog )
        {
            //Prepare target folder
            string strReflect = Path.Combine(Path.GetDirectoryName(pdMain.Pdp.FullPath),
                AllTexts.CON_Reflect_Folder);
            // Directory.CreateDirectory does nothing when the folder exists, so this check only
            // skips a call.
            if (!Directory.Exists(strReflect))
            {
                Directory.CreateDirectory(strReflect);
            }

            // Set on tdc before the script is generated, since the script generation receives tdc.
            tdc.LastQuestionIndex = pdMain.Pdp.GetIndexOfLastQuestion();
            //Ask name and folder to save the Reflect database
            SaveFileDialog odal = new SaveFileDialog
            {
                Title = AllTexts.INF_Reflect_Save,
                InitialDirectory = strReflect,
                Filter = "Reflect database file | *.qrfx",
                DefaultExt = "qrfx",
                OverwritePrompt = true,
                RestoreDirectory = true
            };

            // A cancelled or closed dialog returns false or null; either ends the export before
            // anything is written.
            if (odal.ShowDialog() != true) return;

            string strPathReflect = odal.FileName;
            string strFileReflect = Path.GetFileName(strPathReflect);
            string strNamePartReflect = Path.GetFileNameWithoutExtension(strPathReflect);
            // The folder the user chose replaces the default, so the index files and tables go
            // beside the chosen .qrfx.
            strReflect = Path.GetDirectoryName(strPathReflect);

            // The script is placed in the project directory, not the export folder, named after
            // the chosen file, e.g. "Wave2.qrfx" gives "Wave2.stpx".
            string strScriptPath = Path.Combine(pdMain.Pdp.ProjectDirectory, strFileReflect);
            strScriptPath = Path.ChangeExtension(strScriptPath, ".stpx");
            //Create the script

            try
            {
                //The project object in tdc is as yet not ready to print
                CreateSTP.SaveScriptAsString(elLog, strScriptPath, pdMain.Pdp, PurposeCLRun.Pur_Reflect, tdc, out string strScript);
                // UTF8Encoding(true, false) writes a byte order mark and substitutes invalid
                // characters instead of throwing.
                File.WriteAllText(strScriptPath, strScript, new UTF8Encoding(true, false)); //BOM no
            }
            catch (Exception error)
            {
                elLog.AddFault(strScriptPath, AllTexts.ERR_Save_Fail, error);
            }

            // Also stops on entries the script generation added to the log, not only on a write
            // failure.
            if (elLog.HasContents)return;

                   
                
            //Run the generated script once to evaluate the second CL string needed to refresh Reflect.
            try
            {
                // A run failure is only shown; the export continues and the later check for the
                // three index files decides whether it stops.
                CodeRunCL crCl = new CodeRunCL();
                CLRunDetails crlCl = new CLRunDetails();
                crCl.NowRunCL(
                    MainClass,
                    Ps,
                    tablesWindow,
                    pdMain.Pdp,
                    PurposeCLRun.Pur_Reflect,
                    strScriptPath,
                    tdc,//For clearing
                    null,
                    ref crlCl);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }

        

            //Prepare a Reflect version of the project.
            ProjectDetailsPortable pdReflect = pdMain.Pdp.CloneForData(true); //Must be a duplicate or else the main project shows the wrong target folder.
            // Set on the copy only, so the main project's settings are left unchanged.
            pdReflect.UniText = true; //for Reflect compatibility - comma delimited    
            //Change to REFLECT...
            pdReflect.IsMakingReflect = true;
            // Taken from the copy, which may differ from the value stored in tdc from the main
            // project.
            int questionLastIndex = pdReflect.GetIndexOfLastQuestion();
            pdReflect.DataFullPath = strPathReflect;

            //Save the Reflect version of the project file, qrfx. StrPathReflect has been calculated before starting the analysis.
            elLog = new EntryLog(AllTexts.INF_Log_Save, strPathReflect); //To get an ordinary new log
            MainClass.SaveAnotherQDF(strPathReflect, pdReflect, questionLastIndex, elLog);
            if (elLog.HasContents) return;

            //Move the two CL files to the reflect folder using the same names as the reflect project
            string strPathICF = Path.Combine(strReflect, strNamePartReflect + ".icf");
            string strPathILF = Path.ChangeExtension(strPathICF, ".ilf");
            string strPathIDF = Path.ChangeExtension(strPathICF, ".idf");

            //First delete any files there

            File.Delete(strPathICF);
            // File.Delete does not throw when the file is missing, so this clears leftovers from
            // an earlier export without a check.
            File.Delete(strPathILF);
            File.Delete(strPathIDF);

            //Get the files created by the run
            string strPathRanICF = Path.Combine(pdMain.Pdp.ProjectDirectory + @"\kfile", strNamePartReflect + ".icf");
            string strPathRanILF = Path.ChangeExtension(strPathRanICF, ".ilf");
            string strPathRanIDF = Path.ChangeExtension(strPathRanICF, ".idf");
            // All three must exist; moving only some would leave a mixed set beside the project.
            if (File.Exists(strPathRanICF) && File.Exists(strPathRanILF) && File.Exists(strPathRanIDF))
            {
                //move them
                File.Move(strPathRanICF, strPathICF);
                File.Move(strPathRanILF, strPathILF);
                File.Move(strPathRanIDF, strPathIDF);
            }
            else
            {
                MessageBox.Show(AllTexts.INF_Reflect_Failed, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }


            // Without tables no .qtfx is saved, but the export still counts as done.
            if(tdc!=null && tdc.TcList.Count > 0)
            {
                // Changes go to a clone so the open tables keep their own path and project name.
                TablesDetailsClassic tdcClean = tdc.Clone();



                //Now make modifications for the Reflect version
                            //Adjust the save location - ONLY use name and drop the project folder part - all are in the same folder.
                                string strfn = Path.GetFileName(tdcClean.StrFullPath);
                    // Only the file name is kept, e.g. "C:\Proj\t.qtfx" becomes the chosen folder
                    // plus "t.qtfx".
                    tdcClean.StrFullPath = Path.Combine(strReflect, strfn);
                    //Put in the new project name
                    tdcClean.StrCreatorProject = pdReflect.ProjectName;
                   //Set the format to a file size measured in characters
                    tdcClean.Tdg.IsDataAsCSV = false; //it could still be commonly integers
                   //Set the name as used in the script, within the Reflect folder structure.
                    tdcClean.Tdg.StrRelativeDataNames = new List<string>() { strFileReflect };
                //Now save the Reflect specific qtfx along with the qrfx above.
                TablesFile.SaveQTF(MainClass, pdReflect, Ps, PurposeCLRun.Pur_Reflect, tdcClean);


            }
        
            

                 
            //Tell the user what we have done
            MessageBox.Show(AllTexts.INF_Reflect_Version, AllTexts.INF_Banner_Information, MessageBoxButton.OK, MessageBoxImage.Information);
            //Ask user to open the version
            if (MessageBox.Show(strPathReflect + AllTexts.QUE_File_UseNow, AllTexts.INF_Banner_Question, MessageBoxButton.YesNo, MessageBoxImage.Question) 
                == MessageBoxResult.Yes)
            {
                // Returns right away after opening, so nothing else runs against the old project
                // state.
                MainClass.OpenAnotherProject(strPathReflect, false);//Not another window if bug detected
                return;
            }

        }
    }
}
