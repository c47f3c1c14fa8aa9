using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Forms = System.Windows.Forms;

namespace VeldaTro.Britenix.Program
	{
	public partial class FormDataView : Form
		{

		private IContainer components;

		// Form controls
		private SaveFileDialog saveFileDialogRawCharacter;
		private SaveFileDialog saveFileDialogRawBinary;

		// Help provider
		private HelpProvider? helpProviderCompanion;

		private StatusStrip statusStripDataView;
		private Forms.ToolStripStatusLabel toolStripStatusDoing;
		private Forms.ToolStripProgressBar toolStripProgressBar;
		private Forms.ToolStripStatusLabel toolStripStatusRawSave;
		private StatusStrip statusStripCell;

		// Cell text
		private Forms.ToolStripStatusLabel toolStripStatusLabelType;
		private Forms.ToolStripStatusLabel toolStripStatusLabelResponses;
		private Forms.ToolStripStatusLabel toolStripStatusLabelSequence;
		private Forms.ToolStripStatusLabel toolStripStatusLabelName;

		// Grid view of data
		private DataGridView dataGridRaw;

		private SaveFileDialog saveFileDialogOpenXML;

		// Cell context menu
		private ContextMenuStrip contextMenuStripCell;
		private Forms.ToolStripMenuItem toolStripMenuItemCEI;
		private MenuStrip menuStripDataView;
		private Forms.ToolStripMenuItem dsdToolStripMenuItem;
		private Forms.ToolStripMenuItem openToolStripMenuItem;
		private Forms.ToolStripMenuItem checksToolStripMenuItem;
		private Forms.ToolStripMenuItem editToolStripMenuItem;
		private Forms.ToolStripMenuItem viewToolStripMenuItem;
		private Forms.ToolStripMenuItem reportToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator1;
		private Forms.ToolStripMenuItem saveAndExitToolStripMenuItem;
		private Forms.ToolStripMenuItem saveToolStripMenuItem;
		private Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private Forms.ToolStripMenuItem saveViewedRowsAsToolStripMenuItem;
		private Forms.ToolStripMenuItem viewedRowsToolStripMenuItem;
		private Forms.ToolStripMenuItem othernotViewedRowsToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator2;
		private Forms.ToolStripMenuItem exitToolStripMenuItem;
		private Forms.ToolStripMenuItem holdFiltersToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator3;
		private Forms.ToolStripMenuItem emptyToolStripMenuItem;
		private Forms.ToolStripMenuItem notEmptyToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator4;
		private Forms.ToolStripMenuItem valueOutOfRangeToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator5;
		private Forms.ToolStripMenuItem outOfRangeResponseToolStripMenuItem;
		private Forms.ToolStripMenuItem invalidResponseToolStripMenuItem;
		private Forms.ToolStripMenuItem filteredResponseToolStripMenuItem;
		private Forms.ToolStripMenuItem singleOnlyResponseToolStripMenuItem;
		private Forms.ToolStripMenuItem refusedResponseToolStripMenuItem;
		private Forms.ToolStripMenuItem unallocatedResponseToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator6;
		private Forms.ToolStripMenuItem cleanFaultyDataWhenCheckingToolStripMenuItem;
		private Forms.ToolStripMenuItem wholeFileCheckToolStripMenuItem;
		private Forms.ToolStripMenuItem updatingAllowedToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator7;
		private Forms.ToolStripMenuItem deleteSelectedRowsToolStripMenuItem;
		private Forms.ToolStripMenuItem addNewRecordPaperModeToolStripMenuItem;
		private Forms.ToolStripMenuItem columnsToShowToolStripMenuItem;
		private Forms.ToolStripMenuItem allColumnsToolStripMenuItem;
		private Forms.ToolStripMenuItem selectedEntriesOnlyToolStripMenuItem;
		private Forms.ToolStripMenuItem errorColumnsOnlyToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator11;
		private Forms.ToolStripMenuItem filtersShowToolStripMenuItem;
		private Forms.ToolStripMenuItem variablesShowToolStripMenuItem;
		private Forms.ToolStripMenuItem zZZEntriesShowToolStripMenuItem;
		private Forms.ToolStripMenuItem columnWidthsToolStripMenuItem;
		private Forms.ToolStripMenuItem narrowToolStripMenuItem;
		private Forms.ToolStripMenuItem contentsVisibleToolStripMenuItem;
		private Forms.ToolStripMenuItem headerAndContentsVisibleToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator8;
		private Forms.ToolStripMenuItem rowsToShowToolStripMenuItem;
		private Forms.ToolStripMenuItem allRowsToolStripMenuItem;
		private Forms.ToolStripMenuItem errorRowsOnlyToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator12;
		private Forms.ToolStripMenuItem filterRowsToolStripMenuItem;
		private Forms.ToolStripMenuItem rowHeadersToolStripMenuItem;
		private Forms.ToolStripMenuItem serialNumbersToolStripMenuItem;
		private Forms.ToolStripMenuItem selectEntryToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator9;
		private Forms.ToolStripMenuItem refreshToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator10;
		private Forms.ToolStripMenuItem exportViewToolStripMenuItem;
		private Forms.ToolStripMenuItem spreadsheetFormatToolStripMenuItem;
		private Forms.ToolStripMenuItem cSVFormatToolStripMenuItem;
		private Forms.ToolStripMenuItem summaryToolStripMenuItem;
		private Forms.ToolStripStatusLabel toolStripStatusLabelFile;
		private Forms.ToolStripMenuItem holdFiltersShowToolStripMenuItem;
		private Forms.ToolStripMenuItem ToolStripMenuItemList;
		private Forms.ToolStripMenuItem listMissingToolStripMenuItem;
		private Forms.ToolStripSeparator toolStripSeparator13;
		private Forms.ToolStripMenuItem listPresentToolStripMenuItem;
		private Forms.ToolStripMenuItem saveSelectedRowsAsToolStripMenuItem;
		private Forms.ToolStripMenuItem selectedRowsToolStripMenuItem;
		private Forms.ToolStripMenuItem othernotSelectedRowsToolStripMenuItem;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDataView));
			this.saveFileDialogRawCharacter = new System.Windows.Forms.SaveFileDialog();
			this.saveFileDialogRawBinary = new System.Windows.Forms.SaveFileDialog();
			this.helpProviderCompanion = new System.Windows.Forms.HelpProvider();
			this.statusStripDataView = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusRawSave = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusDoing = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripStatusLabelFile = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusStripCell = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabelSequence = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelType = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelName = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabelResponses = new System.Windows.Forms.ToolStripStatusLabel();
			this.dataGridRaw = new System.Windows.Forms.DataGridView();
			this.saveFileDialogOpenXML = new System.Windows.Forms.SaveFileDialog();
			this.contextMenuStripCell = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemCEI = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemList = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStripDataView = new System.Windows.Forms.MenuStrip();
			this.dsdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.saveAndExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveViewedRowsAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.othernotViewedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveSelectedRowsAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.othernotSelectedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.holdFiltersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.emptyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.notEmptyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.valueOutOfRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.outOfRangeResponseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.invalidResponseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filteredResponseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.singleOnlyResponseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.refusedResponseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unallocatedResponseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.cleanFaultyDataWhenCheckingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.wholeFileCheckToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.updatingAllowedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteSelectedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addNewRecordPaperModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.columnsToShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectedEntriesOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.errorColumnsOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.holdFiltersShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.filtersShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.variablesShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zZZEntriesShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.columnWidthsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.narrowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contentsVisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.headerAndContentsVisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.rowsToShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.errorRowsOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.filterRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rowHeadersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.serialNumbersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectEntryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.exportViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.spreadsheetFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cSVFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.reportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.summaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.listPresentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.listMissingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStripDataView.SuspendLayout();
			this.statusStripCell.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridRaw)).BeginInit();
			this.contextMenuStripCell.SuspendLayout();
			this.menuStripDataView.SuspendLayout();
			this.SuspendLayout();
			// 
			// saveFileDialogRawCharacter
			// 
			resources.ApplyResources(this.saveFileDialogRawCharacter, "saveFileDialogRawCharacter");
			this.saveFileDialogRawCharacter.RestoreDirectory = true;
			// 
			// saveFileDialogRawBinary
			// 
			resources.ApplyResources(this.saveFileDialogRawBinary, "saveFileDialogRawBinary");
			this.saveFileDialogRawBinary.RestoreDirectory = true;
			// 
			// helpProviderCompanion
			// 
			resources.ApplyResources(this.helpProviderCompanion, "helpProviderCompanion");
			// 
			// statusStripDataView
			// 
			resources.ApplyResources(this.statusStripDataView, "statusStripDataView");
			this.helpProviderCompanion.SetHelpKeyword(this.statusStripDataView, resources.GetString("statusStripDataView.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.statusStripDataView, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusStripDataView.HelpNavigator"))));
			this.statusStripDataView.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.statusStripDataView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusRawSave,
            this.toolStripStatusDoing,
            this.toolStripProgressBar,
            this.toolStripStatusLabelFile});
			this.statusStripDataView.Name = "statusStripDataView";
			this.helpProviderCompanion.SetShowHelp(this.statusStripDataView, ((bool)(resources.GetObject("statusStripDataView.ShowHelp"))));
			this.statusStripDataView.ShowItemToolTips = true;
			this.statusStripDataView.SizingGrip = false;
			// 
			// toolStripStatusRawSave
			// 
			this.toolStripStatusRawSave.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
                        | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
			this.toolStripStatusRawSave.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
			this.toolStripStatusRawSave.Image = global::VeldaTro.Britenix.Program.Properties.Resources.FileSaveRed;
			this.toolStripStatusRawSave.Name = "toolStripStatusRawSave";
			this.toolStripStatusRawSave.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			resources.ApplyResources(this.toolStripStatusRawSave, "toolStripStatusRawSave");
			this.toolStripStatusRawSave.Click += new System.EventHandler(this.ToolStripStatusRawSave_Click);
			// 
			// toolStripStatusDoing
			// 
			this.toolStripStatusDoing.Name = "toolStripStatusDoing";
			this.toolStripStatusDoing.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			resources.ApplyResources(this.toolStripStatusDoing, "toolStripStatusDoing");
			// 
			// toolStripProgressBar
			// 
			this.toolStripProgressBar.Name = "toolStripProgressBar";
			this.toolStripProgressBar.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
			this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// toolStripStatusLabelFile
			// 
			this.toolStripStatusLabelFile.Name = "toolStripStatusLabelFile";
			this.toolStripStatusLabelFile.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
			resources.ApplyResources(this.toolStripStatusLabelFile, "toolStripStatusLabelFile");
			// 
			// statusStripCell
			// 
			resources.ApplyResources(this.statusStripCell, "statusStripCell");
			this.helpProviderCompanion.SetHelpKeyword(this.statusStripCell, resources.GetString("statusStripCell.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.statusStripCell, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusStripCell.HelpNavigator"))));
			this.statusStripCell.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.statusStripCell.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelSequence,
            this.toolStripStatusLabelType,
            this.toolStripStatusLabelName,
            this.toolStripStatusLabelResponses});
			this.statusStripCell.Name = "statusStripCell";
			this.helpProviderCompanion.SetShowHelp(this.statusStripCell, ((bool)(resources.GetObject("statusStripCell.ShowHelp"))));
			this.statusStripCell.ShowItemToolTips = true;
			this.statusStripCell.SizingGrip = false;
			// 
			// toolStripStatusLabelSequence
			// 
			this.toolStripStatusLabelSequence.Name = "toolStripStatusLabelSequence";
			resources.ApplyResources(this.toolStripStatusLabelSequence, "toolStripStatusLabelSequence");
			// 
			// toolStripStatusLabelType
			// 
			this.toolStripStatusLabelType.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
			this.toolStripStatusLabelType.Name = "toolStripStatusLabelType";
			resources.ApplyResources(this.toolStripStatusLabelType, "toolStripStatusLabelType");
			// 
			// toolStripStatusLabelName
			// 
			this.toolStripStatusLabelName.Name = "toolStripStatusLabelName";
			resources.ApplyResources(this.toolStripStatusLabelName, "toolStripStatusLabelName");
			// 
			// toolStripStatusLabelResponses
			// 
			this.toolStripStatusLabelResponses.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripStatusLabelResponses.Name = "toolStripStatusLabelResponses";
			resources.ApplyResources(this.toolStripStatusLabelResponses, "toolStripStatusLabelResponses");
			this.toolStripStatusLabelResponses.Spring = true;
			// 
			// dataGridRaw
			// 
			this.dataGridRaw.AllowUserToAddRows = false;
			this.dataGridRaw.AllowUserToDeleteRows = false;
			this.dataGridRaw.AllowUserToOrderColumns = true;
			resources.ApplyResources(this.dataGridRaw, "dataGridRaw");
			this.helpProviderCompanion.SetHelpKeyword(this.dataGridRaw, resources.GetString("dataGridRaw.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this.dataGridRaw, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("dataGridRaw.HelpNavigator"))));
			this.dataGridRaw.Name = "dataGridRaw";
			this.dataGridRaw.RowTemplate.Height = 24;
			this.dataGridRaw.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.helpProviderCompanion.SetShowHelp(this.dataGridRaw, ((bool)(resources.GetObject("dataGridRaw.ShowHelp"))));
			// 
			// saveFileDialogOpenXML
			// 
			this.saveFileDialogOpenXML.FileName = "xlsx";
			resources.ApplyResources(this.saveFileDialogOpenXML, "saveFileDialogOpenXML");
			this.saveFileDialogOpenXML.RestoreDirectory = true;
			// 
			// contextMenuStripCell
			// 
			this.contextMenuStripCell.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuStripCell.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCEI,
            this.ToolStripMenuItemList});
			this.contextMenuStripCell.Name = "contextMenuStripCell";
			resources.ApplyResources(this.contextMenuStripCell, "contextMenuStripCell");
			// 
			// toolStripMenuItemCEI
			// 
			this.toolStripMenuItemCEI.Name = "toolStripMenuItemCEI";
			resources.ApplyResources(this.toolStripMenuItemCEI, "toolStripMenuItemCEI");
			this.toolStripMenuItemCEI.Click += new System.EventHandler(this.ToolStripMenuItemCEI_Click);
			// 
			// ToolStripMenuItemList
			// 
			this.ToolStripMenuItemList.Name = "ToolStripMenuItemList";
			resources.ApplyResources(this.ToolStripMenuItemList, "ToolStripMenuItemList");
			this.ToolStripMenuItemList.Click += new System.EventHandler(this.ToolStripMenuItemList_Click);
			// 
			// menuStripDataView
			// 
			this.menuStripDataView.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.menuStripDataView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dsdToolStripMenuItem,
            this.checksToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.reportToolStripMenuItem});
			resources.ApplyResources(this.menuStripDataView, "menuStripDataView");
			this.menuStripDataView.Name = "menuStripDataView";
			// 
			// dsdToolStripMenuItem
			// 
			this.dsdToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveAndExitToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.saveViewedRowsAsToolStripMenuItem,
            this.saveSelectedRowsAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
			this.dsdToolStripMenuItem.Name = "dsdToolStripMenuItem";
			resources.ApplyResources(this.dsdToolStripMenuItem, "dsdToolStripMenuItem");
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
			this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// saveAndExitToolStripMenuItem
			// 
			this.saveAndExitToolStripMenuItem.Name = "saveAndExitToolStripMenuItem";
			resources.ApplyResources(this.saveAndExitToolStripMenuItem, "saveAndExitToolStripMenuItem");
			this.saveAndExitToolStripMenuItem.Click += new System.EventHandler(this.SaveAndExitToolStripMenuItem_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsToolStripMenuItem_Click);
			// 
			// saveViewedRowsAsToolStripMenuItem
			// 
			this.saveViewedRowsAsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewedRowsToolStripMenuItem,
            this.othernotViewedRowsToolStripMenuItem});
			this.saveViewedRowsAsToolStripMenuItem.Name = "saveViewedRowsAsToolStripMenuItem";
			resources.ApplyResources(this.saveViewedRowsAsToolStripMenuItem, "saveViewedRowsAsToolStripMenuItem");
			// 
			// viewedRowsToolStripMenuItem
			// 
			this.viewedRowsToolStripMenuItem.Name = "viewedRowsToolStripMenuItem";
			resources.ApplyResources(this.viewedRowsToolStripMenuItem, "viewedRowsToolStripMenuItem");
			this.viewedRowsToolStripMenuItem.Click += new System.EventHandler(this.ViewedRowsToolStripMenuItem_Click);
			// 
			// othernotViewedRowsToolStripMenuItem
			// 
			this.othernotViewedRowsToolStripMenuItem.Name = "othernotViewedRowsToolStripMenuItem";
			resources.ApplyResources(this.othernotViewedRowsToolStripMenuItem, "othernotViewedRowsToolStripMenuItem");
			this.othernotViewedRowsToolStripMenuItem.Click += new System.EventHandler(this.OthernotViewedRowsToolStripMenuItem_Click);
			// 
			// saveSelectedRowsAsToolStripMenuItem
			// 
			this.saveSelectedRowsAsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectedRowsToolStripMenuItem,
            this.othernotSelectedRowsToolStripMenuItem});
			this.saveSelectedRowsAsToolStripMenuItem.Name = "saveSelectedRowsAsToolStripMenuItem";
			resources.ApplyResources(this.saveSelectedRowsAsToolStripMenuItem, "saveSelectedRowsAsToolStripMenuItem");
			// 
			// selectedRowsToolStripMenuItem
			// 
			this.selectedRowsToolStripMenuItem.Name = "selectedRowsToolStripMenuItem";
			resources.ApplyResources(this.selectedRowsToolStripMenuItem, "selectedRowsToolStripMenuItem");
			this.selectedRowsToolStripMenuItem.Click += new System.EventHandler(this.SelectedRowsToolStripMenuItem_Click);
			// 
			// othernotSelectedRowsToolStripMenuItem
			// 
			this.othernotSelectedRowsToolStripMenuItem.Name = "othernotSelectedRowsToolStripMenuItem";
			resources.ApplyResources(this.othernotSelectedRowsToolStripMenuItem, "othernotSelectedRowsToolStripMenuItem");
			this.othernotSelectedRowsToolStripMenuItem.Click += new System.EventHandler(this.OthernotSelectedRowsToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
			// 
			// checksToolStripMenuItem
			// 
			this.checksToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.holdFiltersToolStripMenuItem,
            this.toolStripSeparator3,
            this.emptyToolStripMenuItem,
            this.notEmptyToolStripMenuItem,
            this.toolStripSeparator4,
            this.valueOutOfRangeToolStripMenuItem,
            this.toolStripSeparator5,
            this.outOfRangeResponseToolStripMenuItem,
            this.invalidResponseToolStripMenuItem,
            this.filteredResponseToolStripMenuItem,
            this.singleOnlyResponseToolStripMenuItem,
            this.refusedResponseToolStripMenuItem,
            this.unallocatedResponseToolStripMenuItem,
            this.toolStripSeparator6,
            this.cleanFaultyDataWhenCheckingToolStripMenuItem,
            this.wholeFileCheckToolStripMenuItem});
			this.checksToolStripMenuItem.Name = "checksToolStripMenuItem";
			resources.ApplyResources(this.checksToolStripMenuItem, "checksToolStripMenuItem");
			// 
			// holdFiltersToolStripMenuItem
			// 
			this.holdFiltersToolStripMenuItem.Checked = true;
			this.holdFiltersToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.holdFiltersToolStripMenuItem.Name = "holdFiltersToolStripMenuItem";
			resources.ApplyResources(this.holdFiltersToolStripMenuItem, "holdFiltersToolStripMenuItem");
			this.holdFiltersToolStripMenuItem.Click += new System.EventHandler(this.HoldFiltersToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// emptyToolStripMenuItem
			// 
			this.emptyToolStripMenuItem.Checked = true;
			this.emptyToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.emptyToolStripMenuItem.Name = "emptyToolStripMenuItem";
			resources.ApplyResources(this.emptyToolStripMenuItem, "emptyToolStripMenuItem");
			this.emptyToolStripMenuItem.Click += new System.EventHandler(this.EmptyToolStripMenuItem_Click);
			// 
			// notEmptyToolStripMenuItem
			// 
			this.notEmptyToolStripMenuItem.Checked = true;
			this.notEmptyToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.notEmptyToolStripMenuItem.Name = "notEmptyToolStripMenuItem";
			resources.ApplyResources(this.notEmptyToolStripMenuItem, "notEmptyToolStripMenuItem");
			this.notEmptyToolStripMenuItem.Click += new System.EventHandler(this.NotEmptyToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// valueOutOfRangeToolStripMenuItem
			// 
			this.valueOutOfRangeToolStripMenuItem.Checked = true;
			this.valueOutOfRangeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.valueOutOfRangeToolStripMenuItem.Name = "valueOutOfRangeToolStripMenuItem";
			resources.ApplyResources(this.valueOutOfRangeToolStripMenuItem, "valueOutOfRangeToolStripMenuItem");
			this.valueOutOfRangeToolStripMenuItem.Click += new System.EventHandler(this.ValueOutOfRangeToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// outOfRangeResponseToolStripMenuItem
			// 
			this.outOfRangeResponseToolStripMenuItem.Checked = true;
			this.outOfRangeResponseToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.outOfRangeResponseToolStripMenuItem.Name = "outOfRangeResponseToolStripMenuItem";
			resources.ApplyResources(this.outOfRangeResponseToolStripMenuItem, "outOfRangeResponseToolStripMenuItem");
			this.outOfRangeResponseToolStripMenuItem.Click += new System.EventHandler(this.OutOfRangeResponseToolStripMenuItem_Click);
			// 
			// invalidResponseToolStripMenuItem
			// 
			this.invalidResponseToolStripMenuItem.Checked = true;
			this.invalidResponseToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.invalidResponseToolStripMenuItem.Name = "invalidResponseToolStripMenuItem";
			resources.ApplyResources(this.invalidResponseToolStripMenuItem, "invalidResponseToolStripMenuItem");
			this.invalidResponseToolStripMenuItem.Click += new System.EventHandler(this.InvalidResponseToolStripMenuItem_Click);
			// 
			// filteredResponseToolStripMenuItem
			// 
			this.filteredResponseToolStripMenuItem.Checked = true;
			this.filteredResponseToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.filteredResponseToolStripMenuItem.Name = "filteredResponseToolStripMenuItem";
			resources.ApplyResources(this.filteredResponseToolStripMenuItem, "filteredResponseToolStripMenuItem");
			this.filteredResponseToolStripMenuItem.Click += new System.EventHandler(this.FilteredResponseToolStripMenuItem_Click);
			// 
			// singleOnlyResponseToolStripMenuItem
			// 
			this.singleOnlyResponseToolStripMenuItem.Checked = true;
			this.singleOnlyResponseToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.singleOnlyResponseToolStripMenuItem.Name = "singleOnlyResponseToolStripMenuItem";
			resources.ApplyResources(this.singleOnlyResponseToolStripMenuItem, "singleOnlyResponseToolStripMenuItem");
			this.singleOnlyResponseToolStripMenuItem.Click += new System.EventHandler(this.SingleOnlyResponseToolStripMenuItem_Click);
			// 
			// refusedResponseToolStripMenuItem
			// 
			this.refusedResponseToolStripMenuItem.Checked = true;
			this.refusedResponseToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.refusedResponseToolStripMenuItem.Name = "refusedResponseToolStripMenuItem";
			resources.ApplyResources(this.refusedResponseToolStripMenuItem, "refusedResponseToolStripMenuItem");
			this.refusedResponseToolStripMenuItem.Click += new System.EventHandler(this.RefusedResponseToolStripMenuItem_Click);
			// 
			// unallocatedResponseToolStripMenuItem
			// 
			this.unallocatedResponseToolStripMenuItem.Name = "unallocatedResponseToolStripMenuItem";
			resources.ApplyResources(this.unallocatedResponseToolStripMenuItem, "unallocatedResponseToolStripMenuItem");
			this.unallocatedResponseToolStripMenuItem.Click += new System.EventHandler(this.UnallocatedResponseToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// cleanFaultyDataWhenCheckingToolStripMenuItem
			// 
			this.cleanFaultyDataWhenCheckingToolStripMenuItem.Name = "cleanFaultyDataWhenCheckingToolStripMenuItem";
			resources.ApplyResources(this.cleanFaultyDataWhenCheckingToolStripMenuItem, "cleanFaultyDataWhenCheckingToolStripMenuItem");
			this.cleanFaultyDataWhenCheckingToolStripMenuItem.Click += new System.EventHandler(this.CleanFaultyDataWhenCheckingToolStripMenuItem_Click);
			// 
			// wholeFileCheckToolStripMenuItem
			// 
			this.wholeFileCheckToolStripMenuItem.Name = "wholeFileCheckToolStripMenuItem";
			resources.ApplyResources(this.wholeFileCheckToolStripMenuItem, "wholeFileCheckToolStripMenuItem");
			this.wholeFileCheckToolStripMenuItem.Click += new System.EventHandler(this.WholeFileCheckToolStripMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updatingAllowedToolStripMenuItem,
            this.toolStripSeparator7,
            this.deleteSelectedRowsToolStripMenuItem,
            this.addNewRecordPaperModeToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
			// 
			// updatingAllowedToolStripMenuItem
			// 
			this.updatingAllowedToolStripMenuItem.Name = "updatingAllowedToolStripMenuItem";
			resources.ApplyResources(this.updatingAllowedToolStripMenuItem, "updatingAllowedToolStripMenuItem");
			this.updatingAllowedToolStripMenuItem.Click += new System.EventHandler(this.UpdatingAllowedToolStripMenuItem_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
			// 
			// deleteSelectedRowsToolStripMenuItem
			// 
			this.deleteSelectedRowsToolStripMenuItem.Name = "deleteSelectedRowsToolStripMenuItem";
			resources.ApplyResources(this.deleteSelectedRowsToolStripMenuItem, "deleteSelectedRowsToolStripMenuItem");
			this.deleteSelectedRowsToolStripMenuItem.Click += new System.EventHandler(this.DeleteSelectedRowsToolStripMenuItem_Click);
			// 
			// addNewRecordPaperModeToolStripMenuItem
			// 
			this.addNewRecordPaperModeToolStripMenuItem.Name = "addNewRecordPaperModeToolStripMenuItem";
			resources.ApplyResources(this.addNewRecordPaperModeToolStripMenuItem, "addNewRecordPaperModeToolStripMenuItem");
			this.addNewRecordPaperModeToolStripMenuItem.Click += new System.EventHandler(this.AddNewRecordPaperModeToolStripMenuItem_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.columnsToShowToolStripMenuItem,
            this.columnWidthsToolStripMenuItem,
            this.toolStripSeparator8,
            this.rowsToShowToolStripMenuItem,
            this.rowHeadersToolStripMenuItem,
            this.toolStripSeparator9,
            this.refreshToolStripMenuItem,
            this.toolStripSeparator10,
            this.exportViewToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
			// 
			// columnsToShowToolStripMenuItem
			// 
			this.columnsToShowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allColumnsToolStripMenuItem,
            this.selectedEntriesOnlyToolStripMenuItem,
            this.errorColumnsOnlyToolStripMenuItem,
            this.toolStripSeparator11,
            this.holdFiltersShowToolStripMenuItem,
            this.filtersShowToolStripMenuItem,
            this.variablesShowToolStripMenuItem,
            this.zZZEntriesShowToolStripMenuItem});
			this.columnsToShowToolStripMenuItem.Name = "columnsToShowToolStripMenuItem";
			resources.ApplyResources(this.columnsToShowToolStripMenuItem, "columnsToShowToolStripMenuItem");
			// 
			// allColumnsToolStripMenuItem
			// 
			this.allColumnsToolStripMenuItem.Name = "allColumnsToolStripMenuItem";
			resources.ApplyResources(this.allColumnsToolStripMenuItem, "allColumnsToolStripMenuItem");
			this.allColumnsToolStripMenuItem.Click += new System.EventHandler(this.AllColumnsToolStripMenuItem_Click);
			// 
			// selectedEntriesOnlyToolStripMenuItem
			// 
			this.selectedEntriesOnlyToolStripMenuItem.Name = "selectedEntriesOnlyToolStripMenuItem";
			resources.ApplyResources(this.selectedEntriesOnlyToolStripMenuItem, "selectedEntriesOnlyToolStripMenuItem");
			this.selectedEntriesOnlyToolStripMenuItem.Click += new System.EventHandler(this.SelectedEntriesOnlyToolStripMenuItem_Click);
			// 
			// errorColumnsOnlyToolStripMenuItem
			// 
			this.errorColumnsOnlyToolStripMenuItem.Name = "errorColumnsOnlyToolStripMenuItem";
			resources.ApplyResources(this.errorColumnsOnlyToolStripMenuItem, "errorColumnsOnlyToolStripMenuItem");
			this.errorColumnsOnlyToolStripMenuItem.Click += new System.EventHandler(this.ErrorColumnsOnlyToolStripMenuItem_Click);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
			// 
			// holdFiltersShowToolStripMenuItem
			// 
			this.holdFiltersShowToolStripMenuItem.Name = "holdFiltersShowToolStripMenuItem";
			resources.ApplyResources(this.holdFiltersShowToolStripMenuItem, "holdFiltersShowToolStripMenuItem");
			this.holdFiltersShowToolStripMenuItem.Click += new System.EventHandler(this.HoldFiltersShowToolStripMenuItem_Click);
			// 
			// filtersShowToolStripMenuItem
			// 
			this.filtersShowToolStripMenuItem.Name = "filtersShowToolStripMenuItem";
			resources.ApplyResources(this.filtersShowToolStripMenuItem, "filtersShowToolStripMenuItem");
			this.filtersShowToolStripMenuItem.Click += new System.EventHandler(this.FilterShowToolStripMenuItem_Click);
			// 
			// variablesShowToolStripMenuItem
			// 
			this.variablesShowToolStripMenuItem.Name = "variablesShowToolStripMenuItem";
			resources.ApplyResources(this.variablesShowToolStripMenuItem, "variablesShowToolStripMenuItem");
			this.variablesShowToolStripMenuItem.Click += new System.EventHandler(this.VariablesShowToolStripMenuItem_Click);
			// 
			// zZZEntriesShowToolStripMenuItem
			// 
			this.zZZEntriesShowToolStripMenuItem.Name = "zZZEntriesShowToolStripMenuItem";
			resources.ApplyResources(this.zZZEntriesShowToolStripMenuItem, "zZZEntriesShowToolStripMenuItem");
			this.zZZEntriesShowToolStripMenuItem.Click += new System.EventHandler(this.ZZZEntriesShowToolStripMenuItem_Click);
			// 
			// columnWidthsToolStripMenuItem
			// 
			this.columnWidthsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.narrowToolStripMenuItem,
            this.contentsVisibleToolStripMenuItem,
            this.headerAndContentsVisibleToolStripMenuItem});
			this.columnWidthsToolStripMenuItem.Name = "columnWidthsToolStripMenuItem";
			resources.ApplyResources(this.columnWidthsToolStripMenuItem, "columnWidthsToolStripMenuItem");
			// 
			// narrowToolStripMenuItem
			// 
			this.narrowToolStripMenuItem.Name = "narrowToolStripMenuItem";
			resources.ApplyResources(this.narrowToolStripMenuItem, "narrowToolStripMenuItem");
			this.narrowToolStripMenuItem.Click += new System.EventHandler(this.NarrowToolStripMenuItem_Click);
			// 
			// contentsVisibleToolStripMenuItem
			// 
			this.contentsVisibleToolStripMenuItem.Name = "contentsVisibleToolStripMenuItem";
			resources.ApplyResources(this.contentsVisibleToolStripMenuItem, "contentsVisibleToolStripMenuItem");
			this.contentsVisibleToolStripMenuItem.Click += new System.EventHandler(this.ContentsVisibleToolStripMenuItem_Click);
			// 
			// headerAndContentsVisibleToolStripMenuItem
			// 
			this.headerAndContentsVisibleToolStripMenuItem.Name = "headerAndContentsVisibleToolStripMenuItem";
			resources.ApplyResources(this.headerAndContentsVisibleToolStripMenuItem, "headerAndContentsVisibleToolStripMenuItem");
			this.headerAndContentsVisibleToolStripMenuItem.Click += new System.EventHandler(this.HeaderAndContentsVisibleToolStripMenuItem_Click);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
			// 
			// rowsToShowToolStripMenuItem
			// 
			this.rowsToShowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allRowsToolStripMenuItem,
            this.errorRowsOnlyToolStripMenuItem,
            this.toolStripSeparator12,
            this.filterRowsToolStripMenuItem});
			this.rowsToShowToolStripMenuItem.Name = "rowsToShowToolStripMenuItem";
			resources.ApplyResources(this.rowsToShowToolStripMenuItem, "rowsToShowToolStripMenuItem");
			// 
			// allRowsToolStripMenuItem
			// 
			this.allRowsToolStripMenuItem.Name = "allRowsToolStripMenuItem";
			resources.ApplyResources(this.allRowsToolStripMenuItem, "allRowsToolStripMenuItem");
			this.allRowsToolStripMenuItem.Click += new System.EventHandler(this.AllRowsToolStripMenuItem_Click);
			// 
			// errorRowsOnlyToolStripMenuItem
			// 
			this.errorRowsOnlyToolStripMenuItem.Name = "errorRowsOnlyToolStripMenuItem";
			resources.ApplyResources(this.errorRowsOnlyToolStripMenuItem, "errorRowsOnlyToolStripMenuItem");
			this.errorRowsOnlyToolStripMenuItem.Click += new System.EventHandler(this.ErrorRowsOnlyToolStripMenuItem_Click);
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
			// 
			// filterRowsToolStripMenuItem
			// 
			this.filterRowsToolStripMenuItem.Name = "filterRowsToolStripMenuItem";
			resources.ApplyResources(this.filterRowsToolStripMenuItem, "filterRowsToolStripMenuItem");
			this.filterRowsToolStripMenuItem.Click += new System.EventHandler(this.FilterRowsToolStripMenuItem_Click);
			// 
			// rowHeadersToolStripMenuItem
			// 
			this.rowHeadersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serialNumbersToolStripMenuItem,
            this.selectEntryToolStripMenuItem});
			this.rowHeadersToolStripMenuItem.Name = "rowHeadersToolStripMenuItem";
			resources.ApplyResources(this.rowHeadersToolStripMenuItem, "rowHeadersToolStripMenuItem");
			// 
			// serialNumbersToolStripMenuItem
			// 
			this.serialNumbersToolStripMenuItem.Name = "serialNumbersToolStripMenuItem";
			resources.ApplyResources(this.serialNumbersToolStripMenuItem, "serialNumbersToolStripMenuItem");
			this.serialNumbersToolStripMenuItem.Click += new System.EventHandler(this.SerialNumbersToolStripMenuItem_Click);
			// 
			// selectEntryToolStripMenuItem
			// 
			this.selectEntryToolStripMenuItem.Name = "selectEntryToolStripMenuItem";
			resources.ApplyResources(this.selectEntryToolStripMenuItem, "selectEntryToolStripMenuItem");
			this.selectEntryToolStripMenuItem.Click += new System.EventHandler(this.SelectEntryToolStripMenuItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
			// 
			// refreshToolStripMenuItem
			// 
			this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
			resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
			this.refreshToolStripMenuItem.Click += new System.EventHandler(this.RefreshToolStripMenuItem_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
			// 
			// exportViewToolStripMenuItem
			// 
			this.exportViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spreadsheetFormatToolStripMenuItem,
            this.cSVFormatToolStripMenuItem});
			this.exportViewToolStripMenuItem.Name = "exportViewToolStripMenuItem";
			resources.ApplyResources(this.exportViewToolStripMenuItem, "exportViewToolStripMenuItem");
			// 
			// spreadsheetFormatToolStripMenuItem
			// 
			this.spreadsheetFormatToolStripMenuItem.Name = "spreadsheetFormatToolStripMenuItem";
			resources.ApplyResources(this.spreadsheetFormatToolStripMenuItem, "spreadsheetFormatToolStripMenuItem");
			this.spreadsheetFormatToolStripMenuItem.Click += new System.EventHandler(this.SpreadsheetFormatToolStripMenuItem_Click);
			// 
			// cSVFormatToolStripMenuItem
			// 
			this.cSVFormatToolStripMenuItem.Name = "cSVFormatToolStripMenuItem";
			resources.ApplyResources(this.cSVFormatToolStripMenuItem, "cSVFormatToolStripMenuItem");
			this.cSVFormatToolStripMenuItem.Click += new System.EventHandler(this.CsvFormatToolStripMenuItem_Click);
			// 
			// reportToolStripMenuItem
			// 
			this.reportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.summaryToolStripMenuItem,
            this.toolStripSeparator13,
            this.listPresentToolStripMenuItem,
            this.listMissingToolStripMenuItem});
			this.reportToolStripMenuItem.Name = "reportToolStripMenuItem";
			resources.ApplyResources(this.reportToolStripMenuItem, "reportToolStripMenuItem");
			// 
			// summaryToolStripMenuItem
			// 
			this.summaryToolStripMenuItem.Name = "summaryToolStripMenuItem";
			resources.ApplyResources(this.summaryToolStripMenuItem, "summaryToolStripMenuItem");
			this.summaryToolStripMenuItem.Click += new System.EventHandler(this.SummaryToolStripMenuItem_Click);
			// 
			// toolStripSeparator13
			// 
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
			// 
			// listPresentToolStripMenuItem
			// 
			this.listPresentToolStripMenuItem.Name = "listPresentToolStripMenuItem";
			resources.ApplyResources(this.listPresentToolStripMenuItem, "listPresentToolStripMenuItem");
			this.listPresentToolStripMenuItem.Click += new System.EventHandler(this.ListPresentToolStripMenuItem_Click);
			// 
			// listMissingToolStripMenuItem
			// 
			this.listMissingToolStripMenuItem.Name = "listMissingToolStripMenuItem";
			resources.ApplyResources(this.listMissingToolStripMenuItem, "listMissingToolStripMenuItem");
			this.listMissingToolStripMenuItem.Click += new System.EventHandler(this.ListMissingToolStripMenuItem_Click);
			// 
			// FormDataView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridRaw);
			this.Controls.Add(this.statusStripCell);
			this.Controls.Add(this.statusStripDataView);
			this.Controls.Add(this.menuStripDataView);
			this.helpProviderCompanion.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderCompanion.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MainMenuStrip = this.menuStripDataView;
			this.Name = "FormDataView";
			this.helpProviderCompanion.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Load += new System.EventHandler(this.FormViewData_Load);
			this.statusStripDataView.ResumeLayout(false);
			this.statusStripDataView.PerformLayout();
			this.statusStripCell.ResumeLayout(false);
			this.statusStripCell.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridRaw)).EndInit();
			this.contextMenuStripCell.ResumeLayout(false);
			this.menuStripDataView.ResumeLayout(false);
			this.menuStripDataView.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		}
	}
