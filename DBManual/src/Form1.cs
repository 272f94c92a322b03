/*
 * Main window of a tool that builds database documentation from the project held in
 * CurrentAppSettings.CurrentProject. Main shows a modal dialog, then creates the form, whose
 * constructor validates a license; if construction throws, an error box replaces the window. On
 * load the form subscribes to project events, fills the Recent Projects menu from Recent.xml
 * beside the executable, and binds a PropertyGrid to the current project. Menu items and toolbar
 * buttons (the latter by reflection on each button's Tag) create, open, save and build projects
 * and test the connection. Progress and errors reach the read-only output pane through
 * AddToOutPutWindow.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Xml;
using DBManual.Base;
using DBManual.Projects;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using DBManualConsole;

namespace DBManual
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	[LicenseProvider(typeof(RegistryLicenseProvider))]
	public class Form1 : Form
	{
		#region designer stuff
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.Panel pnlProperties;
		private System.Windows.Forms.Panel pnlOutput;
		private System.Windows.Forms.Label lblOutputScreenTitle;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem mnuBuildWindow;
		private System.Windows.Forms.Label lblDocumentationSettings;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuTestDatabaseConnection;
		/// <summary>
		/// Read-only, multiline pane that AddToOutPutWindow appends to and BuildNow clears at the
		/// start of each build.
		/// </summary>
		private System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.Button btnCloseOutputWindow;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.StatusBarPanel sbpStatus;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel sbpProgress;
		private System.Windows.Forms.MenuItem mnuOpen;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem mnuBuild;
		private System.Windows.Forms.MenuItem mnuSave;
		/// <summary>
		/// Its filter lists only *.dcs files, the same extension the save dialog writes.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		/// <summary>
		/// Stays empty until Form1_Load adds the PropertyGrid that other methods reach as
		/// Controls[0].
		/// </summary>
		private System.Windows.Forms.Panel pnlPropertyGrid;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.MenuItem menuItem6;
		/// <summary>
		/// Owns imageList1, which the container disposes in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem mnuFile;
		/// <summary>
		/// Submenu filled once at load from Recent.xml; entries added later by UpdateRecentprojects
		/// appear only after a restart.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuRecentProjects;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuDynamicHelp;
		/// <summary>
		/// Starts disabled; UpdateMenu enables it when the output directory holds an index.html.
		/// </summary>
		private System.Windows.Forms.MenuItem mnuOpenDatabaseDoc;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.ToolBarButton toolBarButton8;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuOptions;
		#endregion

		#region Display Build status
		/// <summary>
		/// Writes a status line to the output pane without closing it with the DONE marker.
		/// </summary>
		public void HandleChangedStatus(string statusDescription)
		{
			AddToOutPutWindow(statusDescription,false);
		}
		#endregion

		/// <summary>
		/// Holds the license returned by LicenseManager.Validate; it stays null if validation
		/// throws.
		/// </summary>
		private License _license = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Validate throws if no valid license is found. Main catches that, shows the message
			// and never runs the form.
			this._license = LicenseManager.Validate(typeof(Form1), this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The license obtained in the constructor is released together with the form.
				if(this._license != null)
				{
					this._license.Dispose();
					this._license = null;
				}
			}
			// The base class releases the window handle and child controls whether or not
			// disposing is true.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuOpen = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuRecentProjects = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.mnuBuild = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuTestDatabaseConnection = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuOpenDatabaseDoc = new System.Windows.Forms.MenuItem();
			this.mnuBuildWindow = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuDynamicHelp = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.sbpStatus = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.sbpProgress = new System.Windows.Forms.StatusBarPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pnlOutput = new System.Windows.Forms.Panel();
			this.btnCloseOutputWindow = new System.Windows.Forms.Button();
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.lblOutputScreenTitle = new System.Windows.Forms.Label();
			this.pnlProperties = new System.Windows.Forms.Panel();
			this.pnlPropertyGrid = new System.Windows.Forms.Panel();
			this.lblDocumentationSettings = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.sbpStatus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpProgress)).BeginInit();
			this.panel2.SuspendLayout();
			this.pnlOutput.SuspendLayout();
			this.pnlProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.menuItem7,
																					  this.mnuTools,
																					  this.menuItem8,
																					  this.menuItem3});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuNew,
																					this.mnuOpen,
																					this.mnuSave,
																					this.menuItem6,
																					this.mnuRecentProjects,
																					this.menuItem1,
																					this.menuItem2});
			this.mnuFile.Text = "&File";
			// 
			// mnuNew
			// 
			this.mnuNew.Index = 0;
			this.mnuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuNew.Text = "&New";
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			// 
			// mnuOpen
			// 
			this.mnuOpen.Index = 1;
			this.mnuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuOpen.Text = "&Open";
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			// 
			// mnuSave
			// 
			this.mnuSave.Index = 2;
			this.mnuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuSave.Text = "&Save";
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Text = "-";
			// 
			// mnuRecentProjects
			// 
			this.mnuRecentProjects.Index = 4;
			this.mnuRecentProjects.Text = "&Recent Projects";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			this.menuItem1.Text = "-";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 6;
			this.menuItem2.Text = "E&xit";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuBuild});
			this.menuItem7.Text = "&Build";
			// 
			// mnuBuild
			// 
			this.mnuBuild.Index = 0;
			this.mnuBuild.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mnuBuild.Text = "&Build";
			this.mnuBuild.Click += new System.EventHandler(this.mnuBuild_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 2;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuTestDatabaseConnection,
																					 this.menuItem11,
																					 this.mnuOptions});
			this.mnuTools.Text = "&Tools";
			// 
			// mnuTestDatabaseConnection
			// 
			this.mnuTestDatabaseConnection.Index = 0;
			this.mnuTestDatabaseConnection.Text = "&Test Database Connection";
			this.mnuTestDatabaseConnection.Click += new System.EventHandler(this.mnuTestDatabaseConnection_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 1;
			this.menuItem11.Text = "-";
			// 
			// mnuOptions
			// 
			this.mnuOptions.Index = 2;
			this.mnuOptions.Text = "&Options";
			this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuOpenDatabaseDoc,
																					  this.mnuBuildWindow});
			this.menuItem8.Text = "&View";
			// 
			// mnuOpenDatabaseDoc
			// 
			this.mnuOpenDatabaseDoc.Enabled = false;
			this.mnuOpenDatabaseDoc.Index = 0;
			this.mnuOpenDatabaseDoc.Text = "&Open Database Documentation";
			this.mnuOpenDatabaseDoc.Click += new System.EventHandler(this.mnuOpenDatabaseDoc_Click);
			// 
			// mnuBuildWindow
			// 
			this.mnuBuildWindow.Checked = true;
			this.mnuBuildWindow.Index = 1;
			this.mnuBuildWindow.Text = "&Build window";
			this.mnuBuildWindow.Click += new System.EventHandler(this.mnuBuildWindow_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuDynamicHelp,
																					  this.menuItem10,
																					  this.menuItem5,
																					  this.menuItem9,
																					  this.menuItem4});
			this.menuItem3.Text = "&Help";
			// 
			// mnuDynamicHelp
			// 
			this.mnuDynamicHelp.Index = 0;
			this.mnuDynamicHelp.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
			this.mnuDynamicHelp.Text = "&Dynamic help";
			this.mnuDynamicHelp.Click += new System.EventHandler(this.mnuDynamicHelp_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "&RSS feed";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.Text = "&Check for udpates";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 4;
			this.menuItem4.Text = "&About";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButton1,
																						this.toolBarButton4,
																						this.toolBarButton5,
																						this.toolBarButton3,
																						this.toolBarButton6,
																						this.toolBarButton7,
																						this.toolBarButton2,
																						this.toolBarButton8});
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(928, 28);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.Tag = "DBNew";
			this.toolBarButton1.ToolTipText = "New database";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 4;
			this.toolBarButton4.Tag = "DBOpen";
			this.toolBarButton4.ToolTipText = "Open database settings";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.ImageIndex = 5;
			this.toolBarButton5.Tag = "DBSave";
			this.toolBarButton5.ToolTipText = "Save database settings";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton3.Tag = "";
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.ImageIndex = 6;
			this.toolBarButton6.Tag = "BuildNow";
			this.toolBarButton6.Text = "Build now";
			this.toolBarButton6.ToolTipText = "Build Documentation";
			// 
			// toolBarButton7
			// 
			this.toolBarButton7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton7.Tag = "";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 3;
			this.toolBarButton2.Tag = "TestDatabaseConnection";
			this.toolBarButton2.ToolTipText = "Test Database Connection";
			// 
			// toolBarButton8
			// 
			this.toolBarButton8.ImageIndex = 7;
			this.toolBarButton8.Tag = "OpenDatabaseDocumentation";
			this.toolBarButton8.ToolTipText = "View Database Documentation";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 427);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.sbpStatus,
																						  this.statusBarPanel1,
																						  this.sbpProgress});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(928, 22);
			this.statusBar1.TabIndex = 1;
			this.statusBar1.Text = "Ready.";
			// 
			// sbpStatus
			// 
			this.sbpStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbpStatus.Text = "Ready";
			this.sbpStatus.Width = 47;
			// 
			// sbpProgress
			// 
			this.sbpProgress.Width = 250;
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.pnlOutput,
																				 this.pnlProperties});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 28);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(928, 399);
			this.panel2.TabIndex = 4;
			// 
			// pnlOutput
			// 
			this.pnlOutput.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnCloseOutputWindow,
																					this.txtOutput,
																					this.lblOutputScreenTitle});
			this.pnlOutput.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlOutput.DockPadding.Left = 7;
			this.pnlOutput.DockPadding.Right = 5;
			this.pnlOutput.Location = new System.Drawing.Point(0, 263);
			this.pnlOutput.Name = "pnlOutput";
			this.pnlOutput.Size = new System.Drawing.Size(928, 136);
			this.pnlOutput.TabIndex = 3;
			// 
			// btnCloseOutputWindow
			// 
			this.btnCloseOutputWindow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCloseOutputWindow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCloseOutputWindow.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseOutputWindow.Image")));
			this.btnCloseOutputWindow.Location = new System.Drawing.Point(904, 3);
			this.btnCloseOutputWindow.Name = "btnCloseOutputWindow";
			this.btnCloseOutputWindow.Size = new System.Drawing.Size(16, 16);
			this.btnCloseOutputWindow.TabIndex = 2;
			this.btnCloseOutputWindow.Click += new System.EventHandler(this.mnuBuildWindow_Click);
			// 
			// txtOutput
			// 
			this.txtOutput.BackColor = System.Drawing.Color.White;
			this.txtOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtOutput.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtOutput.Location = new System.Drawing.Point(7, 23);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ReadOnly = true;
			this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtOutput.Size = new System.Drawing.Size(916, 113);
			this.txtOutput.TabIndex = 1;
			this.txtOutput.Text = "";
			// 
			// lblOutputScreenTitle
			// 
			this.lblOutputScreenTitle.BackColor = System.Drawing.SystemColors.Desktop;
			this.lblOutputScreenTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblOutputScreenTitle.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblOutputScreenTitle.ForeColor = System.Drawing.Color.White;
			this.lblOutputScreenTitle.Location = new System.Drawing.Point(7, 0);
			this.lblOutputScreenTitle.Name = "lblOutputScreenTitle";
			this.lblOutputScreenTitle.Size = new System.Drawing.Size(916, 23);
			this.lblOutputScreenTitle.TabIndex = 0;
			this.lblOutputScreenTitle.Text = " Output";
			this.lblOutputScreenTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlProperties
			// 
			this.pnlProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlProperties.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.pnlPropertyGrid,
																						this.lblDocumentationSettings});
			this.pnlProperties.Location = new System.Drawing.Point(8, 8);
			this.pnlProperties.Name = "pnlProperties";
			this.pnlProperties.Size = new System.Drawing.Size(915, 240);
			this.pnlProperties.TabIndex = 2;
			// 
			// pnlPropertyGrid
			// 
			this.pnlPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlPropertyGrid.Location = new System.Drawing.Point(0, 23);
			this.pnlPropertyGrid.Name = "pnlPropertyGrid";
			this.pnlPropertyGrid.Size = new System.Drawing.Size(915, 217);
			this.pnlPropertyGrid.TabIndex = 3;
			// 
			// lblDocumentationSettings
			// 
			this.lblDocumentationSettings.BackColor = System.Drawing.SystemColors.Desktop;
			this.lblDocumentationSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDocumentationSettings.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDocumentationSettings.ForeColor = System.Drawing.Color.White;
			this.lblDocumentationSettings.Location = new System.Drawing.Point(0, 0);
			this.lblDocumentationSettings.Name = "lblDocumentationSettings";
			this.lblDocumentationSettings.Size = new System.Drawing.Size(915, 23);
			this.lblDocumentationSettings.TabIndex = 2;
			this.lblDocumentationSettings.Text = " Documentation settings";
			this.lblDocumentationSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "dbdoc";
			this.openFileDialog1.Filter = "Database Configuration Settings|*.dcs";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "Database Configuration Settings|*.dcs";
			this.saveFileDialog1.InitialDirectory = "./";
			this.saveFileDialog1.Title = "Save Database Configuration Settings";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(928, 449);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2,
																		  this.statusBar1,
																		  this.toolBar1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "DB Manual - V1.3";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.sbpStatus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpProgress)).EndInit();
			this.panel2.ResumeLayout(false);
			this.pnlOutput.ResumeLayout(false);
			this.pnlProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Windows Forms dialogs and controls such as the file dialogs need a single-threaded
		/// apartment.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// This dialog is shown modally before the main form is created, and the program
			// continues however it is closed.
			frmBuyNow frm=new frmBuyNow ();
			frm.ShowDialog();
            
			// Stays null when the constructor throws, which is how Application.Run is skipped.
			Form1 form = null;
			try 
			{
				form = new Form1();
			}
			catch (Exception ex) 
			{
				// Only the exception's message is shown, so a failed license check ends the
				// program after this box.
				string msg = string.Format("Error executing application: '{0}'", ex.Message);
				MessageBox.Show(msg, "RegistryLicensedApplication Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			if (form != null)
			{
				Application.Run(form);
			}
		}
		#region own functions
		/// <summary>
		/// Each row is inserted at its own index, so menu order follows file order, which
		/// UpdateRecentprojects keeps newest first.
		/// </summary>
		private void AddRecentopened()
		{
			//Add recent opened datasources
			mnuRecentProjects.Enabled =false;
			// ReadRecentXMLFile checks the same file again and returns null when it is missing or
			// holds no rows.
			if (File.Exists(Path.Combine(Application.StartupPath, "Recent.xml")))
			{
				DataSet ds = ReadRecentXMLFile();
				if (ds != null)
				{
					if (ds.Tables.Count !=0 && ds.Tables[0].Rows.Count !=0)
					{
						for (int i = 0;i<ds.Tables[0].Rows.Count;i++)
						{
							// Menu items show only the project name, and OpenRecentFile maps a
							// clicked name back to its path.
							this.mnuRecentProjects.MenuItems.Add(i,new MenuItem(ds.Tables[0].Rows[i]["name"].ToString(),new System.EventHandler(this.OpenRecentFile)));
						}
						mnuRecentProjects.Enabled =true;
					}
					ds.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Returns the parsed DataSet only when its first table has rows, so callers can use
		/// Tables[0] without further checks.
		/// </summary>
		private DataSet ReadRecentXMLFile()
		{
			DataSet dsRecent = new DataSet();
			if (File.Exists(Path.Combine(Application.StartupPath, "Recent.xml")))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				// Recent.xml sits beside the executable. While it is read, DTDs are rejected and
				// no external resources are resolved.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(Application.StartupPath + @"\Recent.xml", settings))
				{
					// ReadXml infers the table and its name and path columns from the element
					// layout that UpdateRecentprojects writes.
					dsRecent.ReadXml(reader);
				}
				// Callers treat null as "no recent list"; an empty file never yields an empty
				// DataSet.
				if (dsRecent !=null && dsRecent.Tables.Count !=0  && dsRecent.Tables[0].Rows.Count !=0)
				{
					// An invariant locale makes the name comparison in Select independent of the
					// user's culture.
					dsRecent.Locale = System.Globalization.CultureInfo.InvariantCulture;
					return dsRecent;
				}
				else return null;
			}
			else return null;
		}

		/// <summary>
		/// Re-reads Recent.xml on each click rather than keeping the list in memory, so a file
		/// deleted since load is caught here.
		/// </summary>
		private void OpenRecentFile(object sender,System.EventArgs e)
		{
			bool openFile=false;
			if (sender!=null)
			{
				DataSet dsRecent = ReadRecentXMLFile();
				System.Windows.Forms.MenuItem miRecent = (System.Windows.Forms.MenuItem)sender;

				if (dsRecent !=null && miRecent !=null)
				{
					// Single quotes are doubled so that a project name containing one stays inside
					// the filter's string literal.
					DataRow[] foundRows = dsRecent.Tables[0].Select("name ='" + miRecent.Text.Replace("'", "''") + "'");
					// If two entries share a project name, the first row, which is the newer one,
					// is opened.
					if (foundRows !=null && foundRows.Length !=0)
					{
						OpenProject(foundRows[0]["path"].ToString());
						//Update menuitems
						UpdateMenu();
						// Opening from this menu leaves the order in Recent.xml unchanged, because
						// UpdateRecentprojects is not called.
						openFile=true;
					}
				}
				
				if (!openFile)
				{
					// Reached when Recent.xml has vanished or no longer holds an entry with this
					// menu item's name.
					MessageBox.Show("Cannot find the configuration file for " + miRecent.Text + ".","DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// These subscriptions attach to the project that is current at load. A project later
			// created by OpenProject does not carry them.
			CurrentAppSettings.CurrentProject.OnError +=new Project.ProjectErrorEventHandler(ErrorOccured);
			CurrentAppSettings.CurrentProject.OnStatusChanged +=new Project.ProjectStatusEventHandler(StatusChanged);
			AddRecentopened();
			// DBNew and OpenProject cast pnlPropertyGrid.Controls[0] to PropertyGrid, so this grid
			// must stay the panel's first control.
			System.Windows.Forms.PropertyGrid pgMeta = new PropertyGrid();
			pnlPropertyGrid.Controls.Add(pgMeta);
			pgMeta.SelectedObject = CurrentAppSettings.CurrentProject;
			pgMeta.Dock = System.Windows.Forms.DockStyle.Fill;
		}
		#endregion

		#region Exit Menu
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}
		#endregion

		#region DBNew
		/// <summary>
		/// The grid is rebound after the dialog closes whatever its result, so a project set as
		/// current by the dialog appears.
		/// </summary>
		public void DBNew()
		{
			frmNew frm = new frmNew();
			frm.ShowDialog();
			((PropertyGrid)pnlPropertyGrid.Controls[0]).SelectedObject = CurrentAppSettings.CurrentProject;
			((PropertyGrid)pnlPropertyGrid.Controls[0]).ExpandAllGridItems();
		}
		#endregion

		#region TestDatabaseConnection
		/// <summary>
		/// Public and parameterless, so the toolbar button tagged TestDatabaseConnection reaches it
		/// through toolBar1_ButtonClick.
		/// </summary>
		public void TestDatabaseConnection()
		{
			// The wait cursor is set on the form, so it shows only while the pointer is over this
			// window.
			this.Cursor =Cursors.WaitCursor;
			AddToOutPutWindow("Start testing databaseconnection...",false);
			AddToOutPutWindow("Database connection " + ((CurrentAppSettings.CurrentProject.TestDatabase())?"succeeded":"failed"),false);
			// A blank line followed by the DONE marker closes this test's block in the output
			// pane.
			AddToOutPutWindow("",true);
			this.Cursor =Cursors.Default;
		}
		#endregion

		#region ToolBarButtonClicked...call the method by tag name
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e!=null && e.Button!=null && e.Button.Tag !=null)
			{
				MethodInfo mi;
				// Each toolbar button's Tag must be the exact name of a public, parameterless
				// Form1 method, such as DBNew or BuildNow. Renaming one of those methods silently
				// disables its button, and a Tag with no matching method does nothing. Overloading
				// a target makes GetMethod throw an AmbiguousMatchException.
				mi = typeof(Form1).GetMethod(e.Button.Tag.ToString());
				if (mi!=null)
				{
					// The method runs with no arguments on this form instance.
					mi.Invoke(this,null);	
				}
			}
		}
		#endregion

		private void mnuBuildWindow_Click(object sender, System.EventArgs e)
		{
			// The close button shares this handler, so closing the pane also unchecks the menu
			// item.
			mnuBuildWindow.Checked =!mnuBuildWindow.Checked;
			pnlOutput.Visible =mnuBuildWindow.Checked;
			// When the pane is hidden, the panel instead stretches toward the status bar: with the
			// designer sizes 427 - 28 - 10 = 389 pixels.
			if (pnlOutput.Visible)
			{
				pnlOutput.Dock =DockStyle.Bottom;
				// With the designer sizes, the properties panel ends 20 pixels above the output
				// pane: 263 - 20 = 243.
				pnlProperties.Height=pnlOutput.Top-20;
			}
			else
				pnlProperties.Height=statusBar1.Top-toolBar1.Height-10;
		}

		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			DBNew();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			frmAbout frm = new frmAbout();
			frm.ShowDialog();
		}

		private void mnuTestDatabaseConnection_Click(object sender, System.EventArgs e)
		{
			TestDatabaseConnection();
		}

		#region AddToOutPutWindow
		/// <summary>
		/// Text is reassigned with the whole log on each call, so every line costs more as the
		/// output grows; a build clears it first.
		/// </summary>
		private void AddToOutPutWindow(string line, bool addDoneLine)
		{
			txtOutput.Text +=line + System.Environment.NewLine;
			if (addDoneLine)
				txtOutput.Text += "-------------------- DONE --------------------" + System.Environment.NewLine + System.Environment.NewLine;
			// Moving the caret to the end lets ScrollToCaret keep the newest line in view.
			txtOutput.SelectionStart =txtOutput.TextLength;
			txtOutput.ScrollToCaret();
			// Refresh repaints immediately so that progress lines appear while a build is still
			// blocking the UI thread.
			txtOutput.Refresh();
		}
		#endregion

		#region Build Documentation
		/// <summary>
		/// Reached from the Build menu item, the F5 shortcut and the toolbar button tagged
		/// BuildNow.
		/// </summary>
		public void BuildNow()
		{
			try
			{
				// Panels[0] is sbpStatus, the first panel added to the status bar.
				statusBar1.Panels[0].Text ="Building...";
				this.Cursor =Cursors.WaitCursor;
				this.txtOutput.Text ="";
				// The build runs on the UI thread, so the cleared output and status text are
				// painted now, before it blocks.
				this.Refresh();
				if (CurrentAppSettings.CurrentProject.CurrentDatabase!=null && CurrentAppSettings.CurrentProject.CurrentTemplate !=null)
				{
					// Every build from this form runs with isEvaluationVersion set.
					CurrentAppSettings.CurrentProject.CurrentTemplate.isEvaluationVersion =true;
					if (CurrentAppSettings.CurrentProject !=null && CurrentAppSettings.CurrentProject.CurrentTemplate !=null && CurrentAppSettings.CurrentProject.CurrentDatabase !=null)
					{
						// The template name must match this string exactly. For compiled help, the
						// hhc.exe path is checked before any database connection is tried.
						if (CurrentAppSettings.CurrentProject.CurrentTemplate.Template =="Compiled Html Files" && !File.Exists(CurrentAppSettings.ChmPath))
						{	
							// The DONE marker closes this block too, so each build attempt ends
							// with exactly one marker.
							AddToOutPutWindow("Error: hhc.exe to create chm (Compiled HTML Help Files) not found!, Please check the path in Options menu.",true);	
						}
						else 
							
							if (CurrentAppSettings.CurrentProject.TestDatabase())
						{
							// The template receives the hhc.exe path and the program folder just
							// before CreateDocumentation uses them.
							CurrentAppSettings.CurrentProject.CurrentTemplate.ChmPath=CurrentAppSettings.ChmPath;
							CurrentAppSettings.CurrentProject.CurrentTemplate.StartupPath=Application.StartupPath;
							// These handlers are subscribed only for the duration of the build.
							// The finally block removes them again so that repeated builds do not
							// stack them.
							CurrentAppSettings.CurrentProject.OnStatusChanged +=new DBManual.Projects.Project.ProjectStatusEventHandler(StatusChanged);
							CurrentAppSettings.CurrentProject.OnError +=new DBManual.Projects.Project.ProjectErrorEventHandler(ErrorOccured);
							CurrentAppSettings.CurrentProject.CreateDocumentation();
							AddToOutPutWindow("",true);
							// Re-evaluates whether the View menu can open the new output now that
							// index.html may exist.
							UpdateMenu();
						}
						else
						{
							AddToOutPutWindow("Error: Database connection failed.",true);
						}
					}
					else
					{
						AddToOutPutWindow("Info: No project is loaded.",true);
					}
				}
				else
				{
					AddToOutPutWindow("No project is loaded.",true);
				}
			}
			catch (Exception)
			{
				// Any exception from the build ends here with a generic message, and the finally
				// block still restores the cursor and the status text.
				MessageBox.Show("On error occured, please take contact with the DB Manual Team.");
			}
			finally
			{
				this.Cursor =Cursors.Default;
				statusBar1.Panels[0].Text ="Ready";
				// With a standard event, removing a handler that was never added (when the build
				// path above was skipped) has no effect.
				CurrentAppSettings.CurrentProject.OnStatusChanged -=new DBManual.Projects.Project.ProjectStatusEventHandler(StatusChanged);
				CurrentAppSettings.CurrentProject.OnError -=new DBManual.Projects.Project.ProjectErrorEventHandler(ErrorOccured);
			}
		}
		#endregion

		#region SetStatus

		/// <summary>
		/// Public and parameterless except for its text, so unlike the toolbar targets it can't be
		/// reached by a button Tag.
		/// </summary>
		public void SetStatus(string description)
		{
			AddToOutPutWindow(description,false);
		}
	
		#endregion

		#region Menu events
		private void mnuBuild_Click(object sender, System.EventArgs e)
		{
			BuildNow();
		}

		/// <summary>
		/// Unlike StatusChanged, this handler also ignores events raised with a null sender.
		/// </summary>
		private void StatusHasChanged(object sender, DBDocumentorStatusEventArgs e)
		{
			if (sender !=null && e!=null  && e.Message !=null)
			{
					AddToOutPutWindow(e.Message,false);
			}
		}

		private void mnuOpen_Click(object sender, System.EventArgs e)
		{
			DBOpen();
		}

		private void mnuSave_Click(object sender, System.EventArgs e)
		{
			DBSave();
		}
		#endregion
		#region DBOpen
		public void DBOpen()
		{
			if (openFileDialog1.ShowDialog() ==DialogResult.OK)
			{
				// This must run before UpdateRecentprojects, which takes the entry's name from the
				// newly loaded project's database.
				OpenProject(openFileDialog1.FileName);
				UpdateRecentprojects(openFileDialog1.FileName);
				//Update menuitems
				UpdateMenu();
			}
		}
		#endregion

		/// <summary>
		/// Always disables first, so the item is enabled only while the current template's
		/// index.html exists. The toolbar button tagged OpenDatabaseDocumentation calls its method
		/// directly and is not gated by this.
		/// </summary>
		private void UpdateMenu()
		{
			mnuOpenDatabaseDoc.Enabled=false;
			if (CurrentAppSettings.CurrentProject.CurrentTemplate !=null && CurrentAppSettings.CurrentProject.CurrentTemplate.OutputDirectory !=null)
			{
				// OutputDirectory is concatenated directly, so it must end with a path separator;
				// for example, "out\" gives "out\index.html". Only index.html is checked here,
				// whatever the template.
				if (File.Exists(CurrentAppSettings.CurrentProject.CurrentTemplate.OutputDirectory + @"index.html"))
				{
					mnuOpenDatabaseDoc.Enabled=true;
				}
			}
		}

		/// <summary>
		/// Rebuilds the whole recent list from disk, puts fileName at the top and writes it back,
		/// creating the name and path table when no usable file exists.
		/// </summary>
		private void UpdateRecentprojects(string fileName)
		{
			DataSet dsRecent=ReadRecentXMLFile();
			System.Data.DataTable dt;
			if (dsRecent==null)
			{
				dsRecent =new System.Data.DataSet();
				dt=dsRecent.Tables.Add("recent");
				dt.Columns.Add("name");
				dt.Columns.Add("path");
				dt.Dispose();
			}
			// An entry for the same file is dropped, so the file stands once, at the top.
			foreach (System.Data.DataRow old in dsRecent.Tables[0].Select("path ='" + fileName.Replace("'", "''") + "'"))
			{
				dsRecent.Tables[0].Rows.Remove(old);
			}
			System.Data.DataRow dr = dsRecent.Tables[0].NewRow();
			// The entry's name is the current database's name, so this must run after the project
			// for fileName is loaded or saved.
			dr["name"]=CurrentAppSettings.CurrentProject.CurrentDatabase.Name;
			dr["path"]=fileName;
			// The newest entry goes first, so the Recent Projects menu lists the latest project at
			// the top.
			dsRecent.Tables[0].Rows.InsertAt(dr,0);
			dsRecent.AcceptChanges();
			// The file holds at most three rows, so the insert makes four and one pass removes the
			// oldest, leaving three.
			if (dsRecent.Tables[0].Rows.Count >3)
			{
				for(int i = 0;i<dsRecent.Tables[0].Rows.Count-3;i++)
				{
					dsRecent.Tables[0].Rows.RemoveAt(dsRecent.Tables[0].Rows.Count-1);
					dsRecent.AcceptChanges();
				}
			}
			try
			{
				// Writes with WriteXml's default layout, which ReadRecentXMLFile reads back.
				dsRecent.WriteXml(Application.StartupPath + @"\Recent.xml");
			}
			catch
			{
				// On failure the updated list is discarded, and the file on disk keeps its
				// previous contents.
				MessageBox.Show("Error saving recent.xml file!","DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			finally
			{
				dsRecent.Dispose();
			}
		}

		private void OpenProject(string fileName)
		{
			// Replacing the project drops the event subscriptions made in Form1_Load for the
			// previous instance.
			CurrentAppSettings.CurrentProject = new DBManual.Projects.Project(fileName);
			((PropertyGrid)pnlPropertyGrid.Controls[0]).SelectedObject = CurrentAppSettings.CurrentProject;
			((PropertyGrid)pnlPropertyGrid.Controls[0]).ExpandAllGridItems();
		}

		#region DBSave
		/// <summary>
		/// Saving needs both a template and a database; cancelling the dialog writes nothing and
		/// leaves the recent list unchanged.
		/// </summary>
		public void DBSave()
		{
			if (CurrentAppSettings.CurrentProject !=null && CurrentAppSettings.CurrentProject.CurrentTemplate!=null && CurrentAppSettings.CurrentProject.CurrentDatabase!=null)
			{
				if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				{
					CurrentAppSettings.CurrentProject.Save(saveFileDialog1.FileName);
					// Saving under a new path adds that path as the newest recent entry.
					UpdateRecentprojects(saveFileDialog1.FileName);
				}
			}
			else
			{
				MessageBox.Show("No data to save!","DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}
		#endregion

		#region error and status

		/// <summary>
		/// The prefix marks error lines so they stand out from status lines in the same pane.
		/// </summary>
		protected void ErrorOccured(object sender,DBDocumenterErrorEventArgs e)
		{
			if (e !=null && e.Message != null)
				AddToOutPutWindow(("*** ERROR *** " + e.Message),false);
		}

		/// <summary>
		/// Subscribed both at load and during builds, so while a build runs on the project from
		/// load, each status message can be written twice.
		/// </summary>
		protected void StatusChanged(object sender,DBDocumentorStatusEventArgs e)
		{
			if (e !=null && e.Message != null)
				AddToOutPutWindow((e.Message),false);
		}

		#endregion

		/// <summary>
		/// Process.Start with a web address opens it in the default browser; the program's version
		/// is passed as a query value.
		/// </summary>
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any failure to start the browser falls through to the same message.
				System.Diagnostics.Process.Start(@"http://www.product-site.example\checkupdates.aspx?version=" + Application.ProductVersion);
			}
			catch
			{
				MessageBox.Show("Cann't connect to the DB Manual update server." + System.Environment.NewLine + "Please try visiting www.product-site.example for checking new updates.","DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Error);

			}
		}

		private void mnuDynamicHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// This relative path resolves against the current working directory, not against
				// Application.StartupPath.
				System.Diagnostics.Process.Start(Path.Combine("help", "index.html"));
			}
			catch
			{
				MessageBox.Show("Cann't find the helpfiles.","DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Reached only when UpdateMenu has enabled the item.
		/// </summary>
		private void mnuOpenDatabaseDoc_Click(object sender, System.EventArgs e)
		{
			OpenDatabaseDocumentation();
		}
		#region OpenDatabaseDocumentation
		public void OpenDatabaseDocumentation()
		{
			if (CurrentAppSettings.CurrentProject.CurrentTemplate!=null && CurrentAppSettings.CurrentProject.CurrentTemplate.OutputDirectory !=null)
			{
				// The file opened depends on the template name, which must match one of the two
				// case strings exactly.
				string fileName="";
				switch(CurrentAppSettings.CurrentProject.CurrentTemplate.Template)
				{
					case "Compiled Html Files":
						// The compiled help file is named after the database, for example "out\"
						// plus "Sales" plus ".chm" gives "out\Sales.chm".
						fileName=CurrentAppSettings.CurrentProject.CurrentTemplate.OutputDirectory + CurrentAppSettings.CurrentProject.CurrentDatabase.Name + ".chm";
						break;
					// Msdn output is opened through its index.html in the output directory.
					case "Msdn":
						fileName =CurrentAppSettings.CurrentProject.CurrentTemplate.OutputDirectory + "index.html";
						break;
				}
				// Templates other than these two leave no file to open, so nothing happens and no
				// message is shown.
				if (File.Exists(fileName))
				{
					try
					{
						// Process.Start opens the file with the program registered for its
						// extension.
						System.Diagnostics.Process.Start(fileName);
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message,"DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}

			}
			else
			{
				// Shown when there is no template or it has no output directory; a missing file in
				// an existing directory shows nothing.
				MessageBox.Show("No database documentation found!","DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		#endregion
		
		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Failures to start the browser are reported rather than thrown.
				System.Diagnostics.Process.Start(@"http://www.product-site.example\rss.aspx");
			}
			catch
			{
				MessageBox.Show("Cann't connect to the DB Manual RSS feed." + System.Environment.NewLine + "Please try visiting www.product-site.example.","DB Manual",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// BuildNow's message about a missing hhc.exe directs the user to this dialog.
		/// </summary>
		private void mnuOptions_Click(object sender, System.EventArgs e)
		{
			frmOptions frm=new frmOptions();
			frm.ShowDialog();
		}
	}
}
