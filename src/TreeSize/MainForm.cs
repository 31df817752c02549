/*
 * Runs the main window: it loads global settings, builds the tab pages, tree view, details list
 * and option menus, creates the presenters and hands user actions to them. Construction order
 * matters, because settings must be loaded before the menus are checked, and the presenters must
 * exist before the menu items receive the shared SettingsPresenter. Menu clicks change settings
 * through SettingsPresenter, the first focus on the tabs starts the initial scan, and settings are
 * saved whenever the form is deactivated or closed. Through ITreeSizeView the form exposes the
 * tree view, the details list and Close to the presenters.
 */
namespace Cysaren.TreeSize
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Main form: TreeSize View and application framework.
	/// </summary>
    public class MainForm : Form, ITreeSizeView
    {
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Holds eight images loaded from the form resources and serves as the tree view's
		/// ImageList.
		/// </summary>
		private ImageList imageList1;
		private MainMenu mainMenu1;
		private MenuItem menuItem1;

		private TreeSizeTreeView treeSizeTreeView1;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private TabPage tabPage2;

		// Sort menu ------
		private TreeSizeMenuItem menuItem_SortBy;
		/// <summary>
		/// Sort choices; InitializeMenuSettings gives each its ViewType and SortDirection, and
		/// InitializeSortMenu checks the one matching GlobalSettings.SortBy.
		/// </summary>
		private TreeSizeMenuItemSort menuItem_SortBySize;
		private TreeSizeMenuItemSort menuItem_SortByName;
		private TreeSizeMenuItemSort menuItem_SortByNumberOfFiles;

		// Display menu ------
		private TreeSizeMenuItem menuItem_Display;
		/// <summary>
		/// Display choices, mapped through DisplayPrefix to ViewType.Size, Allocated, Percent and
		/// Files in InitializeMenuSettings.
		/// </summary>
		private TreeSizeMenuItemDisplay menuItem_DisplaySize;
		private TreeSizeMenuItemDisplay menuItem_DisplaySizeOnDisc;
		private TreeSizeMenuItemDisplay menuItem_DisplayPercent;
		private TreeSizeMenuItemDisplay menuItem_DisplayNumberOfFiles;

		private MenuItem menuItem_Exit;

		// Unit menu ------
		private TreeSizeMenuItem menuItem_Unit;
		/// <summary>
		/// Unit choices; the fifth one, menuItem_UnitMixed, is declared below the decimals fields
		/// but belongs to the same Unit menu.
		/// </summary>
		private TreeSizeMenuItemUnitType menuItem_UnitByte;
		private TreeSizeMenuItemUnitType menuItem_UnitKilo;
		private TreeSizeMenuItemUnitType menuItem_UnitMega;
		private TreeSizeMenuItemUnitType menuItem_UnitGiga;
		// Decimal places ------
		private TreeSizeMenuItem menuItem_DecimalPlaces;
		/// <summary>
		/// Decimal-place choices whose Decimals values 0 to 3 are assigned in
		/// InitializeMenuSettings.
		/// </summary>
		private TreeSizeMenuItemDecimals menuItem_DecimalPlacesZero;
		private TreeSizeMenuItemDecimals menuItem_DecimalPlacesOne;
		private TreeSizeMenuItemDecimals menuItem_DecimalPlacesTwo;
		private TreeSizeMenuItemDecimals menuItem_DecimalPlacesThree;
		private TreeSizeMenuItemUnitType menuItem_UnitMixed;

		/// <summary>
		/// Clicking it reloads the default settings and then re-checks every option menu.
		/// </summary>
		private TreeSizeMenuItem menuItem_DefaultSettings;

		/// <summary>
		/// Returned by the DetailsView property, so presenters reach the details page through this
		/// list.
		/// </summary>
		private TreeSizeLineListView listView1;
		/// <summary>
		/// Attached to the tree view; its Popup event is forwarded to MenuPresenter with the menu
		/// as sender.
		/// </summary>
		private TreeSizeContextMenu treeSizeContextMenu;
		private TextBox textBox1;
		/// <summary>
		/// About page holding the labels, the two link labels and the picture box.
		/// </summary>
		private TabPage tabPage4;
		private PictureBox pictureBox1;
		private Label label1;
		private Label label2;
		/// <summary>
		/// Its click is handled by DetailsPresenter.OpenCysarenUrl; linkLabel2 goes to
		/// SendMailtoCysaren.
		/// </summary>
		private LinkLabel linkLabel1;
		private Label label3;
		private LinkLabel linkLabel2;
		private Label label4;


		// TreeSize Presenter and Stuff:
		private TreeSizeTreeViewPresenter m_TreeSizePresenter;
		/// <summary>
		/// One instance is shared by every option menu item and by the exit, default-settings and
		/// save handlers.
		/// </summary>
		private SettingsPresenter m_SettingsPresenter;
		/// <summary>
		/// Created without a view reference, unlike the other three presenters.
		/// </summary>
		private MenuPresenter m_MenuPresenter;
		private DetailsPresenter m_DetailsPresenter;


		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets Form release the
		/// rest.
		/// </summary>
		protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds every control, menu and event hookup. The SettingsPresenter, ViewType, UnitType
        /// and Decimals values set here on the option items are overwritten by
        /// InitializeMenuSettings, which the constructor runs afterwards.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.imageList1 = new ImageList();
			this.mainMenu1 = new MainMenu();
			this.menuItem1 = new MenuItem();
			this.menuItem_SortBy = new Cysaren.TreeSize.TreeSizeMenuItem();
			this.menuItem_SortBySize = new Cysaren.TreeSize.TreeSizeMenuItemSort();
			this.menuItem_SortByName = new Cysaren.TreeSize.TreeSizeMenuItemSort();
			this.menuItem_SortByNumberOfFiles = new Cysaren.TreeSize.TreeSizeMenuItemSort();
			this.menuItem_Display = new Cysaren.TreeSize.TreeSizeMenuItem();
			this.menuItem_DisplaySize = new Cysaren.TreeSize.TreeSizeMenuItemDisplay();
			this.menuItem_DisplaySizeOnDisc = new Cysaren.TreeSize.TreeSizeMenuItemDisplay();
			this.menuItem_DisplayPercent = new Cysaren.TreeSize.TreeSizeMenuItemDisplay();
			this.menuItem_DisplayNumberOfFiles = new Cysaren.TreeSize.TreeSizeMenuItemDisplay();
			this.menuItem_Unit = new Cysaren.TreeSize.TreeSizeMenuItem();
			this.menuItem_UnitByte = new Cysaren.TreeSize.TreeSizeMenuItemUnitType();
			this.menuItem_UnitKilo = new Cysaren.TreeSize.TreeSizeMenuItemUnitType();
			this.menuItem_UnitMega = new Cysaren.TreeSize.TreeSizeMenuItemUnitType();
			this.menuItem_UnitGiga = new Cysaren.TreeSize.TreeSizeMenuItemUnitType();
			this.menuItem_UnitMixed = new Cysaren.TreeSize.TreeSizeMenuItemUnitType();
			this.menuItem_DecimalPlaces = new Cysaren.TreeSize.TreeSizeMenuItem();
			this.menuItem_DecimalPlacesZero = new Cysaren.TreeSize.TreeSizeMenuItemDecimals();
			this.menuItem_DecimalPlacesOne = new Cysaren.TreeSize.TreeSizeMenuItemDecimals();
			this.menuItem_DecimalPlacesTwo = new Cysaren.TreeSize.TreeSizeMenuItemDecimals();
			this.menuItem_DecimalPlacesThree = new Cysaren.TreeSize.TreeSizeMenuItemDecimals();
			this.menuItem_DefaultSettings = new Cysaren.TreeSize.TreeSizeMenuItem();
			this.menuItem_Exit = new MenuItem();
			this.tabControl1 = new TabControl();
			this.tabPage1 = new TabPage();
			this.treeSizeTreeView1 = new Cysaren.TreeSize.TreeSizeTreeView();
			this.treeSizeContextMenu = new Cysaren.TreeSize.TreeSizeContextMenu();
			this.tabPage2 = new TabPage();
			this.listView1 = new Cysaren.TreeSize.TreeSizeLineListView();
			this.tabPage4 = new TabPage();
			this.label4 = new Label();
			this.label3 = new Label();
			this.linkLabel2 = new LinkLabel();
			this.linkLabel1 = new LinkLabel();
			this.label2 = new Label();
			this.label1 = new Label();
			this.pictureBox1 = new PictureBox();
			this.textBox1 = new TextBox();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.Images.Clear();
			this.imageList1.Images.Add(((Icon)(resources.GetObject("resource"))));
			this.imageList1.Images.Add(((Icon)(resources.GetObject("resource1"))));
			this.imageList1.Images.Add(((Icon)(resources.GetObject("resource2"))));
			this.imageList1.Images.Add(((Icon)(resources.GetObject("resource3"))));
			this.imageList1.Images.Add(((Icon)(resources.GetObject("resource4"))));
			this.imageList1.Images.Add(((Icon)(resources.GetObject("resource5"))));
			this.imageList1.Images.Add(((Image)(resources.GetObject("resource6"))));
			this.imageList1.Images.Add(((Icon)(resources.GetObject("resource7"))));
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem_Exit);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItem_SortBy);
			this.menuItem1.MenuItems.Add(this.menuItem_Display);
			this.menuItem1.MenuItems.Add(this.menuItem_Unit);
			this.menuItem1.MenuItems.Add(this.menuItem_DecimalPlaces);
			this.menuItem1.MenuItems.Add(this.menuItem_DefaultSettings);
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// menuItem_SortBy
			// 
			this.menuItem_SortBy.IsSingleCheckMode = true;
			this.menuItem_SortBy.MenuItems.Add(this.menuItem_SortBySize);
			this.menuItem_SortBy.MenuItems.Add(this.menuItem_SortByName);
			this.menuItem_SortBy.MenuItems.Add(this.menuItem_SortByNumberOfFiles);
			resources.ApplyResources(this.menuItem_SortBy, "menuItem_SortBy");
			// 
			// menuItem_SortBySize
			// 
			this.menuItem_SortBySize.IsSingleCheckMode = true;
			this.menuItem_SortBySize.SettingsPresenter = null;
			this.menuItem_SortBySize.SortDirection = Cysaren.TreeSize.SortDirection.Ascending;
			resources.ApplyResources(this.menuItem_SortBySize, "menuItem_SortBySize");
			this.menuItem_SortBySize.ViewType = Cysaren.TreeSize.ViewType.Allocated;
			// 
			// menuItem_SortByName
			// 
			this.menuItem_SortByName.IsSingleCheckMode = true;
			this.menuItem_SortByName.SettingsPresenter = null;
			this.menuItem_SortByName.SortDirection = Cysaren.TreeSize.SortDirection.Ascending;
			resources.ApplyResources(this.menuItem_SortByName, "menuItem_SortByName");
			this.menuItem_SortByName.ViewType = Cysaren.TreeSize.ViewType.Allocated;
			// 
			// menuItem_SortByNumberOfFiles
			// 
			this.menuItem_SortByNumberOfFiles.IsSingleCheckMode = true;
			this.menuItem_SortByNumberOfFiles.SettingsPresenter = null;
			this.menuItem_SortByNumberOfFiles.SortDirection = Cysaren.TreeSize.SortDirection.Ascending;
			resources.ApplyResources(this.menuItem_SortByNumberOfFiles, "menuItem_SortByNumberOfFiles");
			this.menuItem_SortByNumberOfFiles.ViewType = Cysaren.TreeSize.ViewType.Files;
			// 
			// menuItem_Display
			// 
			this.menuItem_Display.IsSingleCheckMode = true;
			this.menuItem_Display.MenuItems.Add(this.menuItem_DisplaySize);
			this.menuItem_Display.MenuItems.Add(this.menuItem_DisplaySizeOnDisc);
			this.menuItem_Display.MenuItems.Add(this.menuItem_DisplayPercent);
			this.menuItem_Display.MenuItems.Add(this.menuItem_DisplayNumberOfFiles);
			resources.ApplyResources(this.menuItem_Display, "menuItem_Display");
			// 
			// menuItem_DisplaySize
			// 
			this.menuItem_DisplaySize.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
			this.menuItem_DisplaySize.IsSingleCheckMode = true;
			this.menuItem_DisplaySize.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DisplaySize, "menuItem_DisplaySize");
			// 
			// menuItem_DisplaySizeOnDisc
			// 
			this.menuItem_DisplaySizeOnDisc.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
			this.menuItem_DisplaySizeOnDisc.IsSingleCheckMode = true;
			this.menuItem_DisplaySizeOnDisc.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DisplaySizeOnDisc, "menuItem_DisplaySizeOnDisc");
			// 
			// menuItem_DisplayPercent
			// 
			this.menuItem_DisplayPercent.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
			this.menuItem_DisplayPercent.IsSingleCheckMode = true;
			this.menuItem_DisplayPercent.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DisplayPercent, "menuItem_DisplayPercent");
			// 
			// menuItem_DisplayNumberOfFiles
			// 
			this.menuItem_DisplayNumberOfFiles.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
			this.menuItem_DisplayNumberOfFiles.IsSingleCheckMode = true;
			this.menuItem_DisplayNumberOfFiles.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DisplayNumberOfFiles, "menuItem_DisplayNumberOfFiles");
			// 
			// menuItem_Unit
			// 
			this.menuItem_Unit.IsSingleCheckMode = true;
			this.menuItem_Unit.MenuItems.Add(this.menuItem_UnitByte);
			this.menuItem_Unit.MenuItems.Add(this.menuItem_UnitKilo);
			this.menuItem_Unit.MenuItems.Add(this.menuItem_UnitMega);
			this.menuItem_Unit.MenuItems.Add(this.menuItem_UnitGiga);
			this.menuItem_Unit.MenuItems.Add(this.menuItem_UnitMixed);
			resources.ApplyResources(this.menuItem_Unit, "menuItem_Unit");
			// 
			// menuItem_UnitByte
			// 
			this.menuItem_UnitByte.IsSingleCheckMode = true;
			this.menuItem_UnitByte.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_UnitByte, "menuItem_UnitByte");
			this.menuItem_UnitByte.UnitType = Cysaren.TreeSize.UnitType.Byte;
			// 
			// menuItem_UnitKilo
			// 
			this.menuItem_UnitKilo.IsSingleCheckMode = true;
			this.menuItem_UnitKilo.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_UnitKilo, "menuItem_UnitKilo");
			this.menuItem_UnitKilo.UnitType = Cysaren.TreeSize.UnitType.Byte;
			// 
			// menuItem_UnitMega
			// 
			this.menuItem_UnitMega.IsSingleCheckMode = true;
			this.menuItem_UnitMega.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_UnitMega, "menuItem_UnitMega");
			this.menuItem_UnitMega.UnitType = Cysaren.TreeSize.UnitType.Byte;
			// 
			// menuItem_UnitGiga
			// 
			this.menuItem_UnitGiga.IsSingleCheckMode = true;
			this.menuItem_UnitGiga.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_UnitGiga, "menuItem_UnitGiga");
			this.menuItem_UnitGiga.UnitType = Cysaren.TreeSize.UnitType.Byte;
			// 
			// menuItem_UnitMixed
			// 
			this.menuItem_UnitMixed.IsSingleCheckMode = true;
			this.menuItem_UnitMixed.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_UnitMixed, "menuItem_UnitMixed");
			this.menuItem_UnitMixed.UnitType = Cysaren.TreeSize.UnitType.Byte;
			// 
			// menuItem_DecimalPlaces
			// 
			this.menuItem_DecimalPlaces.IsSingleCheckMode = true;
			this.menuItem_DecimalPlaces.MenuItems.Add(this.menuItem_DecimalPlacesZero);
			this.menuItem_DecimalPlaces.MenuItems.Add(this.menuItem_DecimalPlacesOne);
			this.menuItem_DecimalPlaces.MenuItems.Add(this.menuItem_DecimalPlacesTwo);
			this.menuItem_DecimalPlaces.MenuItems.Add(this.menuItem_DecimalPlacesThree);
			resources.ApplyResources(this.menuItem_DecimalPlaces, "menuItem_DecimalPlaces");
			// 
			// menuItem_DecimalPlacesZero
			// 
			this.menuItem_DecimalPlacesZero.Decimals = 0;
			this.menuItem_DecimalPlacesZero.IsSingleCheckMode = true;
			this.menuItem_DecimalPlacesZero.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DecimalPlacesZero, "menuItem_DecimalPlacesZero");
			// 
			// menuItem_DecimalPlacesOne
			// 
			this.menuItem_DecimalPlacesOne.Decimals = 0;
			this.menuItem_DecimalPlacesOne.IsSingleCheckMode = true;
			this.menuItem_DecimalPlacesOne.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DecimalPlacesOne, "menuItem_DecimalPlacesOne");
			// 
			// menuItem_DecimalPlacesTwo
			// 
			this.menuItem_DecimalPlacesTwo.Decimals = 0;
			this.menuItem_DecimalPlacesTwo.IsSingleCheckMode = true;
			this.menuItem_DecimalPlacesTwo.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DecimalPlacesTwo, "menuItem_DecimalPlacesTwo");
			// 
			// menuItem_DecimalPlacesThree
			// 
			this.menuItem_DecimalPlacesThree.Decimals = 0;
			this.menuItem_DecimalPlacesThree.IsSingleCheckMode = true;
			this.menuItem_DecimalPlacesThree.SettingsPresenter = null;
			resources.ApplyResources(this.menuItem_DecimalPlacesThree, "menuItem_DecimalPlacesThree");
			// 
			// menuItem_DefaultSettings
			// 
			this.menuItem_DefaultSettings.IsSingleCheckMode = true;
			resources.ApplyResources(this.menuItem_DefaultSettings, "menuItem_DefaultSettings");
			this.menuItem_DefaultSettings.Click += new EventHandler(this.menuItem_DefaultSettings_Click);
			// 
			// menuItem_Exit
			// 
			resources.ApplyResources(this.menuItem_Exit, "menuItem_Exit");
			this.menuItem_Exit.Click += new EventHandler(this.menuItem_Exit_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage4);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.GotFocus += new EventHandler(this.tabControl1_GotFocus);
			this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.treeSizeTreeView1);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			// 
			// treeSizeTreeView1
			// 
			this.treeSizeTreeView1.ContextMenu = this.treeSizeContextMenu;
			resources.ApplyResources(this.treeSizeTreeView1, "treeSizeTreeView1");
			this.treeSizeTreeView1.ImageList = this.imageList1;
			this.treeSizeTreeView1.Name = "treeSizeTreeView1";
			this.treeSizeTreeView1.PathSeparator = "\\";
			this.treeSizeTreeView1.ShowLines = false;
			this.treeSizeTreeView1.ShowRootLines = false;
			this.treeSizeTreeView1.Sorted = false;
			this.treeSizeTreeView1.Sorting = Cysaren.TreeSize.SortDirection.Ascending;
			this.treeSizeTreeView1.BeforeExpand += new TreeViewCancelEventHandler(this.treeSizeTreeView1_BeforeExpand);
			this.treeSizeTreeView1.AfterSelect += new TreeViewEventHandler(this.treeSizeTreeView1_AfterSelect);
			this.treeSizeTreeView1.KeyDown += new KeyEventHandler(this.treeSizeTreeView1_KeyDown);
			// 
			// treeSizeContextMenu
			// 
			this.treeSizeContextMenu.Popup += new EventHandler(this.contextMenu_Popup);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.listView1);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			// 
			// listView1
			// 
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.HeaderStyle = ColumnHeaderStyle.None;
			this.listView1.Name = "listView1";
			this.listView1.View = View.Details;
			// 
			// tabPage4
			// 
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Controls.Add(this.label4);
			this.tabPage4.Controls.Add(this.label3);
			this.tabPage4.Controls.Add(this.linkLabel2);
			this.tabPage4.Controls.Add(this.linkLabel1);
			this.tabPage4.Controls.Add(this.label2);
			this.tabPage4.Controls.Add(this.label1);
			this.tabPage4.Controls.Add(this.pictureBox1);
			this.tabPage4.Name = "tabPage4";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// linkLabel2
			// 
			resources.ApplyResources(this.linkLabel2, "linkLabel2");
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Click += new EventHandler(this.linkLabel2_Click);
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Click += new EventHandler(this.linkLabel1_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			// 
			// textBox1
			// 
			this.textBox1.BackColor = Color.White;
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.BackColor = Color.Gainsboro;
			this.Controls.Add(this.tabControl1);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Deactivate += new EventHandler(this.MainForm_Deactivate);
			this.Closing += new CancelEventHandler(this.MainForm_Closing);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.ResumeLayout(false);
        }
        #endregion

        #region Startup and load functions

        /// <summary>
        /// The order is required: settings are loaded before CheckMenus reads them, controls exist
        /// before presenters take this view, and presenters exist before the menu items are given
        /// SettingsPresenter, which their click handlers call.
        /// </summary>
        public MainForm()
        {
            GlobalSettings.Load();
            InitializeComponent();
            InitializePresenters();
            InitializeMenus();
        }

        // ------- Private Properties ------

        private TreeSizeTreeViewPresenter TreeViewPresenter
        {
            get { return this.m_TreeSizePresenter; }
            set { this.m_TreeSizePresenter = value; }
        }

        private SettingsPresenter SettingsPresenter
        {
            get { return this.m_SettingsPresenter; }
            set { this.m_SettingsPresenter = value; }
        }

        private MenuPresenter MenuPresenter
        {
            get { return this.m_MenuPresenter; }
            set { this.m_MenuPresenter = value; }
        }

        private DetailsPresenter DetailsPresenter
        {
            get { return this.m_DetailsPresenter; }
            set { this.m_DetailsPresenter = value; }
        }

        #endregion

        #region Event handlers

        private void treeSizeTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only tree nodes of type TreeSizeTreeNode are passed to the presenter; other node
            // types are ignored.
            if (e.Node is TreeSizeTreeNode)
            {
                TreeViewPresenter.AfterSelect();
            }
        }

        private void treeSizeTreeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void treeSizeTreeView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Forwards every key; the presenter acts only on Enter, toggling the selected node.
            TreeViewPresenter.KeyDown(e.KeyCode);
        }

        private void menuItem_Exit_Click(object sender, EventArgs e)
        {
            this.SettingsPresenter.Exit();
        }

        private void menuItem_Refresh_Click(object sender, EventArgs e)
        {
            TreeViewPresenter.RefreshAllRoots();
        }

        private void menuItem_DefaultSettings_Click(object sender, EventArgs e)
        {
            // CheckMenus re-reads GlobalSettings afterwards so the checkmarks are updated after
            // the load.
            this.SettingsPresenter.LoadDefaultSettings();
            CheckMenus();
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            // Settings are saved whenever the window loses activation as well as on closing, so
            // the current choices are stored even without a normal close.
            this.SettingsPresenter.SaveCurrentSettings();
        }

        private void MainForm_Closing(object sender, CancelEventArgs e)
        {
            this.SettingsPresenter.SaveCurrentSettings();
        }

        private void contextMenu_Popup(object sender, EventArgs e)
        {
            MenuPresenter.ContextMenuPopup(sender);
        }

        private void tabControl1_GotFocus(object sender, EventArgs e)
        {
            // Pending window messages are processed before the scan starts. InitializeFirstScan
            // only scans on its first call, so later focus events do nothing more.
            Application.DoEvents();
            TreeViewPresenter.InitializeFirstScan(GlobalSettings.RootPath);
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Passes the tab control itself so the presenter can read which page is now selected.
            this.DetailsPresenter.ShowDetails((TabControl)sender);
        }

        private void linkLabel1_Click(object sender, EventArgs e)
        {
            DetailsPresenter.OpenCysarenUrl();
        }

        private void linkLabel2_Click(object sender, EventArgs e)
        {
            DetailsPresenter.SendMailtoCysaren();
        }

        #endregion

        #region Initialization of presenters and menus

        /// <summary>
        /// The tree, settings and details presenters get this form as their view; they must be
        /// created after InitializeComponent because the view properties return its controls.
        /// </summary>
        private void InitializePresenters()
        {
            TreeViewPresenter = new TreeSizeTreeViewPresenter(this);
            this.SettingsPresenter = new SettingsPresenter(this);
            this.MenuPresenter = new MenuPresenter();
            this.DetailsPresenter = new DetailsPresenter(this);
        }

        private void InitializeMenus()
        {
            InitializeMenuSettings();
            CheckMenus();
        }

        /// <summary>
        /// Wires every option item to the shared SettingsPresenter and sets the value it applies
        /// when clicked. For example, sorting by name is Descending, while size and file count are
        /// Ascending.
        /// </summary>
        private void InitializeMenuSettings()
        {
            // ----- Sort Menu ------
            menuItem_SortByName.SettingsPresenter = this.SettingsPresenter;
            menuItem_SortByName.ViewType = ViewType.Name;
            menuItem_SortByName.SortDirection = SortDirection.Descending;
            menuItem_SortBySize.SettingsPresenter = this.SettingsPresenter;
            menuItem_SortBySize.ViewType = ViewType.Allocated;
            menuItem_SortBySize.SortDirection = SortDirection.Ascending;
            menuItem_SortByNumberOfFiles.SettingsPresenter = this.SettingsPresenter;
            menuItem_SortByNumberOfFiles.ViewType = ViewType.Files;
            menuItem_SortByNumberOfFiles.SortDirection = SortDirection.Ascending;

            // ----- Size Unit Type Menu ------
            menuItem_UnitByte.SettingsPresenter = this.SettingsPresenter;
            menuItem_UnitByte.UnitType = UnitType.Byte;
            menuItem_UnitKilo.SettingsPresenter = this.SettingsPresenter;
            menuItem_UnitKilo.UnitType = UnitType.Kilo;
            menuItem_UnitMega.SettingsPresenter = this.SettingsPresenter;
            menuItem_UnitMega.UnitType = UnitType.Mega;
            menuItem_UnitGiga.SettingsPresenter = this.SettingsPresenter;
            menuItem_UnitGiga.UnitType = UnitType.Giga;
            menuItem_UnitMixed.SettingsPresenter = this.SettingsPresenter;
            menuItem_UnitMixed.UnitType = UnitType.Mixed;

            // ----- Display Menu ------
            menuItem_DisplaySize.SettingsPresenter = this.SettingsPresenter;
            menuItem_DisplaySize.DisplayPrefix = ViewType.Size;
            menuItem_DisplaySizeOnDisc.SettingsPresenter = this.SettingsPresenter;
            menuItem_DisplaySizeOnDisc.DisplayPrefix = ViewType.Allocated;
            menuItem_DisplayPercent.SettingsPresenter = this.SettingsPresenter;
            menuItem_DisplayPercent.DisplayPrefix = ViewType.Percent;
            menuItem_DisplayNumberOfFiles.SettingsPresenter = this.SettingsPresenter;
            menuItem_DisplayNumberOfFiles.DisplayPrefix = ViewType.Files;

            // ----- Decimal Places Menu ------
            menuItem_DecimalPlacesZero.SettingsPresenter = this.SettingsPresenter;
            menuItem_DecimalPlacesZero.Decimals = 0;
            menuItem_DecimalPlacesOne.SettingsPresenter = this.SettingsPresenter;
            menuItem_DecimalPlacesOne.Decimals = 1;
            menuItem_DecimalPlacesTwo.SettingsPresenter = this.SettingsPresenter;
            menuItem_DecimalPlacesTwo.Decimals = 2;
            menuItem_DecimalPlacesThree.SettingsPresenter = this.SettingsPresenter;
            menuItem_DecimalPlacesThree.Decimals = 3;
        }

        /// <summary>
        /// Each of the four helpers checks the item matching the current GlobalSettings value; a
        /// value without a matching item leaves that menu unchanged.
        /// </summary>
        private void CheckMenus()
        {
            InitializeSortMenu();
            InitializeUnitTypeMenu();
            InitializeDecimalsMenu();
            InitializeDisplaysMenu();
        }

        private void InitializeSortMenu()
        {
            TreeSizeMenuItem tItem;
            // A SortBy of ViewType.Size or Percent has no case here, so it falls to default and
            // nothing is checked.
            switch (GlobalSettings.SortBy)
            {
                case ViewType.Name:
                    tItem = menuItem_SortByName;
                    break;
                case ViewType.Allocated:
                    tItem = menuItem_SortBySize;
                    break;
                case ViewType.Files:
                    tItem = menuItem_SortByNumberOfFiles;
                    break;
                default:
                    tItem = null;
                    break;
            }
            if (tItem != null)
            {
                tItem.CheckCurrent();
            }
        }

        private void InitializeUnitTypeMenu()
        {
            TreeSizeMenuItem tItem;
            switch (GlobalSettings.DisplayUnitType)
            {
                case UnitType.Byte:
                    tItem = menuItem_UnitByte;
                    break;
                case UnitType.Kilo:
                    tItem = menuItem_UnitKilo;
                    break;
                case UnitType.Mega:
                    tItem = menuItem_UnitMega;
                    break;
                case UnitType.Giga:
                    tItem = menuItem_UnitGiga;
                    break;
                case UnitType.Mixed:
                    tItem = menuItem_UnitMixed;
                    break;
                default:
                    tItem = null;
                    break;
            }
            if (tItem != null)
            {
                tItem.CheckCurrent();
            }
        }

        private void InitializeDecimalsMenu()
        {
            TreeSizeMenuItem tItem;
            // For example, DecimalPlaces 2 checks menuItem_DecimalPlacesTwo, while 4 or -1 match
            // no case and leave the menu as it was.
            switch (GlobalSettings.DecimalPlaces)
            {
                case 0:
                    tItem = menuItem_DecimalPlacesZero;
                    break;
                case 1:
                    tItem = menuItem_DecimalPlacesOne;
                    break;
                case 2:
                    tItem = menuItem_DecimalPlacesTwo;
                    break;
                case 3:
                    tItem = menuItem_DecimalPlacesThree;
                    break;
                default:
                    tItem = null;
                    break;
            }
            if (tItem != null)
            {
                tItem.CheckCurrent();
            }
        }

        private void InitializeDisplaysMenu()
        {
            TreeSizeMenuItem tItem;
            switch (GlobalSettings.DisplayViewType)
            {
                // ViewType.Size maps to the plain size item and ViewType.Allocated to the
                // size-on-disc item.
                case ViewType.Size:
                    tItem = menuItem_DisplaySize;
                    break;
                case ViewType.Allocated:
                    tItem = menuItem_DisplaySizeOnDisc;
                    break;
                case ViewType.Files:
                    tItem = menuItem_DisplayNumberOfFiles;
                    break;
                case ViewType.Percent:
                    tItem = menuItem_DisplayPercent;
                    break;
                default:
                    tItem = null;
                    break;
            }
            if (tItem != null)
            {
                tItem.CheckCurrent();
            }
        }

        #endregion

        #region Public Properties

        // IDetailsView:
        public IDetailsView DetailsView
        {
            // The details list view serves as the IDetailsView that presenters use to show an
            // entry.
            get { return listView1; }
        }

        // ITreeSizeView:
        public TreeSizeTreeView TreeView
        {
            get { return this.treeSizeTreeView1; }
        }

        /// <summary>
        /// Explicit interface member that lets presenters close the window through ITreeSizeView;
        /// it forwards to Form.Close, so the Closing handler still saves settings.
        /// </summary>
        void ITreeSizeView.Close()
        {
            this.Close();
        }

        #endregion
    }
}
