/*
 * Main window with five tabs: a tree view, a details list, a top list and two information pages,
 * plus a menu of display settings and a shared context menu. The constructor must run its steps in
 * order: InitializeComponent creates every control, InitializePresenters hands the form to the
 * presenters, and InitializeMenus comes last. It needs both the menu items and SettingsPresenter
 * to exist, and it checks the items that match GlobalSettings. Control events are passed on to the
 * presenters, which reach back into the form through the ITreeSizeView and IWMForm members.
 * Settings are saved each time the form is deactivated or is closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Cysaren.TreeSize.GUI
{
  /// <summary>
  /// Zusammfassende Beschreibung für TreeSizeMobile.
  /// </summary>
  public class MainForm : System.Windows.Forms.Form, ITreeSizeView, IWMForm
  {
    #region Fields
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.ImageList imageList1;

    /// <summary>
    /// The presenters are all created in InitializePresenters and are held for the form's lifetime.
    /// Handlers use them without null checks, so no event may fire before the constructor has run
    /// InitializePresenters.
    /// </summary>
    private TreeSizeTreeViewPresenter m_TreeViewPresenter;
    private TopXXXListPresenter m_TopXXXListPresenter;
    private SettingsPresenter m_SettingsPresenter;
    private MenuPresenter m_MenuPresenter;
    private DetailsPresenter m_DetailsPresenter;
    private WMSpecificPresenter m_WMSpecificPresenter;

    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItem1;

    /// <summary>
    /// The settings menu items are created in InitializeComponent, but their SettingsPresenter and
    /// values are only assigned in InitializeMenuSettings.
    /// </summary>
    private TreeSizeMenuItem menuItem_SortBy;
    private TreeSizeMenuItemSort menuItem_SortBySize;
    private TreeSizeMenuItemSort menuItem_SortByName;
    private TreeSizeMenuItemSort menuItem_SortByNumberOfFiles;

    private TreeSizeMenuItem menuItem_Display;
    private TreeSizeMenuItemDisplay menuItem_DisplaySize;
    private TreeSizeMenuItemDisplay menuItem_DisplaySizeOnDisc;
    private TreeSizeMenuItemDisplay menuItem_DisplayPercent;
    private TreeSizeMenuItemDisplay menuItem_DisplayNumberOfFiles;

    private System.Windows.Forms.MenuItem menuItem_Exit;

    private TreeSizeMenuItem menuItem_Unit;
    private TreeSizeMenuItemUnitType menuItem_UnitByte;
    private TreeSizeMenuItemUnitType menuItem_UnitKilo;
    private TreeSizeMenuItemUnitType menuItem_UnitMega;
    private TreeSizeMenuItemUnitType menuItem_UnitGiga;
    private TreeSizeMenuItem menuItem_DecimalPlaces;
    private TreeSizeMenuItemDecimals menuItem_DecimalPlacesZero;
    private TreeSizeMenuItemDecimals menuItem_DecimalPlacesOne;
    private TreeSizeMenuItemDecimals menuItem_DecimalPlacesTwo;
    private TreeSizeMenuItemDecimals menuItem_DecimalPlacesThree;
    private TreeSizeMenuItemUnitType menuItem_UnitMixed;

    private TreeSizeMenuItem menuItem_DefaultSettings;
    private TreeSizeContextMenu treeSizeContextMenu;
    private TextBox textBox1;
    /// <summary>
    /// Windows CE soft input panel, exposed to presenters through the InputPanel property.
    /// </summary>
    private InputPanel m_InputPanel;
    private Label label14;
    private LinkLabel linkLabel3;
    private TabPage tabPage_TreeSizePro;
    private Panel panelTreeSizeDescription;
    private Label TreeSize_Intro;
    private Label TreeSize_Name;
    private Label TreeSize_Description;
    private PictureBox Windows7CompatibleLogo;
    private Label Discount_Percentage;
    private Label Discount_Code;
    private Label Discount_Additional;
    private Panel panelTreeSizeWebsite;
    private Label linkDescription;
    private LinkLabel linkLabelTreeSize;
    private Label label13;
    private TabPage tabPage_About;
    private Panel panelMiddleContainer;
    private Label labelCompany;
    private LinkLabel linkLabelCompany;
    private Label labelVersion;
    private Label labelApplicationName;
    private Panel panelContact;
    private LinkLabel linkLabelProduct;
    private Label labelEmailCaption;
    private PictureBox cysarenLogoPictureBox;
    private TabPage tabPage_Details;
    private TreeSizeLineListView listView1;
    private TabPage tabPage_TreeView;
    private TreeSizeTreeView treeSizeTreeView1;
    private TabControl tabControl1;
    private TabPage tabPage_TopXXXList;
    private TopXXXListView topXXXListView;
    #endregion

    #region Construction
    public MainForm()
    {
      //
      // Erforderlich für die Windows Form-Designerunterstützung
      //
      InitializeComponent();

      // Must follow InitializeComponent, because WMSpecificPresenter is given tabControl1, which
      // only exists after the designer code runs.
      InitializePresenters();

      this.SuspendLayout();
      InitializeMenus();
    }
    #endregion

    #region Properties
    /// <summary>
    /// Private wrappers over the presenter fields, so handlers and setup code go through one
    /// accessor per presenter.
    /// </summary>
    private DetailsPresenter DetailsPresenter
    {
      get { return m_DetailsPresenter; }
      set { m_DetailsPresenter = value; }
    }
    private MenuPresenter MenuPresenter
    {
      get { return m_MenuPresenter; }
      set { m_MenuPresenter = value; }
    }
    private SettingsPresenter SettingsPresenter
    {
      get { return m_SettingsPresenter; }
      set { m_SettingsPresenter = value; }
    }
    private TreeSizeTreeViewPresenter TreeViewPresenter
    {
      get { return m_TreeViewPresenter; }
      set { m_TreeViewPresenter = value; }
    }
    private TopXXXListPresenter TopXXXListPresenter
    {
      get { return m_TopXXXListPresenter; }
      set { m_TopXXXListPresenter = value; }
    }
    private WMSpecificPresenter WMSpecificPresenter
    {
      get { return m_WMSpecificPresenter; }
      set { m_WMSpecificPresenter = value; }
    }
    #endregion

    #region Event Handling
    private void treeSizeTreeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
    }

    private void treeSizeTreeView1_KeyDown(object sender, KeyEventArgs e)
    {
      // Only the key code is passed on, so the presenter cannot see modifier or handled state from
      // the event.
      TreeViewPresenter.KeyDown(e.KeyCode);
    }

    private void treeSizeTreeView1_LostFocus(object sender, EventArgs e)
    {
      TreeViewPresenter.LostFocus();
    }
    
    private void topXXXListView_GotFocus(object sender, EventArgs e)
    {
      TopXXXListPresenter.GotFocus();
    }

    private void topXXXListView_LostFocus(object sender, EventArgs e)
    {
      // When the top list loses focus, the presenter is asked to show details, presumably for the
      // current selection; the tree view's equivalent goes to TreeViewPresenter.LostFocus instead.
      TopXXXListPresenter.ShowDetails();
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
      this.SettingsPresenter.LoadDefaultSettings();
      // Re-reads GlobalSettings into the menu check marks, so the menus show whatever
      // LoadDefaultSettings left there rather than the previous choices.
      CheckMenus();
    }

    private void MainForm_Deactivate(object sender, EventArgs e)
    {
      // Saving here as well as on Closing stores settings each time the window loses activation,
      // not only on a normal close.
      this.SettingsPresenter.SaveCurrentSettings();
    }

    private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      this.SettingsPresenter.SaveCurrentSettings();
    }

    private void contextMenu_Popup(object sender, EventArgs e)
    {
      // The same context menu serves both the tree view and the top list, so the sender is passed
      // so the presenter can decide what to show.
      MenuPresenter.ContextMenuPopup(sender);
    }
  
    private void tabControl1_GotFocus(object sender, EventArgs e)
    {
      // Lets queued window messages, such as painting, be processed before the first scan starts
      // on this thread. This handler runs on every focus gain, and it passes
      // GlobalSettings.RootPath each time.
      Application.DoEvents();
      TreeViewPresenter.InitializeFirstScan(GlobalSettings.RootPath);
    }
    
    private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
      TabControl theControl = sender as TabControl;
      // Only the tree and top-list pages have their control focused. Each holds exactly one
      // control, so Controls[0] is the tree view or the top list. Focusing it raises that
      // control's GotFocus, so switching to the top list calls TopXXXListPresenter.GotFocus.
      TabPage theCurrentSelectedPage = theControl.TabPages[theControl.SelectedIndex];
      if (theCurrentSelectedPage.Equals(tabPage_TopXXXList) || theCurrentSelectedPage.Equals(tabPage_TreeView))
      {
        theCurrentSelectedPage.Controls[0].Focus();
      }
    }

    private void linkLabel1_Click(object sender, EventArgs e)
    {
      // Wired to linkLabelCompany's Click; it opens the same resource URL as the logo picture box.
      DetailsPresenter.OpenUrl(Properties.Resources.Url_Cysaren);
    }

    private void linkLabel2_Click(object sender, EventArgs e)
    {
      // Wired to linkLabelProduct's Click.
      DetailsPresenter.SendMailtoCysaren();
    }
    #endregion

    #region Initialization
    private void InitializePresenters()
    {
      TreeViewPresenter = new TreeSizeTreeViewPresenter(this);
      TopXXXListPresenter = new TopXXXListPresenter(this);
      SettingsPresenter = new SettingsPresenter(this);
      // MenuPresenter is the only presenter not given the form; it works only from the sender
      // passed to ContextMenuPopup.
      MenuPresenter = new MenuPresenter();
      DetailsPresenter = new DetailsPresenter(this);
      WMSpecificPresenter = new WMSpecificPresenter(this, tabControl1);
    }

    private void InitializeMenus()
    {
      InitializeMenuSettings();
      CheckMenus();
    }

    /// <summary>
    /// Binds each menu item to the shared SettingsPresenter and gives it the value it stands for.
    /// Sort items also get a direction: Name uses Descending, while Allocated and Files use
    /// Ascending. The "size" sort item sorts by Allocated.
    /// </summary>
    private void InitializeMenuSettings()
    {
      menuItem_SortByName.SettingsPresenter = SettingsPresenter;
      menuItem_SortByName.ViewType = ViewType.Name;
      menuItem_SortByName.SortDirection = SortDirection.Descending;
      menuItem_SortBySize.SettingsPresenter = SettingsPresenter;
      menuItem_SortBySize.ViewType = ViewType.Allocated;
      menuItem_SortBySize.SortDirection = SortDirection.Ascending;
      menuItem_SortByNumberOfFiles.SettingsPresenter = SettingsPresenter;
      menuItem_SortByNumberOfFiles.ViewType = ViewType.Files;
      menuItem_SortByNumberOfFiles.SortDirection = SortDirection.Ascending;
      menuItem_UnitByte.SettingsPresenter = SettingsPresenter;
      menuItem_UnitByte.UnitType = UnitType.Byte;
      menuItem_UnitKilo.SettingsPresenter = SettingsPresenter;
      menuItem_UnitKilo.UnitType = UnitType.Kilo;
      menuItem_UnitMega.SettingsPresenter = SettingsPresenter;
      menuItem_UnitMega.UnitType = UnitType.Mega;
      menuItem_UnitGiga.SettingsPresenter = SettingsPresenter;
      menuItem_UnitGiga.UnitType = UnitType.Giga;
      menuItem_UnitMixed.SettingsPresenter = SettingsPresenter;
      menuItem_UnitMixed.UnitType = UnitType.Mixed;
      menuItem_DisplaySize.SettingsPresenter = SettingsPresenter;
      menuItem_DisplaySize.DisplayPrefix = ViewType.Size;
      menuItem_DisplaySizeOnDisc.SettingsPresenter = SettingsPresenter;
      menuItem_DisplaySizeOnDisc.DisplayPrefix = ViewType.Allocated;
      menuItem_DisplayPercent.SettingsPresenter = SettingsPresenter;
      menuItem_DisplayPercent.DisplayPrefix = ViewType.Percent;
      menuItem_DisplayNumberOfFiles.SettingsPresenter = SettingsPresenter;
      menuItem_DisplayNumberOfFiles.DisplayPrefix = ViewType.Files;
      menuItem_DecimalPlacesZero.SettingsPresenter = SettingsPresenter;
      // Decimals items map 0 to 3 one to one; InitializeDecimalsMenu uses the same four values to
      // pick which item to check.
      menuItem_DecimalPlacesZero.Decimals = 0;
      menuItem_DecimalPlacesOne.SettingsPresenter = SettingsPresenter;
      menuItem_DecimalPlacesOne.Decimals = 1;
      menuItem_DecimalPlacesTwo.SettingsPresenter = SettingsPresenter;
      menuItem_DecimalPlacesTwo.Decimals = 2;
      menuItem_DecimalPlacesThree.SettingsPresenter = SettingsPresenter;
      menuItem_DecimalPlacesThree.Decimals = 3;
    }
    
    /// <summary>
    /// Each helper maps one GlobalSettings value to its menu item and calls CheckCurrent on it. A
    /// value outside a helper's cases leaves that menu's check marks unchanged.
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
      TreeSizeMenuItem menu = null;

      // ViewType.Size has no case here, so SortBy equal to Size, Percent or anything else leaves
      // the sort menu as it is.
      switch (GlobalSettings.SortBy)
      {
        case ViewType.Name:
          menu = this.menuItem_SortByName;
          break;
        case ViewType.Allocated:
          menu = this.menuItem_SortBySize;
          break;
        case ViewType.Files:
          menu = this.menuItem_SortByNumberOfFiles;
          break;
        default:
          break;
      }

      if (menu != null)
      {
        menu.CheckCurrent();
      }
    }

    private void InitializeUnitTypeMenu()
    {
      TreeSizeMenuItem menu = null;

      switch (GlobalSettings.DisplayUnitType)
      {
        case UnitType.Byte:
          menu = this.menuItem_UnitByte;
          break;
        case UnitType.Kilo:
          menu = this.menuItem_UnitKilo;
          break;
        case UnitType.Mega:
          menu = this.menuItem_UnitMega;
          break;
        case UnitType.Giga:
          menu = this.menuItem_UnitGiga;
          break;
        case UnitType.Mixed:
          menu = this.menuItem_UnitMixed;
          break;
        default:
          break;
      }

      if (menu != null)
      {
        menu.CheckCurrent();
      }
    }

    private void InitializeDecimalsMenu()
    {
      TreeSizeMenuItem menu = null;

      // For example, DecimalPlaces 2 checks menuItem_DecimalPlacesTwo, while 4 or -1 falls to
      // default and checks nothing.
      switch (GlobalSettings.DecimalPlaces)
      {
        case 0:
          menu = this.menuItem_DecimalPlacesZero;
          break;
        case 1:
          menu = this.menuItem_DecimalPlacesOne;
          break;
        case 2:
          menu = this.menuItem_DecimalPlacesTwo;
          break;
        case 3:
          menu = this.menuItem_DecimalPlacesThree;
          break;
        default:
          break;
      }

      if (menu != null)
      {
        menu.CheckCurrent();
      }
    }

    private void InitializeDisplaysMenu()
    {
      TreeSizeMenuItem menu = null;

      // Unlike the sort menu, this switch has a Size case; ViewType.Name is not handled and checks
      // nothing.
      switch (GlobalSettings.DisplayViewType)
      {
        case ViewType.Size:
          menu = this.menuItem_DisplaySize;
          break;
        case ViewType.Allocated:
          menu = this.menuItem_DisplaySizeOnDisc;
          break;
        case ViewType.Files:
          menu = this.menuItem_DisplayNumberOfFiles;
          break;
        case ViewType.Percent:
          menu = this.menuItem_DisplayPercent;
          break;
        default:
          break;
      }

      if (menu != null)
      {
        menu.CheckCurrent();
      }
    }
    #endregion

    #region ITreeSizeView Members
    /// <summary>
    /// listView1 is a TreeSizeLineListView, which the presenters reach only through the
    /// IDetailsView interface.
    /// </summary>
    public IDetailsView DetailsView
    {
      get { return listView1; }
    }
    public TreeSizeTreeView TreeView
    {
      get { return treeSizeTreeView1; }
    }
    public TopXXXListView TopXXXListView
    {
      get { return topXXXListView; }
    }
    public InputPanel InputPanel
    {
      get { return m_InputPanel; }
    }

    /// <summary>
    /// Implemented explicitly, so presenters can close the window through ITreeSizeView; closing
    /// raises Closing, which saves the settings.
    /// </summary>
    void ITreeSizeView.Close()
    {
      this.Close();
    }
    #endregion

    #region IWMForm Members
    /// <summary>
    /// Implemented explicitly, so a presenter holding only an IWMForm can suspend and resume the
    /// form's layout.
    /// </summary>
    void IWMForm.ResumeLayout()
    {
      this.ResumeLayout();
    }

    void IWMForm.SuspendLayout()
    {
      this.SuspendLayout();
    }
    #endregion

    private void MainForm_Resize(object sender, EventArgs e)
    {
      // The sender is the form itself, since only Resize is wired here. The tab control takes the
      // form's full outer Width and Height.
      Control theControl = sender as Control;
      if (theControl != null)
      {
        this.tabControl1.Width = theControl.Width;
        this.tabControl1.Height = theControl.Height;
      }
    }

    private void linkLabelTreeSize_Click(object sender, EventArgs e)
    {
      DetailsPresenter.OpenUrl(Properties.Resources.Url_TreeSize);
    }

    private void cysarenLogoPictureBox_Click(object sender, EventArgs e)
    {
      DetailsPresenter.OpenUrl(Properties.Resources.Url_Cysaren);
    }

    private void topXXXListView_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      // Passes the raw sender and event args, so the presenter reads the clicked column from
      // e.Column.
      this.TopXXXListPresenter.SortColumn(sender, e);
    }

    #region Vom Windows Form-Designer generierter Code
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung. 
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      imageList1 = new System.Windows.Forms.ImageList();
      mainMenu1 = new System.Windows.Forms.MainMenu();
      menuItem_Exit = new System.Windows.Forms.MenuItem();
      menuItem1 = new System.Windows.Forms.MenuItem();
      menuItem_SortBy = new Cysaren.TreeSize.GUI.TreeSizeMenuItem();
      menuItem_SortBySize = new Cysaren.TreeSize.GUI.TreeSizeMenuItemSort();
      menuItem_SortByName = new Cysaren.TreeSize.GUI.TreeSizeMenuItemSort();
      menuItem_SortByNumberOfFiles = new Cysaren.TreeSize.GUI.TreeSizeMenuItemSort();
      menuItem_Display = new Cysaren.TreeSize.GUI.TreeSizeMenuItem();
      menuItem_DisplaySize = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDisplay();
      menuItem_DisplaySizeOnDisc = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDisplay();
      menuItem_DisplayPercent = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDisplay();
      menuItem_DisplayNumberOfFiles = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDisplay();
      menuItem_Unit = new Cysaren.TreeSize.GUI.TreeSizeMenuItem();
      menuItem_UnitByte = new Cysaren.TreeSize.GUI.TreeSizeMenuItemUnitType();
      menuItem_UnitKilo = new Cysaren.TreeSize.GUI.TreeSizeMenuItemUnitType();
      menuItem_UnitMega = new Cysaren.TreeSize.GUI.TreeSizeMenuItemUnitType();
      menuItem_UnitGiga = new Cysaren.TreeSize.GUI.TreeSizeMenuItemUnitType();
      menuItem_UnitMixed = new Cysaren.TreeSize.GUI.TreeSizeMenuItemUnitType();
      menuItem_DecimalPlaces = new Cysaren.TreeSize.GUI.TreeSizeMenuItem();
      menuItem_DecimalPlacesZero = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDecimals();
      menuItem_DecimalPlacesOne = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDecimals();
      menuItem_DecimalPlacesTwo = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDecimals();
      menuItem_DecimalPlacesThree = new Cysaren.TreeSize.GUI.TreeSizeMenuItemDecimals();
      menuItem_DefaultSettings = new Cysaren.TreeSize.GUI.TreeSizeMenuItem();
      treeSizeContextMenu = new Cysaren.TreeSize.GUI.TreeSizeContextMenu();
      textBox1 = new System.Windows.Forms.TextBox();
      m_InputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
      label14 = new System.Windows.Forms.Label();
      linkLabel3 = new System.Windows.Forms.LinkLabel();
      tabPage_TreeSizePro = new System.Windows.Forms.TabPage();
      panelTreeSizeDescription = new System.Windows.Forms.Panel();
      TreeSize_Intro = new System.Windows.Forms.Label();
      TreeSize_Name = new System.Windows.Forms.Label();
      TreeSize_Description = new System.Windows.Forms.Label();
      Windows7CompatibleLogo = new System.Windows.Forms.PictureBox();
      Discount_Percentage = new System.Windows.Forms.Label();
      Discount_Code = new System.Windows.Forms.Label();
      Discount_Additional = new System.Windows.Forms.Label();
      panelTreeSizeWebsite = new System.Windows.Forms.Panel();
      linkDescription = new System.Windows.Forms.Label();
      linkLabelTreeSize = new System.Windows.Forms.LinkLabel();
      label13 = new System.Windows.Forms.Label();
      tabPage_About = new System.Windows.Forms.TabPage();
      panelMiddleContainer = new System.Windows.Forms.Panel();
      labelCompany = new System.Windows.Forms.Label();
      linkLabelCompany = new System.Windows.Forms.LinkLabel();
      labelVersion = new System.Windows.Forms.Label();
      labelApplicationName = new System.Windows.Forms.Label();
      panelContact = new System.Windows.Forms.Panel();
      linkLabelProduct = new System.Windows.Forms.LinkLabel();
      labelEmailCaption = new System.Windows.Forms.Label();
      cysarenLogoPictureBox = new System.Windows.Forms.PictureBox();
      tabPage_Details = new System.Windows.Forms.TabPage();
      listView1 = new Cysaren.TreeSize.GUI.TreeSizeLineListView();
      tabPage_TreeView = new System.Windows.Forms.TabPage();
      treeSizeTreeView1 = new Cysaren.TreeSize.GUI.TreeSizeTreeView();
      tabControl1 = new System.Windows.Forms.TabControl();
      tabPage_TopXXXList = new System.Windows.Forms.TabPage();
      topXXXListView = new Cysaren.TreeSize.GUI.TopXXXListView();
      tabPage_TreeSizePro.SuspendLayout();
      panelTreeSizeDescription.SuspendLayout();
      panelTreeSizeWebsite.SuspendLayout();
      tabPage_About.SuspendLayout();
      panelMiddleContainer.SuspendLayout();
      panelContact.SuspendLayout();
      tabPage_Details.SuspendLayout();
      tabPage_TreeView.SuspendLayout();
      tabControl1.SuspendLayout();
      tabPage_TopXXXList.SuspendLayout();
      SuspendLayout();
      // 
      // imageList1
      // 
      imageList1.Images.Clear();
      imageList1.Images.Add((System.Drawing.Icon)resources.GetObject("resource"));
      imageList1.Images.Add((System.Drawing.Icon)resources.GetObject("resource1"));
      imageList1.Images.Add((System.Drawing.Icon)resources.GetObject("resource2"));
      imageList1.Images.Add((System.Drawing.Icon)resources.GetObject("resource3"));
      imageList1.Images.Add((System.Drawing.Icon)resources.GetObject("resource4"));
      imageList1.Images.Add((System.Drawing.Icon)resources.GetObject("resource5"));
      imageList1.Images.Add((System.Drawing.Image)resources.GetObject("resource6"));
      imageList1.Images.Add((System.Drawing.Icon)resources.GetObject("resource7"));
      // 
      // mainMenu1
      // 
      mainMenu1.MenuItems.Add(menuItem_Exit);
      mainMenu1.MenuItems.Add(menuItem1);
      // 
      // menuItem_Exit
      // 
      resources.ApplyResources(menuItem_Exit, "menuItem_Exit");
      menuItem_Exit.Click += new System.EventHandler(menuItem_Exit_Click);
      // 
      // menuItem1
      // 
      menuItem1.MenuItems.Add(menuItem_SortBy);
      menuItem1.MenuItems.Add(menuItem_Display);
      menuItem1.MenuItems.Add(menuItem_Unit);
      menuItem1.MenuItems.Add(menuItem_DecimalPlaces);
      menuItem1.MenuItems.Add(menuItem_DefaultSettings);
      resources.ApplyResources(menuItem1, "menuItem1");
      // 
      // menuItem_SortBy
      // 
      menuItem_SortBy.IsSingleCheckMode = true;
      menuItem_SortBy.MenuItems.Add(menuItem_SortBySize);
      menuItem_SortBy.MenuItems.Add(menuItem_SortByName);
      menuItem_SortBy.MenuItems.Add(menuItem_SortByNumberOfFiles);
      resources.ApplyResources(menuItem_SortBy, "menuItem_SortBy");
      // 
      // menuItem_SortBySize
      // 
      menuItem_SortBySize.IsSingleCheckMode = true;
      menuItem_SortBySize.SettingsPresenter = null;
      menuItem_SortBySize.SortDirection = Cysaren.TreeSize.SortDirection.Ascending;
      resources.ApplyResources(menuItem_SortBySize, "menuItem_SortBySize");
      menuItem_SortBySize.ViewType = Cysaren.TreeSize.ViewType.Allocated;
      // 
      // menuItem_SortByName
      // 
      menuItem_SortByName.IsSingleCheckMode = true;
      menuItem_SortByName.SettingsPresenter = null;
      menuItem_SortByName.SortDirection = Cysaren.TreeSize.SortDirection.Descending;
      resources.ApplyResources(menuItem_SortByName, "menuItem_SortByName");
      menuItem_SortByName.ViewType = Cysaren.TreeSize.ViewType.Name;
      // 
      // menuItem_SortByNumberOfFiles
      // 
      menuItem_SortByNumberOfFiles.IsSingleCheckMode = true;
      menuItem_SortByNumberOfFiles.SettingsPresenter = null;
      menuItem_SortByNumberOfFiles.SortDirection = Cysaren.TreeSize.SortDirection.Ascending;
      resources.ApplyResources(menuItem_SortByNumberOfFiles, "menuItem_SortByNumberOfFiles");
      menuItem_SortByNumberOfFiles.ViewType = Cysaren.TreeSize.ViewType.Files;
      // 
      // menuItem_Display
      // 
      menuItem_Display.IsSingleCheckMode = true;
      menuItem_Display.MenuItems.Add(menuItem_DisplaySize);
      menuItem_Display.MenuItems.Add(menuItem_DisplaySizeOnDisc);
      menuItem_Display.MenuItems.Add(menuItem_DisplayPercent);
      menuItem_Display.MenuItems.Add(menuItem_DisplayNumberOfFiles);
      resources.ApplyResources(menuItem_Display, "menuItem_Display");
      // 
      // menuItem_DisplaySize
      // 
      menuItem_DisplaySize.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
      menuItem_DisplaySize.IsSingleCheckMode = true;
      menuItem_DisplaySize.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DisplaySize, "menuItem_DisplaySize");
      // 
      // menuItem_DisplaySizeOnDisc
      // 
      menuItem_DisplaySizeOnDisc.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
      menuItem_DisplaySizeOnDisc.IsSingleCheckMode = true;
      menuItem_DisplaySizeOnDisc.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DisplaySizeOnDisc, "menuItem_DisplaySizeOnDisc");
      // 
      // menuItem_DisplayPercent
      // 
      menuItem_DisplayPercent.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
      menuItem_DisplayPercent.IsSingleCheckMode = true;
      menuItem_DisplayPercent.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DisplayPercent, "menuItem_DisplayPercent");
      // 
      // menuItem_DisplayNumberOfFiles
      // 
      menuItem_DisplayNumberOfFiles.DisplayPrefix = Cysaren.TreeSize.ViewType.None;
      menuItem_DisplayNumberOfFiles.IsSingleCheckMode = true;
      menuItem_DisplayNumberOfFiles.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DisplayNumberOfFiles, "menuItem_DisplayNumberOfFiles");
      // 
      // menuItem_Unit
      // 
      menuItem_Unit.IsSingleCheckMode = true;
      menuItem_Unit.MenuItems.Add(menuItem_UnitByte);
      menuItem_Unit.MenuItems.Add(menuItem_UnitKilo);
      menuItem_Unit.MenuItems.Add(menuItem_UnitMega);
      menuItem_Unit.MenuItems.Add(menuItem_UnitGiga);
      menuItem_Unit.MenuItems.Add(menuItem_UnitMixed);
      resources.ApplyResources(menuItem_Unit, "menuItem_Unit");
      // 
      // menuItem_UnitByte
      // 
      menuItem_UnitByte.IsSingleCheckMode = true;
      menuItem_UnitByte.SettingsPresenter = null;
      resources.ApplyResources(menuItem_UnitByte, "menuItem_UnitByte");
      menuItem_UnitByte.UnitType = Cysaren.TreeSize.UnitType.Byte;
      // 
      // menuItem_UnitKilo
      // 
      menuItem_UnitKilo.IsSingleCheckMode = true;
      menuItem_UnitKilo.SettingsPresenter = null;
      resources.ApplyResources(menuItem_UnitKilo, "menuItem_UnitKilo");
      menuItem_UnitKilo.UnitType = Cysaren.TreeSize.UnitType.Byte;
      // 
      // menuItem_UnitMega
      // 
      menuItem_UnitMega.IsSingleCheckMode = true;
      menuItem_UnitMega.SettingsPresenter = null;
      resources.ApplyResources(menuItem_UnitMega, "menuItem_UnitMega");
      menuItem_UnitMega.UnitType = Cysaren.TreeSize.UnitType.Byte;
      // 
      // menuItem_UnitGiga
      // 
      menuItem_UnitGiga.IsSingleCheckMode = true;
      menuItem_UnitGiga.SettingsPresenter = null;
      resources.ApplyResources(menuItem_UnitGiga, "menuItem_UnitGiga");
      menuItem_UnitGiga.UnitType = Cysaren.TreeSize.UnitType.Byte;
      // 
      // menuItem_UnitMixed
      // 
      menuItem_UnitMixed.IsSingleCheckMode = true;
      menuItem_UnitMixed.SettingsPresenter = null;
      resources.ApplyResources(menuItem_UnitMixed, "menuItem_UnitMixed");
      menuItem_UnitMixed.UnitType = Cysaren.TreeSize.UnitType.Byte;
      // 
      // menuItem_DecimalPlaces
      // 
      menuItem_DecimalPlaces.IsSingleCheckMode = true;
      menuItem_DecimalPlaces.MenuItems.Add(menuItem_DecimalPlacesZero);
      menuItem_DecimalPlaces.MenuItems.Add(menuItem_DecimalPlacesOne);
      menuItem_DecimalPlaces.MenuItems.Add(menuItem_DecimalPlacesTwo);
      menuItem_DecimalPlaces.MenuItems.Add(menuItem_DecimalPlacesThree);
      resources.ApplyResources(menuItem_DecimalPlaces, "menuItem_DecimalPlaces");
      // 
      // menuItem_DecimalPlacesZero
      // 
      menuItem_DecimalPlacesZero.Decimals = 0;
      menuItem_DecimalPlacesZero.IsSingleCheckMode = true;
      menuItem_DecimalPlacesZero.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DecimalPlacesZero, "menuItem_DecimalPlacesZero");
      // 
      // menuItem_DecimalPlacesOne
      // 
      menuItem_DecimalPlacesOne.Decimals = 0;
      menuItem_DecimalPlacesOne.IsSingleCheckMode = true;
      menuItem_DecimalPlacesOne.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DecimalPlacesOne, "menuItem_DecimalPlacesOne");
      // 
      // menuItem_DecimalPlacesTwo
      // 
      menuItem_DecimalPlacesTwo.Decimals = 0;
      menuItem_DecimalPlacesTwo.IsSingleCheckMode = true;
      menuItem_DecimalPlacesTwo.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DecimalPlacesTwo, "menuItem_DecimalPlacesTwo");
      // 
      // menuItem_DecimalPlacesThree
      // 
      menuItem_DecimalPlacesThree.Decimals = 0;
      menuItem_DecimalPlacesThree.IsSingleCheckMode = true;
      menuItem_DecimalPlacesThree.SettingsPresenter = null;
      resources.ApplyResources(menuItem_DecimalPlacesThree, "menuItem_DecimalPlacesThree");
      // 
      // menuItem_DefaultSettings
      // 
      menuItem_DefaultSettings.IsSingleCheckMode = true;
      resources.ApplyResources(menuItem_DefaultSettings, "menuItem_DefaultSettings");
      menuItem_DefaultSettings.Click += new System.EventHandler(menuItem_DefaultSettings_Click);
      // 
      // treeSizeContextMenu
      // 
      treeSizeContextMenu.Popup += new System.EventHandler(contextMenu_Popup);
      // 
      // textBox1
      // 
      textBox1.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(textBox1, "textBox1");
      textBox1.Name = "textBox1";
      textBox1.ReadOnly = true;
      // 
      // label14
      // 
      resources.ApplyResources(label14, "label14");
      label14.Name = "label14";
      // 
      // linkLabel3
      // 
      resources.ApplyResources(linkLabel3, "linkLabel3");
      linkLabel3.Name = "linkLabel3";
      // 
      // tabPage_TreeSizePro
      // 
      tabPage_TreeSizePro.Controls.Add(panelTreeSizeDescription);
      tabPage_TreeSizePro.Controls.Add(panelTreeSizeWebsite);
      tabPage_TreeSizePro.Controls.Add(label13);
      resources.ApplyResources(tabPage_TreeSizePro, "tabPage_TreeSizePro");
      tabPage_TreeSizePro.Name = "tabPage_TreeSizePro";
      // 
      // panelTreeSizeDescription
      // 
      resources.ApplyResources(panelTreeSizeDescription, "panelTreeSizeDescription");
      panelTreeSizeDescription.Controls.Add(TreeSize_Intro);
      panelTreeSizeDescription.Controls.Add(TreeSize_Name);
      panelTreeSizeDescription.Controls.Add(TreeSize_Description);
      panelTreeSizeDescription.Controls.Add(Windows7CompatibleLogo);
      panelTreeSizeDescription.Controls.Add(Discount_Percentage);
      panelTreeSizeDescription.Controls.Add(Discount_Code);
      panelTreeSizeDescription.Controls.Add(Discount_Additional);
      panelTreeSizeDescription.Name = "panelTreeSizeDescription";
      // 
      // TreeSize_Intro
      // 
      resources.ApplyResources(TreeSize_Intro, "TreeSize_Intro");
      TreeSize_Intro.Name = "TreeSize_Intro";
      // 
      // TreeSize_Name
      // 
      resources.ApplyResources(TreeSize_Name, "TreeSize_Name");
      TreeSize_Name.Name = "TreeSize_Name";
      // 
      // TreeSize_Description
      // 
      resources.ApplyResources(TreeSize_Description, "TreeSize_Description");
      TreeSize_Description.Name = "TreeSize_Description";
      // 
      // Windows7CompatibleLogo
      // 
      resources.ApplyResources(Windows7CompatibleLogo, "Windows7CompatibleLogo");
      Windows7CompatibleLogo.Name = "Windows7CompatibleLogo";
      // 
      // Discount_Percentage
      // 
      resources.ApplyResources(Discount_Percentage, "Discount_Percentage");
      Discount_Percentage.Name = "Discount_Percentage";
      // 
      // Discount_Code
      // 
      resources.ApplyResources(Discount_Code, "Discount_Code");
      Discount_Code.Name = "Discount_Code";
      // 
      // Discount_Additional
      // 
      resources.ApplyResources(Discount_Additional, "Discount_Additional");
      Discount_Additional.Name = "Discount_Additional";
      // 
      // panelTreeSizeWebsite
      // 
      resources.ApplyResources(panelTreeSizeWebsite, "panelTreeSizeWebsite");
      panelTreeSizeWebsite.Controls.Add(linkDescription);
      panelTreeSizeWebsite.Controls.Add(linkLabelTreeSize);
      panelTreeSizeWebsite.Name = "panelTreeSizeWebsite";
      // 
      // linkDescription
      // 
      resources.ApplyResources(linkDescription, "linkDescription");
      linkDescription.Name = "linkDescription";
      // 
      // linkLabelTreeSize
      // 
      resources.ApplyResources(linkLabelTreeSize, "linkLabelTreeSize");
      linkLabelTreeSize.Name = "linkLabelTreeSize";
      linkLabelTreeSize.Click += new System.EventHandler(linkLabelTreeSize_Click);
      // 
      // label13
      // 
      resources.ApplyResources(label13, "label13");
      label13.Name = "label13";
      // 
      // tabPage_About
      // 
      resources.ApplyResources(tabPage_About, "tabPage_About");
      tabPage_About.Controls.Add(panelMiddleContainer);
      tabPage_About.Controls.Add(panelContact);
      tabPage_About.Controls.Add(cysarenLogoPictureBox);
      tabPage_About.Name = "tabPage_About";
      // 
      // panelMiddleContainer
      // 
      resources.ApplyResources(panelMiddleContainer, "panelMiddleContainer");
      panelMiddleContainer.Controls.Add(labelCompany);
      panelMiddleContainer.Controls.Add(linkLabelCompany);
      panelMiddleContainer.Controls.Add(labelVersion);
      panelMiddleContainer.Controls.Add(labelApplicationName);
      panelMiddleContainer.Name = "panelMiddleContainer";
      // 
      // labelCompany
      // 
      resources.ApplyResources(labelCompany, "labelCompany");
      labelCompany.Name = "labelCompany";
      // 
      // linkLabelCompany
      // 
      resources.ApplyResources(linkLabelCompany, "linkLabelCompany");
      linkLabelCompany.Name = "linkLabelCompany";
      linkLabelCompany.Click += new System.EventHandler(linkLabel1_Click);
      // 
      // labelVersion
      // 
      resources.ApplyResources(labelVersion, "labelVersion");
      labelVersion.Name = "labelVersion";
      // 
      // labelApplicationName
      // 
      resources.ApplyResources(labelApplicationName, "labelApplicationName");
      labelApplicationName.Name = "labelApplicationName";
      // 
      // panelContact
      // 
      panelContact.Controls.Add(linkLabelProduct);
      panelContact.Controls.Add(labelEmailCaption);
      resources.ApplyResources(panelContact, "panelContact");
      panelContact.Name = "panelContact";
      // 
      // linkLabelProduct
      // 
      resources.ApplyResources(linkLabelProduct, "linkLabelProduct");
      linkLabelProduct.Name = "linkLabelProduct";
      linkLabelProduct.Click += new System.EventHandler(linkLabel2_Click);
      // 
      // labelEmailCaption
      // 
      resources.ApplyResources(labelEmailCaption, "labelEmailCaption");
      labelEmailCaption.Name = "labelEmailCaption";
      // 
      // cysarenLogoPictureBox
      // 
      resources.ApplyResources(cysarenLogoPictureBox, "cysarenLogoPictureBox");
      cysarenLogoPictureBox.Name = "cysarenLogoPictureBox";
      cysarenLogoPictureBox.Click += new System.EventHandler(cysarenLogoPictureBox_Click);
      // 
      // tabPage_Details
      // 
      tabPage_Details.Controls.Add(listView1);
      resources.ApplyResources(tabPage_Details, "tabPage_Details");
      tabPage_Details.Name = "tabPage_Details";
      // 
      // listView1
      // 
      resources.ApplyResources(listView1, "listView1");
      listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      listView1.Name = "listView1";
      listView1.View = System.Windows.Forms.View.Details;
      // 
      // tabPage_TreeView
      // 
      tabPage_TreeView.Controls.Add(treeSizeTreeView1);
      resources.ApplyResources(tabPage_TreeView, "tabPage_TreeView");
      tabPage_TreeView.Name = "tabPage_TreeView";
      // 
      // treeSizeTreeView1
      // 
      treeSizeTreeView1.ContextMenu = treeSizeContextMenu;
      resources.ApplyResources(treeSizeTreeView1, "treeSizeTreeView1");
      treeSizeTreeView1.ImageList = imageList1;
      treeSizeTreeView1.Name = "treeSizeTreeView1";
      treeSizeTreeView1.PathSeparator = "\\";
      treeSizeTreeView1.ShowLines = false;
      treeSizeTreeView1.ShowRootLines = false;
      treeSizeTreeView1.Sorted = false;
      treeSizeTreeView1.Sorting = Cysaren.TreeSize.SortDirection.Ascending;
      treeSizeTreeView1.LostFocus += new System.EventHandler(treeSizeTreeView1_LostFocus);
      treeSizeTreeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(treeSizeTreeView1_BeforeExpand);
      treeSizeTreeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(treeSizeTreeView1_KeyDown);
      // 
      // tabControl1
      // 
      tabControl1.Controls.Add(tabPage_TreeView);
      tabControl1.Controls.Add(tabPage_Details);
      tabControl1.Controls.Add(tabPage_TopXXXList);
      tabControl1.Controls.Add(tabPage_TreeSizePro);
      tabControl1.Controls.Add(tabPage_About);
      resources.ApplyResources(tabControl1, "tabControl1");
      tabControl1.Name = "tabControl1";
      tabControl1.SelectedIndex = 0;
      tabControl1.GotFocus += new System.EventHandler(tabControl1_GotFocus);
      tabControl1.SelectedIndexChanged += new System.EventHandler(tabControl1_SelectedIndexChanged);
      // 
      // tabPage_TopXXXList
      // 
      tabPage_TopXXXList.Controls.Add(topXXXListView);
      resources.ApplyResources(tabPage_TopXXXList, "tabPage_TopXXXList");
      tabPage_TopXXXList.Name = "tabPage_TopXXXList";
      // 
      // topXXXListView
      // 
      topXXXListView.ContextMenu = treeSizeContextMenu;
      resources.ApplyResources(topXXXListView, "topXXXListView");
      topXXXListView.FullRowSelect = true;
      topXXXListView.Name = "topXXXListView";
      topXXXListView.Sorting = Cysaren.TreeSize.SortDirection.Ascending;
      topXXXListView.View = System.Windows.Forms.View.Details;
      topXXXListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(topXXXListView_ColumnClick);
      topXXXListView.GotFocus += new System.EventHandler(topXXXListView_GotFocus);
      topXXXListView.LostFocus += new System.EventHandler(topXXXListView_LostFocus);
      // 
      // MainForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      BackColor = System.Drawing.Color.Gainsboro;
      Controls.Add(tabControl1);
      KeyPreview = true;
      Menu = mainMenu1;
      Name = "MainForm";
      Deactivate += new System.EventHandler(MainForm_Deactivate);
      Closing += new System.ComponentModel.CancelEventHandler(MainForm_Closing);
      Resize += new System.EventHandler(MainForm_Resize);
      tabPage_TreeSizePro.ResumeLayout(false);
      panelTreeSizeDescription.ResumeLayout(false);
      panelTreeSizeWebsite.ResumeLayout(false);
      tabPage_About.ResumeLayout(false);
      panelMiddleContainer.ResumeLayout(false);
      panelContact.ResumeLayout(false);
      tabPage_Details.ResumeLayout(false);
      tabPage_TreeView.ResumeLayout(false);
      tabControl1.ResumeLayout(false);
      tabPage_TopXXXList.ResumeLayout(false);
      ResumeLayout(false);

    }
    #endregion

    #region Cleanup
    /// <summary>
    /// When disposing is true, the designer components container is released first if it was set;
    /// when false, the call goes straight to the base Form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
