/*
 * Runs a native command-line job on one input file and then acts on what the job left beside that
 * file. NowRunCL stores the caller's objects in fields and deletes earlier output files, choosing
 * which ones by run purpose. It then builds a command line carrying a 24-character hex code, made
 * from random bytes and the file length, and calls CLRunNowInC synchronously. FinishedRun opens
 * the text tables, offers spreadsheet options or starts a BackgroundWorker to convert the CSV
 * tables, and otherwise shows a log or an error. The worker handlers read bwConvertCSV, WpfP,
 * strCSV and the other fields that NowRunCL and FinishedRun set, so NowRunCL must run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using VeldaTro.Britenix.Portable.Library;
using MessageBox = System.Windows.Forms.MessageBox;

namespace VeldaTro.Britenix.Program
{
    public class CodeRunCL
    {
        /// <summary>
        /// The native entry receives a NUL-terminated UTF-8 command line and returns its exit code;
        /// clrd is passed by reference, so the native side can write into the caller's structure.
        /// </summary>
        [DllImport("QPSCLdo.dll", EntryPoint = "CLRunNowInC")]
        static extern int CLRunNowInC(Byte[] utf8CommandLine, ref CLRunDetails clrd);

        Companion mainClass;
        ProjectSettings ps;
        // WPF windows are held as object so the class loads where WPF is missing (Mono).
        object tablesWindow;
        ProjectDetailsPortable pdp;
        PurposeCLRun pos;
        TablesDetailsClassic tdc;
        /// <summary>
        /// Held as object like tablesWindow; FindCLWindow casts it to WpfCLWindow only when it is
        /// needed.
        /// </summary>
        object wclw;
        string strFileRunning;
        string strCSV;

        public int exitCode;
        public BackgroundWorker bwConvertCSV;
        /// <summary>
        /// The WpfP property casts on each get, so the WpfProgress type is touched only when
        /// progress is actually shown.
        /// </summary>
        object wpfP;
        public WpfProgress WpfP { get { return (WpfProgress)wpfP; } set { wpfP = value; } }

        /// <summary>
        /// The return value is always 0. The native exit code goes to FinishedRun and is not
        /// returned to the caller, and exceptions are shown in a message box rather than thrown.
        /// </summary>
        public int NowRunCL(Companion MainClass,
                            ProjectSettings Ps, object tablesWindowIn, ProjectDetailsPortable Pdp,
                            PurposeCLRun Pos, string StrFile, TablesDetailsClassic tdcIn,
                            object wclwIn, ref CLRunDetails clrd)
        {
            try
            {
                mainClass = MainClass;
                ps = Ps;
                tablesWindow = tablesWindowIn;
                pdp = Pdp;
                pos = Pos;
                strFileRunning = StrFile;
                // For TablesRelDDS the tdc field keeps whatever it held before this call.
                if (pos != PurposeCLRun.TablesRelDDS)
                    tdc = tdcIn;
                wclw = wclwIn;

                // exit code if didn't start
                int exitCode = -2;

                // Strips the extension to get the base name used for every output file, e.g.
                // "C:\d\Survey.dat" has a 4-character extension and gives "C:\d\Survey"; with no
                // extension the whole path is kept.
                int lenExtn = Path.GetExtension(strFileRunning).Length;
                string strFilePart = strFileRunning.Substring(0, strFileRunning.Length - lenExtn);

                // delete last tables if exist
                // may be differently named if user selected
                if ((pos != PurposeCLRun.TablesRelData)
                 && (pos != PurposeCLRun.TablesRelDDS))
                {
                    strCSV = strFilePart + " Tables.csv";
                    if (File.Exists(strCSV))
                        File.Delete(strCSV);
                    string strTables = strFilePart + " Tables.txt";
                    if (File.Exists(strTables))
                        File.Delete(strTables);
                } // not Relational data/dictionary

                // delete listing if exist
                // may be differently named if user selected
                if ((pos == PurposeCLRun.List)
                 || (pos == PurposeCLRun.ListMap))
                {
                    string strListing = strFilePart + " Listing.txt";
                    if (File.Exists(strListing))
                        File.Delete(strListing);
                } // List/Map

                // find log
                if ((pos != PurposeCLRun.RunNowAppend)
                 && (pos != PurposeCLRun.RunNow))
                {
                    string strLog = strFilePart + " Log.txt";
                    if (File.Exists(strLog))
                        File.Delete(strLog);
                } // not Run/Append

                // Twelve non-zero random bytes become 24 uppercase hex characters in CodeInitial.
                RNGCryptoServiceProvider Gen = new RNGCryptoServiceProvider();
                Byte[] Code = new byte[12];
                Gen.GetNonZeroBytes(Code);
                StringBuilder s = new StringBuilder();
                int i;
                for (i = 0; i < 12; i++)
                    s.Append(Code[i].ToString("X2"));
                string CodeInitial = s.ToString();

                // Only U[0] is ever set and U[1..3] stay zero, so on a little-endian machine
                // ToInt32 yields the single hex digit's value, 0 to 15.
                Byte[] U = new byte[4];
                U[0] = Convert.ToByte(CodeInitial.Substring(7, 1), 16);
                // ptr falls in 2..5, e.g. 'B' (11) at index 7 gives 11 % 4 + 2 = 5; the digit
                // found there, times 4, picks a CheckCL offset of 0 to 60, so CheckCL needs at
                // least 64 entries for ptr + 3 to be valid.
                int ptr = (BitConverter.ToInt32(U, 0) % 4 + 2);
                U[0] = Convert.ToByte(CodeInitial.Substring(ptr, 1), 16);
                ptr = BitConverter.ToInt32(U, 0) * 4;

                // pick up file length
                FileInfo info = new FileInfo(StrFile);
                Int64 lenTotal = info.Length;
                // For non-negative CheckCL entries, % 7 keeps cPtrs[0] and cPtrs[2] in 0..6, so
                // the digits read at +1 come from positions 1..7; cPtrs[1] and cPtrs[3] are 8 or
                // more and must stay below 24.
                int[] cPtrs = new int[4];
                cPtrs[0] = EntryConstants.CheckCL[ptr] % 7;
                cPtrs[3] = EntryConstants.CheckCL[ptr + 1] + 8;
                cPtrs[2] = EntryConstants.CheckCL[ptr + 2] % 7;
                cPtrs[1] = EntryConstants.CheckCL[ptr + 3] + 8;
                U[0] = Convert.ToByte(CodeInitial.Substring(cPtrs[0] + 1, 1), 16);
                // Adds one random digit and subtracts another, then wraps to 0..4095 so the value
                // fits in three hex digits, e.g. length 10000 + 3 − 5 = 9998, and 9998 % 4096 =
                // 1806, which is "70E".
                lenTotal += BitConverter.ToInt32(U, 0);
                U[0] = Convert.ToByte(CodeInitial.Substring(cPtrs[2] + 1, 1), 16);
                lenTotal -= BitConverter.ToInt32(U, 0);
                lenTotal %= 4096;

                // convert to Hex
                string lenHex = lenTotal.ToString("X3");
                // The three length digits overwrite positions cPtrs[1], cPtrs[3] and 0, none of
                // which is a position read above, so the digits that were read stay in the code.
                s = new StringBuilder(CodeInitial);
                s[cPtrs[1]] = lenHex[0];
                s[cPtrs[3]] = lenHex[1];
                s[0] = lenHex[2];
                string CodeMagic = s.ToString();

                // now add Command line arguments
                string strArgs = "Companion " + CodeMagic + " \"" + StrFile + "\"";

                Byte[] utf8CommandLine;
                // The terminator is appended because the native side receives raw bytes.
                utf8CommandLine = Encoding.UTF8.GetBytes(strArgs + "\0");
                Cursor cOld;
                cOld = mainClass.Cursor;
                try
                {
                    // If the call throws, for example because the DLL cannot be loaded, an error
                    // is shown and the method returns without FinishedRun.
                    exitCode = CLRunNowInC(utf8CommandLine, ref clrd);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    mainClass.Cursor = cOld;
                    return (0);
                }
                mainClass.Cursor = cOld;

                // Runs only after the native call has returned, so the output files are complete
                // by then.
                FinishedRun(exitCode);
            } // try

            catch (Exception e)
            {
                MessageBox.Show(e.Message, AllTexts.INF_Banner_Request,
                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
            } // catch
            return (0);
        }//NowRunCL()

        /// <summary>
        /// Path.ChangeExtension with null gives the same base name as strFilePart in NowRunCL.
        /// </summary>
        void FinishedRun(int exitCode)
        {
            string Extn;
            Extn = Path.ChangeExtension(strFileRunning, null);
            string Log = Extn + " Log.txt";
            string Tables = Extn + " Tables.csv";
            string TablesText = Extn + " Tables.txt";


            // when all done might like to look at the text tables
            if (pos != PurposeCLRun.TablesRelData)
            {
                // The quoted path opens the text tables in the shell's default application.
                if (pdp.PreferTextTables)
                    if (File.Exists(TablesText))
                    {
                        Process.Start("\"" + TablesText + "\"");
                    }
            } // not Relational data

            if ((pos != PurposeCLRun.TablesRelData)
             && (File.Exists(Tables)))
            {
                if ((pos == PurposeCLRun.List)
                 || (pos == PurposeCLRun.ListMap))
                {
                    // defaults should have been setup earlier
                    // Spread dialogue may have modified our tdc.Working.SosDefaults
                    // use Clone to make new copy not just reference old one
                    tdc.Tdg.SosDefaults = HandleSpreadOptions.GetDefaultSpreadOptions(ps, pdp.ProjectDirectory, pos);
                    tdc.Tdg.Sos = tdc.Tdg.SosDefaults.Clone();

                    // The dialog is modal, so GetSpreadFormatOptions below sees any options the
                    // user changed.
                    ShowSpreadOptions();

                    // only unattended if already defined
                    CodeTablesCSV.GetSpreadFormatOptions(mainClass, ps, pdp, Tables, tdc);
                }

                // Without spreadsheet output the CSV is the final result, and the user is only
                // told where it was saved.
                if (!tdc.Tdg.OutputSpread)
                {
                    MessageBox.Show(AllTexts.INF_File_Saved + Tables, AllTexts.INF_Banner_Completed,
                                       MessageBoxButtons.OK, MessageBoxIcon.Information);

                    if (pos == PurposeCLRun.ListMap)
                        FindCLWindow(strFileRunning);
                } // not spread - job done
                else
                {
                    // An empty project directory falls back to the folder holding the tables file.
                    if (string.IsNullOrWhiteSpace(pdp.ProjectDirectory))
                        pdp.ProjectDirectory = Path.GetDirectoryName(Tables);

                    // A new worker is created for each conversion, and its handlers are removed
                    // again in RunWorkerCompleted.
                    bwConvertCSV = new BackgroundWorker();
                    bwConvertCSV.WorkerReportsProgress = true;
                    bwConvertCSV.WorkerSupportsCancellation = true;
                    bwConvertCSV.DoWork += new DoWorkEventHandler(BwConvertCSV_DoWork);
                    bwConvertCSV.ProgressChanged += new ProgressChangedEventHandler(BwConvertCSV_ProgressChanged);
                    bwConvertCSV.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwConvertCSV_RunWorkerCompleted);

                    // The progress window must exist before RunWorkerAsync, because
                    // ProgressChanged and RunWorkerCompleted use WpfP; FinishedRun returns while
                    // the conversion goes on.
                    ShowProgress();

                    bwConvertCSV.RunWorkerAsync();
                } // spread
            } // completed 
            else
            {
                // Reached when no tables CSV exists or for TablesRelData. An exit code of 0 for
                // either relational purpose skips the log display, and TablesRelDDS shows a saved
                // message instead.
                bool bExists = true; // ignore if missing ... normal List request
                // sample file process 0, don't show caller current tables
                if (exitCode == 0)
                {
                    if (pos == PurposeCLRun.TablesRelData)
                        bExists = false;
                    if (pos == PurposeCLRun.TablesRelDDS)
                    {
                        bExists = false;
                        MessageBox.Show(AllTexts.INF_File_Saved + " Export", AllTexts.INF_Banner_Request,
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    } // Relational Exports
                } // zero exit code
                if (bExists)
                {
                    if (File.Exists(Log))
                    {
                        // ListMap already differs from List, so the error box appears for every
                        // purpose except List, and the log opens either way.
                        if ((pos != PurposeCLRun.List)
                         || (pos == PurposeCLRun.ListMap))
                            MessageBox.Show(AllTexts.ERR_CL_RunProblem, AllTexts.INF_Banner_Request,
                                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Process.Start("\"" + Log + "\"");
                    } // view Log
                    else
                    {
                        // Falls back to a log named by replacing the input's extension with
                        // ".log".
                        string strLog = Path.ChangeExtension(strFileRunning, ".log");
                        if (File.Exists(strLog))
                        {
                            if ((pos != PurposeCLRun.List)
                             || (pos == PurposeCLRun.ListMap))
                                MessageBox.Show(AllTexts.ERR_CL_RunProblem, AllTexts.INF_Banner_Request,
                                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Process.Start("\"" + strLog + "\"");
                        } // else view .log
                        else
                        {
                            MessageBox.Show(AllTexts.ERR_CL_RunFailed, AllTexts.INF_Banner_Request,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        } // not found
                    }
                } // false exists

                if (pos == PurposeCLRun.ListMap)
                    FindCLWindow(strFileRunning);
            } // not created expected Tables
        } // FinishedRun()

        // The WPF windows are reached in methods apart, so FinishedRun runs where WPF is missing (Mono).
        void ShowSpreadOptions()
        {
            // The WinForms main window becomes the owner of this WPF dialog through its handle;
            // ShowDialog blocks until the user closes it.
            WpfSpreadOptions wdfso = new WpfSpreadOptions(ps, pdp, pos, tdc.Tdg);
            WindowInteropHelper w = new WindowInteropHelper(wdfso);
            w.Owner = mainClass.Handle;
            wdfso.ShowDialog();
        }

        void ShowProgress()
        {
            // For RunNow and RunNowAppend, the optional WPF tables window owns the progress
            // window; for other purposes the main window's handle does.
            WpfP = new WpfProgress(mainClass.psMain, AllTexts.INF_Progress_TablesConvert);
            WpfP.Topmost = true;

            //  owner handles - Wpf now uses class and Query uses int

            if ((pos == PurposeCLRun.RunNowAppend)
             || (pos == PurposeCLRun.RunNow))
            {
                if (tablesWindow != null)
                    WpfP.Owner = (Window)tablesWindow;
            }
            else
            {
                WindowInteropHelper w = new WindowInteropHelper(WpfP);
                w.Owner = mainClass.Handle;
            }

            // Shown non-modally, so the UI keeps running while the worker reports progress.
            WpfP.Show();
        }

        private void FindCLWindow(string StrFileRunning)
        {
            // With no window given there is nothing to bring forward; a failed cast or
            // BringIntoView is reported, not thrown.
            if (wclw == null)
                return;
            try
            {
                ((WpfCLWindow)wclw).BringIntoView();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        } // FindCLWindow()

        /// <summary>
        /// Runs off the UI thread; the local clrd is discarded after the call, and strCSV is the
        /// path NowRunCL built during the deletion step.
        /// </summary>
        void BwConvertCSV_DoWork(object sender, DoWorkEventArgs e)
        {
            Portable.Library.CLRunDetails clrd = new Portable.Library.CLRunDetails();
            CodeTablesCSV.ConvertCSV(mainClass, ps, pdp, pos, strCSV, tdc, bwConvertCSV, ref clrd);
        }//bwConvertCSV_DoWork()

        /// <summary>
        /// Removing new delegate instances works because delegates compare equal by target and
        /// method; closing WpfP ends the progress display.
        /// </summary>
        void BwConvertCSV_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // unhook
            bwConvertCSV.DoWork -= new DoWorkEventHandler(BwConvertCSV_DoWork);
            bwConvertCSV.ProgressChanged -= new ProgressChangedEventHandler(BwConvertCSV_ProgressChanged);
            bwConvertCSV.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(BwConvertCSV_RunWorkerCompleted);

            WpfP.Close();

            if (pos == PurposeCLRun.ListMap)
                FindCLWindow(strFileRunning);
        } // bwConvertCSV_RunWorkerCompleted()

        /// <summary>
        /// Cancellation is checked only when progress arrives; CancelAsync just sets
        /// CancellationPending for the work side to notice.
        /// </summary>
        private void BwConvertCSV_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            WpfP.SetProgress(e.ProgressPercentage);
            if (WpfP.Cancelled)
                bwConvertCSV.CancelAsync();
        }//BwConvertCSV_ProgressChanged()
    } // CodeRunCL
} // namespace VeldaTro.Britenix.Program
