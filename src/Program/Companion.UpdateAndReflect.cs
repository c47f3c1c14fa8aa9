/*
 * Checks for and installs a ClickOnce update, applies the project's fonts, shows or hides
 * top-level menu items, and switches a large set of menu items and toolbar buttons according to
 * the loaded project, then releases designer components on disposal. The update routine is a chain
 * of guards, each showing a message box and returning early, so that only a valid deployment with
 * an available update and no unsaved project reaches the install and restart. SetReflect reads the
 * project state from pdMain and compares it against the cached enabledNow and visibleNow fields,
 * so controls are only touched when the cached state changes. Fonts come from the settings object
 * psMain through HandleProjectSettings.
 */
using System;
using System.Security.Cryptography;



using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Reflection.Emit;


using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using Pic = DocumentFormat.OpenXml.Drawing.Pictures;

using VeldaTro.Britenix.Portable.Library;


namespace VeldaTro.Britenix.Program
{
    public partial class Companion : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs synchronously on the UI thread, so the form blocks while the server is queried and
        /// while the update downloads. Every failure or decline path ends in a message box and a
        /// return, so the only way to reach Application.Restart is a successful Update call.
        /// </summary>
        private void InstallUpdateSyncWithInfo()
        {
            // ApplicationDeployment.CurrentDeployment can only be used when the application was
            // launched through ClickOnce, so this guard must come before it is read.
            if (!System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_ClickOnce_Not, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            System.Deployment.Application.UpdateCheckInfo info;
            System.Deployment.Application.ApplicationDeployment ad = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;

            // Every catch below returns, which is why info is definitely assigned when it is read
            // after the try block.
            try
            {
                // Contacts the deployment location and blocks until the manifest has been checked;
                // the result carries both the available version and the minimum required version
                // used below.
                info = ad.CheckForDetailedUpdate();
            }
            catch (System.Deployment.Application.DeploymentDownloadException dde)
            {
                // Each handler appends the exception's own message to a localized prefix so the
                // user sees the underlying cause.
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_ClickOnce_Cannot + dde.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); return;
            }
            catch (System.Deployment.Application.InvalidDeploymentException ide)
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_ClickOnce_Invalid + ide.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); return;
            }
            catch (InvalidOperationException ioe)
            {
                // This catch reuses the same "not ClickOnce" prefix as the IsNetworkDeployed
                // guard, followed by the exception text.
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_ClickOnce_Not + ioe.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); return;
            }

            if (!info.UpdateAvailable)
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.INF_ClickOnce_None, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Application.Restart at the end would discard edits, so the update is refused while
            // the loaded project reports changes. When pdMain is null, no project is loaded and
            // the check is skipped.
            if( (null != pdMain) && pdMain.Pdp.HasChanged )
            {
                System.Windows.Forms.MessageBox.Show(AllTexts.ERR_ClickOnce_Save, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Starts as true so a mandatory update proceeds without asking; only the optional
            // branch can clear it.
            bool doUpdate = true;
            if (!info.IsUpdateRequired)
            {
                // Optional update: the question text is followed by the available version number,
                // and any answer other than Yes cancels without further messages.
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(AllTexts.QUE_ClickOnce_Update + info.AvailableVersion.ToString(), AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo);
                if (System.Windows.Forms.DialogResult.Yes != dr)
                {
                    doUpdate = false;
                }
            }
            else
            {
                // Mandatory update: the user is only informed, with no choice offered. This text
                // is a literal in the code rather than an AllTexts entry and names
                // MinimumRequiredVersion, not AvailableVersion.
                System.Windows.Forms.MessageBox.Show("This application has detected a mandatory update from your current " +
                    "version to version " + info.MinimumRequiredVersion.ToString() +
                    ". The application will now install the update and restart.",
                    "Update Available", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (doUpdate)
            {
                // The previous cursor is restored on both the success path and the
                // download-failure path before any message box appears.
                System.Windows.Forms.Cursor save = this.Cursor;
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                try
                {
                    // Downloads and installs the new version; the running process keeps the old
                    // code until the restart below.
                    ad.Update();
                }
                catch (System.Deployment.Application.DeploymentDownloadException dde)
                {
                    System.Windows.Forms.MessageBox.Show(AllTexts.ERR_ClickOnce_Error + dde.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error); this.Cursor = save; return;
                }

                this.Cursor = save;
                System.Windows.Forms.MessageBox.Show(AllTexts.INF_ClickOnce_Done, AllTexts.INF_Banner_Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Closes this instance and launches a new one, which picks up the installed
                // update.
                System.Windows.Forms.Application.Restart();
            }
        }

        /// <summary>
        /// The form font acts as the ambient font for child controls that do not set their own. The
        /// list view is given an explicit font, so it follows its own project setting instead of
        /// the general one.
        /// </summary>
        private void SetMainFonts()
        {
            this.Font = HandleProjectSettings.GetFontGeneral(psMain);
            this.listViewEntries.Font = HandleProjectSettings.GetFontListView(psMain);
        }

        /// <summary>
        /// Only the top-level items of the given menu are changed; their submenu items keep their
        /// own Visible values but cannot be reached while the parent is hidden. An empty menu
        /// leaves nothing changed.
        /// </summary>
        public static void MakeMainMenuVisible(
            MainMenu mm,
            bool visible
            )
        {
            foreach (System.Windows.Forms.MenuItem mi in mm.MenuItems)
            {
                mi.Visible = visible;
            }
        }

        /// <summary>
        /// Enables every listed menu item and toolbar button unless the project is flagged
        /// ProjectIsReflect, in which case they are all disabled. The second block, which handles
        /// visibility, also covers separators, because separators are only hidden and never
        /// disabled.
        /// </summary>
        private void SetReflect()
        {
            bool enabled = true;
            bool visible = true;

            // visible is fixed at true here, so the visibility block runs only while visibleNow
            // differs from true, and then it shows every listed item.
            visible =
                true;

            // Reads pdMain.Pdp without a null check, so a project must be loaded before this is
            // called.
            if (pdMain.Pdp.ProjectIsReflect)
            {
                enabled = false;
            }

            // The cached enabledNow value means the long assignment list runs only on a
            // transition, for example from a normal project (true) to a ProjectIsReflect project
            // (false). If any of these controls is enabled or disabled elsewhere, this method will
            // not correct it until the cached value flips again.
            if (enabled != this.enabledNow)
            {
                this.enabledNow = enabled;

                // Menu items and toolbar buttons for the same command are listed separately, so
                // adding a command means adding it to both the Enabled block and the Visible
                // block.
                this.menuFileNew.Enabled = enabled;
                this.menuFileSaveAs.Enabled = enabled;
                this.menuFileLoadTripleS.Enabled = enabled;
                this.menuFileLoadTripleSZero.Enabled = enabled;
                this.menuItemFileExportToSingle.Enabled = enabled;
                this.menuFileSaveTripleS.Enabled = enabled;
                this.menuFileSaveSPSS.Enabled = enabled;
                this.menuItemFileSpreadSPSS.Enabled = enabled;
                this.menuFileExportProject.Enabled = enabled;
                this.menuFileSaveQuantum.Enabled = enabled;
                this.menuFileSaveCL.Enabled = enabled;

                this.menuItemEditConvertVtoQ.Enabled = enabled;
                this.menuEditTextReplace.Enabled = enabled;
                this.menuEditBlockResponses.Enabled = enabled;
                this.menuEditMultiToSingles.Enabled = enabled;
                this.menuEditBlockFilters.Enabled = enabled;
                this.menuEditRandomize.Enabled = enabled;
                this.menuEditGroup.Enabled = enabled;
                this.menuEditRemoveReferences.Enabled = enabled;

                this.menuInsertQuestion.Enabled = enabled;
                this.menuInsertQuestionBefore.Enabled = enabled;
                this.menuInsertFromText.Enabled = enabled;
                this.menuContextQuestion.Enabled = enabled;

                this.menuProjectDataLocations.Enabled = enabled;
                this.menuProjectOutResponseTexts.Enabled = enabled;
                this.menuProjectGetResponseTexts.Enabled = enabled;
                this.menuProjectOutputInterviewText.Enabled = enabled;
                this.menuProjectOutputText.Enabled = enabled;
                this.menuProjectInputText.Enabled = enabled;
                this.menuProjectPrintQuestionnaire.Enabled = enabled;
                this.menuProjectClassicPrepare.Enabled = enabled;

                this.menuItemAnswers.Enabled = enabled;
                this.menuItemInputTestAll.Enabled = enabled;
                this.menuItemInputTestSelected.Enabled = enabled;
                this.menuItemInputCreate.Enabled = enabled;
                this.menuItemInputUse.Enabled = enabled;
                this.menuItemInputCombine.Enabled = enabled;
                this.menuItemDataRefresh.Enabled = enabled;

                this.menuDataCheck.Enabled = enabled;
                this.menuItemDataConvert.Enabled = enabled;
                this.menuItemDataUpdate.Enabled = enabled;

                this.menuItemDataMerge.Enabled = enabled;
                this.menuDataWeight.Enabled = enabled;
                this.menuDataView.Enabled = enabled;
                this.menuDataViewSelected.Enabled = enabled;

                this.menuItemDataToAnother.Enabled = enabled;
                this.menuExportCoding.Enabled = enabled;
                this.menuDataReadyList.Enabled = enabled;
                this.menuEmptyDataReady.Enabled = enabled;

                this.menuItemCati.Enabled = enabled;
                this.menuItemCatiSampleReport.Enabled = enabled;
                this.menuItemCatiSampleEncrypt.Enabled = enabled;
                this.menuItemCatiSampleDecrypt.Enabled = enabled;
                this.menuItemCatiGetKeys.Enabled = enabled;
                this.menuReportSummary.Enabled = enabled;
                this.menuReportCombinations.Enabled = enabled;
                this.menuAnalysisUse.Enabled = enabled;
                this.menuAnalysisRunTables.Enabled = enabled;
                this.menuAnalysisReflectExport.Enabled = enabled;

                this.menuItemCL.Enabled = enabled;
                this.menuCLRunCL.Enabled = enabled;
                this.menuCLConvertCSV.Enabled = enabled;

                this.menuItemRaw.Enabled = enabled;
                this.menuDataRawView.Enabled = enabled;
                this.menuDataRawCSVView.Enabled = enabled;
                this.menuDataRawSpread.Enabled = enabled;

                this.menuToolsActivate.Enabled = enabled;
                this.menuToolsViewLicences.Enabled = enabled;

                this.toolBarInsertQuestion.Enabled = enabled;
                this.toolBarFindReplace.Enabled = enabled;
                this.toolBarBlockUpdate.Enabled = enabled;
                this.toolBarSelectedTest.Enabled = enabled;
                this.toolBarTestInput.Enabled = enabled;
                this.toolBarMakeInput.Enabled = enabled;
                this.toolBarCheckData.Enabled = enabled;
                this.toolBarViewData.Enabled = enabled;
                this.toolBarExportData.Enabled = enabled;
            }

            // Uses the same transition-only pattern as the enabled block, backed by its own cache
            // field visibleNow.
            if (visible != this.visibleNow)
            {
                this.visibleNow = visible;

                // Visibility is applied to the separators as well, so menus do not keep doubled or
                // dangling dividers when items are hidden.
                this.menuFileNew.Visible = visible;
                this.menuFileSaveAs.Visible = visible;
                this.menuFileSep2.Visible = visible;
                this.menuFileLoadTripleS.Visible = visible;
                this.menuFileLoadTripleSZero.Visible = visible;
                this.menuFileExportProject.Visible = visible;
                this.menuFileSaveTripleS.Visible = visible;
                this.menuFileSaveSPSS.Visible = visible;
                this.menuItemFileSpreadSPSS.Visible = visible;
                this.menuFileSaveQuantum.Visible = visible;
                this.menuFileSaveCL.Visible = visible;
                this.menuFileSep4.Visible = visible;

                this.menuItemEditConvertVtoQ.Visible = visible;
                this.menuEditTextReplace.Visible = visible;
                this.menuEditBlockResponses.Visible = visible;
                this.menuEditMultiToSingles.Visible = visible;
                this.menuEditBlockFilters.Visible = visible;
                this.menuEditSep5.Visible = visible;
                this.menuEditRandomize.Visible = visible;
                this.menuEditGroup.Visible = visible;
                this.menuEditRemoveReferences.Visible = visible;

                this.menuInsertSep1.Visible = visible;
                this.menuInsertQuestion.Visible = visible;
                this.menuInsertQuestionBefore.Visible = visible;
                this.menuInsertSep2.Visible = visible;
                this.menuInsertFromText.Visible = visible;
                this.menuContextQuestion.Visible = visible;

                this.menuProjectSep1.Visible = visible;
                this.menuProjectDataLocations.Visible = visible;
                this.menuProjectSep2.Visible = visible;
                this.menuProjectOutResponseTexts.Visible = visible;
                this.menuProjectGetResponseTexts.Visible = visible;
                this.menuProjectSep3.Visible = visible;
                this.menuProjectOutputInterviewText.Visible = visible;
                this.menuProjectOutputText.Visible = visible;
                this.menuProjectInputText.Visible = visible;
                this.menuProjectPrintQuestionnaire.Visible = visible;
                this.menuProjectSep5.Visible = visible;
                this.menuProjectClassicPrepare.Visible = visible;

                this.menuItemDataRefresh.Visible = visible;
                this.menuDataCheck.Visible = visible;
                this.menuItemDataConvert.Visible = visible;
                this.menuItemDataUpdate.Visible = visible;
                this.menuItemDataMerge.Visible = visible;
                this.menuDataWeight.Visible = visible;
                this.menuDataView.Visible = visible;
                this.menuDataViewSelected.Visible = visible;
                this.menuItemDataToAnother.Visible = visible;
                this.menuExportCoding.Visible = visible;
                this.menuDataReadyList.Visible = visible;
                this.menuEmptyDataReady.Visible = visible;

                this.menuReportSummary.Visible = visible;
                this.menuAnalysisSep1.Visible = visible;
                this.menuReportCombinations.Visible = visible;
                this.menuAnalysisSep2.Visible = visible;
                this.menuAnalysisUse.Visible = visible;
                this.menuAnalysisRunTables.Visible = visible;
                this.menuAnalysisSep3.Visible = visible;
                this.menuAnalysisReflectExport.Visible = visible;

                this.menuToolsActivate.Visible = visible;
                this.menuToolsSep1.Visible = visible;
                this.menuToolsViewLicences.Visible = visible;
                this.menuToolsSep2.Visible = visible;

                this.toolBarSep2.Visible = visible;
                this.toolBarSep4.Visible = visible;
                this.toolBarInsertQuestion.Visible = visible;
                this.toolBarFindReplace.Visible = visible;
                this.toolBarBlockUpdate.Visible = visible;
                this.toolBarSelectedTest.Visible = visible;
                this.toolBarTestInput.Visible = visible;
                this.toolBarMakeInput.Visible = visible;
                this.toolBarSep7.Visible = visible;
                this.toolBarCheckData.Visible = visible;
                this.toolBarViewData.Visible = visible;
                this.toolBarExportData.Visible = visible;
                this.toolBarSep8.Visible = visible;
            }
        }

        /// <summary>
        /// components holds the designer-created non-control components. They are only disposed on
        /// an explicit Dispose (disposing true), and base.Dispose runs last in both cases so the
        /// form and its controls are torn down after them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

    }
}
