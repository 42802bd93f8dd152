/*
 * Holds the state of the main ribbon window, which derives from RibbonForm and implements
 * IMenuGenerale so it can be passed wherever that interface is expected. The state is of two
 * kinds. Public fields that other classes may read or replace hold native pointers to pcap player
 * and dump settings and a dumper, a license object, the analysis form, decoder fields, mode flags
 * and data tables. Private DevExpress and WinForms controls make up the ribbon, tree lists,
 * layouts, popups and dialogs. Some fields are unsafe pointers, so the code must be compiled with
 * unsafe code allowed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using System.Data;
using DevExpress.XtraTabbedMdi;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using System.Threading;

using MJPEG.Forms;

using LicenseProject;

using CFisheye;

namespace VelneRa {
    public partial class MenuGenerale : DevExpress.XtraBars.Ribbon.RibbonForm, MJPEG.Forms.IMenuGenerale
    {
        /// <summary>
        /// Raw pointer to a native settings struct, so the file needs unsafe compilation. The
        /// garbage collector neither tracks nor moves what it points to. The memory must stay
        /// allocated and unchanged in place for as long as this form can dereference the pointer.
        /// It is null until assigned.
        /// </summary>
        public unsafe _CF_PcapPlayer_SETTINGS* IISetting;
        /// <summary>
        /// Same rules as IISetting: a native pointer, null until set, that must not outlive the
        /// memory it addresses.
        /// </summary>
        public unsafe _CF_PcapDump_SETTINGS* DumpSettings;
        /// <summary>
        /// Created by the field initializer, so it exists before the constructor body and
        /// InitializeComponent run.
        /// </summary>
        public LicenseProject.ClassLicense LicensVT = new LicenseProject.ClassLicense();
        /// <summary>
        /// Null until assigned. Code that reaches the analysis form through this field must handle
        /// the case where it has not been created yet.
        /// </summary>
        public MJPEG.Forms.FormMainCF FormAnalyse;

        /// <summary>
        /// Public and mutable, so any holder of the form can change it.
        /// </summary>
        public int testTextbox = 0;

        /// <summary>
        /// Null until assigned. Whether a decoder is running is tracked separately in startICAM2,
        /// so both fields must be kept in step.
        /// </summary>
        public ICAM2_Decoder.ICAM2 _ICAM2;
        /// <summary>
        /// Declared as ValueType, so any struct stored here is boxed. Reading it back needs a cast
        /// to the exact struct type, or an InvalidCastException is thrown. Changes made to an
        /// unboxed copy do not reach the stored box.
        /// </summary>
        public ValueType _Device;
        /// <summary>
        /// Starts false, so nothing here treats the decoder as started before code sets this flag.
        /// </summary>
        public bool startICAM2 = false;

        /// <summary>
        /// Native pointer to a dumper, null until set. The same lifetime rule as the settings
        /// pointers applies: the pointee must stay valid while this field can be dereferenced.
        /// </summary>
        public unsafe PcapFileDumper* DumpF;

        /// <summary>
        /// These three flags default to false and are independent fields. Nothing in this
        /// declaration stops more than one of them from being true at once.
        /// </summary>
        public bool HeadUnitStat;
        public bool HeadUnitLive;
        public bool HeadUnitPlay;

        /// <summary>
        /// BarButtonItem raises ItemClick when pressed. It only appears on screen once a link to it
        /// is placed in a ribbon page group, toolbar, menu or application menu.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItem15;
        /// <summary>
        /// XtraTabbedMdiManager shows the MDI child forms of its MdiParent as tabs. It only works
        /// when MdiParent points to a form whose IsMdiContainer is true, and a child form is tabbed
        /// only if that form is its MdiParent.
        /// </summary>
        private DevExpress.XtraTabbedMdi.XtraTabbedMdiManager xtraTabbedMdiManager1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem16;
        private DevExpress.XtraBars.BarButtonItem barButtonItem27;
        private DevExpress.XtraBars.BarButtonItem barButtonItem28;
        /// <summary>
        /// BarEditItem hosts a repository editor inside the ribbon. Its value comes out of
        /// EditValue as object, so reading it needs a cast to the exact stored type, and unboxing a
        /// null EditValue to a value type throws NullReferenceException.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItem7;
        /// <summary>
        /// The dropdown content of a RepositoryItemPopupContainerEdit comes from the
        /// PopupContainerControl named in its PopupControl property. The controls shown in the
        /// popup therefore live in that container, not in the editor.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit6;
        private DevExpress.XtraBars.BarEditItem barEditItem8;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit7;
        private DevExpress.XtraBars.BarButtonItem barButtonItem30;
        private DevExpress.XtraBars.BarEditItem barEditItem9;
        /// <summary>
        /// Each item of a RepositoryItemImageComboBox carries a Value, a Description and an
        /// ImageIndex into the editor's image list. EditValue holds the selected item's Value, not
        /// its text or its position in Items.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox1;
        private DevExpress.XtraBars.BarEditItem barEditItem10;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem32;
        /// <summary>
        /// ImageCollection addresses images by zero-based index. Anything that refers to it through
        /// an ImageIndex shows the image at that position, so reordering or inserting images
        /// changes what every existing index shows.
        /// </summary>
        private DevExpress.Utils.ImageCollection imageCollection3;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBoxInterface;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox3;
        /// <summary>
        /// TableLayoutPanel places each child in a row and column cell, with cell sizes taken from
        /// its RowStyles and ColumnStyles. A child's cell comes from its position settings, not
        /// from the order it was added.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        /// <summary>
        /// XtraTabControl shows one XtraTabPage at a time, chosen by SelectedTabPage. Controls on
        /// hidden pages still exist and keep their values, so they can be read even when their page
        /// is not shown.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl xtraTabControl3;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        /// <summary>
        /// LayoutControl positions its child controls only through the LayoutControlItem entries
        /// under its root LayoutControlGroup. Each item wraps one control and its caption, while an
        /// EmptySpaceItem reserves space without holding a control.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        /// <summary>
        /// TrackBarControl keeps Value between Properties.Minimum and Properties.Maximum and moves
        /// it in steps set by SmallChange and LargeChange, so a value set outside that range is not
        /// kept as given.
        /// </summary>
        private DevExpress.XtraEditors.TrackBarControl trackBarControl7;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl8;
        /// <summary>
        /// SpinEdit stores Value as decimal, so putting it into an int needs an explicit
        /// conversion. When Properties.MinValue and MaxValue are both zero, as by default, the
        /// value is not limited.
        /// </summary>
        private DevExpress.XtraEditors.SpinEdit spinEdit3;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl9;
        private DevExpress.XtraEditors.SpinEdit spinEdit4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        /// <summary>
        /// CheckEdit exposes Checked as bool and raises CheckedChanged whenever it flips, including
        /// when code sets it. Handlers must therefore tolerate being called during programmatic
        /// updates.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        /// <summary>
        /// The EditValue of a RadioGroup is the Value of the selected item, and SelectedIndex is -1
        /// when nothing is selected. Code that indexes Properties.Items with SelectedIndex must
        /// handle -1.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radioGroup3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        /// <summary>
        /// A LayoutControlGroup arranges the items and subgroups nested in it. Changing its
        /// visibility changes that of everything inside, so one group can show or hide a whole
        /// block of controls.
        /// </summary>
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup8;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        /// <summary>
        /// TreeList shows rows from its DataSource. Each TreeListColumn finds its data by
        /// FieldName, and a column whose VisibleIndex is negative stays hidden although it still
        /// exists and can be shown later.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn55;
        /// <summary>
        /// RepositoryItemMemoEdit edits multi-line text. A tree list column uses it only when the
        /// editor is assigned as that column's ColumnEdit, so cell values read from it may contain
        /// line breaks.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit15;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn56;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit16;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn57;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn58;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn59;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn60;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn61;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn62;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn63;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn64;
        /// <summary>
        /// A second set of the same control types as the group from tableLayoutPanel6 through
        /// treeListColumn64. Each set is made of separate instances, so settings or values on one
        /// do not carry over to the other.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl4;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage5;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl10;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl11;
        private DevExpress.XtraEditors.SpinEdit spinEdit5;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl12;
        private DevExpress.XtraEditors.SpinEdit spinEdit6;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.CheckEdit checkEdit2;
        private DevExpress.XtraEditors.RadioGroup radioGroup4;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem27;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem29;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup11;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        private DevExpress.XtraTreeList.TreeList treeList5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn65;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit17;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn66;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit18;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn67;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn68;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn69;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn70;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn71;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn72;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn73;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn74;
        /// <summary>
        /// PopupContainerControl holds the controls shown inside a popup editor's dropdown. It is
        /// an ordinary control, so its children exist and keep their state while the popup is
        /// closed.
        /// </summary>
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl5;
        /// <summary>
        /// SplitContainerControl divides its area into Panel1 and Panel2. SplitterPosition gives
        /// the size in pixels of the fixed panel, and the other panel takes the rest of the space.
        /// </summary>
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl6;
        private DevExpress.XtraTreeList.TreeList treeList6;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit19;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit20;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn82;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn75;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn76;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn77;
        /// <summary>
        /// GroupControl draws a captioned frame around its child controls, which move, show and
        /// hide together with it.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        /// <summary>
        /// The EditValue and Text of a TextEdit can differ when a display format or mask is set, so
        /// the stored value should be read from EditValue.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.SpinEdit spinEdit7;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl7;
        /// <summary>
        /// RibbonPage is one tab of the ribbon. Its RibbonPageGroup entries hold item links, and a
        /// bar item shows on the page only through a link in one of those groups.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup17;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem33;
        private DevExpress.XtraBars.BarButtonItem barButtonItem34;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup6;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup14;
        private DevExpress.XtraBars.BarButtonItem barButtonItem35;
        private DevExpress.XtraBars.BarButtonItem barButtonItem36;
        private DevExpress.XtraBars.BarButtonItem barButtonItem31;
        private DevExpress.XtraBars.BarButtonItem barButtonItem37;
        private DevExpress.XtraBars.BarButtonItem barButtonItem38;
        private DevExpress.XtraBars.BarButtonItem barButtonItem39;
        private DevExpress.XtraBars.BarButtonItem barButtonItem40;
        private DevExpress.XtraBars.BarButtonItem barButtonItem41;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup21;
        /// <summary>
        /// biStyle hosts a combo box editor in the ribbon. By default RepositoryItemComboBox lets
        /// the user type, so EditValue can be a string that is not in Items unless TextEditStyle
        /// blocks typing.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem biStyle;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox riicStyle;
        /// <summary>
        /// Public, unlike most designer controls here, so other classes can change this button
        /// directly.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem barButtonItemStVideo;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup22;
        private DevExpress.XtraBars.BarEditItem barEditItemSourceVideo;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEditVideo;
        /// <summary>
        /// Same rule as biStyle: if a RepositoryItemComboBox backs this item, its value can be free
        /// text rather than one of the listed entries.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItemFormatVideo;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup23;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup24;
        /// <summary>
        /// These ribbon edit items and the RepositoryItemCheckEdit templates declared between them
        /// are separate objects, and a BarEditItem uses a check editor only through its Edit
        /// property. A check editor's value is true or false by default and null in the grayed
        /// state, so it must not be unboxed straight to bool.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItemRecordPcap;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckRP;
        private DevExpress.XtraBars.BarEditItem barEditItemRecordMJ;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditRMJ;
        private DevExpress.XtraBars.BarEditItem barEditItemChechVideo;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraBars.BarEditItem barEditItemDisplayVideo;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditDV;
        private DevExpress.XtraBars.BarEditItem barEditItemStartImage;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditStartImage;
        private DevExpress.XtraBars.BarEditItem barEditItemKeepLast;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditKeepLast;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControlVideo;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl8;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private DevExpress.XtraTreeList.TreeList treeListFileVideo;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn78;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit21;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn79;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn80;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn81;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn83;
        private DevExpress.XtraTreeList.TreeList treeListSourceVideo;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn84;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit22;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn85;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit23;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn86;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn87;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn88;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn89;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn90;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn91;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn92;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn93;
        /// <summary>
        /// A ContextMenuStrip opens only for a control whose ContextMenuStrip property points to
        /// it, and each ToolStripMenuItem raises Click when chosen. SourceControl tells which
        /// control opened the menu.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStripVideo;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem42;
        private DevExpress.XtraBars.BarButtonItem barButtonItemReplay;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRPC;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        /// <summary>
        /// System.Windows.Forms.Timer raises Tick on the UI thread, so its handler can touch
        /// controls directly but blocks the window while it runs. It fires only after Enabled is
        /// set true or Start is called, and then once every Interval milliseconds.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ADTFplayer;
        /// <summary>
        /// The value of this ribbon edit item comes from EditValue. If a RepositoryItemSpinEdit
        /// such as the one declared next backs it, that value is a boxed decimal, so unboxing it
        /// straight to int throws InvalidCastException, while Convert.ToInt32 does not.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem Port_barEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        /// <summary>
        /// If the memo editor declared next backs this item, its EditValue is a string that may be
        /// null or contain line breaks.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem EthrType_barEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.XtraBars.BarButtonItem HeadUnitView_barButtonItem;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCameras;
        private DevExpress.XtraTreeList.TreeList treeList4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn35;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit11;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn36;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit12;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn37;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn38;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn39;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn40;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn41;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn42;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn43;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn44;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl7;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private DevExpress.XtraTreeList.TreeList treeListFileInj;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn10;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn11;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn12;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn13;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn14;
        private DevExpress.XtraTreeList.TreeList treeListSourceInj;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn45;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit13;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn46;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit14;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn47;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn48;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn49;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn50;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn51;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn52;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn53;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn54;
        private DevExpress.XtraBars.BarEditItem barEditItem4;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit5;
        /// <summary>
        /// BindingSource sits between a data source and the controls bound to it. All those
        /// controls share its list and follow its Current position, and assigning a new DataSource
        /// or DataMember rebinds every one of them.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSourceSourceInj;
        private DevExpress.XtraBars.BarButtonItem barButtonItem10;
        private DevExpress.XtraBars.BarButtonItem barButtonItem11;
        /// <summary>
        /// ToolTipController supplies tooltips to the DevExpress controls whose ToolTipController
        /// property refers to it. Its settings, such as delays, apply to all of those controls at
        /// once.
        /// </summary>
        private DevExpress.Utils.ToolTipController toolTipController3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPaths;
        private DevExpress.XtraBars.BarButtonItem barButtonItem12;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl4;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl4;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl5;
        /// <summary>
        /// Public so that code outside the form can read or set this spin value.
        /// </summary>
        public DevExpress.XtraEditors.SpinEdit spinEdit1;
        private DevExpress.XtraEditors.LabelControl labelInjSnaps;
        private DevExpress.XtraEditors.TrackBarControl trackBarControl6;
        /// <summary>
        /// Public for the same reason as spinEdit1.
        /// </summary>
        public DevExpress.XtraEditors.SpinEdit spinEdit2;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.CheckEdit checkEditInjPromiscuous;
        private DevExpress.XtraEditors.RadioGroup radioGroup2;
        private DevExpress.XtraEditors.LabelControl labelInjBuffer;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlInjSnapshot;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlInjBuffer;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraTreeList.TreeList treeListInjAdapters;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn15;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit6;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn16;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit7;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn17;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn18;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn19;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn20;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn21;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn22;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn23;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn24;
        private DevExpress.XtraBars.BarEditItem barEditItem3;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit4;
        private System.Windows.Forms.BindingSource bindingSourceInjDevice;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private DevExpress.XtraTreeList.TreeList treeList2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn25;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit9;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn26;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit10;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn27;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn28;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn29;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn30;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn31;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn32;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn33;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn34;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private DevExpress.Utils.ToolTipController toolTipController2;
        /// <summary>
        /// BarButtonGroup shows several item links together as one compact block inside a ribbon
        /// page group.
        /// </summary>
        private DevExpress.XtraBars.BarButtonGroup barButtonGroup1;
        /// <summary>
        /// BarStaticItem shows text or an image in a bar, and its Caption can be changed at run
        /// time.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonPcapInject;
        private System.Windows.Forms.ToolStripMenuItem deleteFileToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        /// <summary>
        /// HelpProvider adds help properties such as HelpKeyword and HelpString to controls. It
        /// shows that help when F1 is pressed on a control that has them set.
        /// </summary>
        private System.Windows.Forms.HelpProvider helpProvider1;
        private DevExpress.Utils.ToolTipController toolTipController1;
        /// <summary>
        /// BarSubItem opens a dropdown of the item links added to it, so its entries appear only if
        /// links to them are placed inside it.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem barSubItemCapture;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSVertical;
        private DevExpress.XtraBars.BarButtonItem barButtonItemHorizental;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCascade;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.Utils.ImageCollection imageCollection1;
        private DevExpress.XtraBars.BarSubItem barSubOpen;
        /// <summary>
        /// BarListItem shows the strings in its Strings collection as menu entries and reports the
        /// chosen one by index through ListItemClick. The position in Strings is what identifies an
        /// entry.
        /// </summary>
        private DevExpress.XtraBars.BarListItem liMostRecentFiles;
        /// <summary>
        /// BarMdiChildrenListItem lists the MDI child forms open in this form and activates the one
        /// the user picks.
        /// </summary>
        private DevExpress.XtraBars.BarMdiChildrenListItem barMdiChildrenListItem1;
        /// <summary>
        /// RepositoryItemTextEdit is a single-line text template, and its Mask settings can
        /// restrict what may be typed.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup1;
        /// <summary>
        /// The repository item templates from here to repositoryItemCheckEdit2 do nothing alone. A
        /// template takes effect only where it is assigned to an Edit or ColumnEdit property, and
        /// one template can serve many places at once, so changing its settings changes all of
        /// them.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEvent;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerTrigger;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboPrior;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerPrior;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerOverall;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemCombOverall;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEvent;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboOnEvent;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.Utils.ImageCollection imageCollection4;
        private DevExpress.XtraBars.BarButtonItem ButtonTrafficGenerator;
        /// <summary>
        /// Public so that other classes can enable, disable or relabel these buttons.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem barButtonItem5;
        public DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.BindingSource bindingSourceDevice;
        /// <summary>
        /// Public, so state changes can come from outside this form.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem PrintCapture;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem Exit;
        private DevExpress.XtraBars.BarButtonItem WebSite;
        private DevExpress.XtraBars.BarButtonItem About;
        private DevExpress.XtraBars.BarButtonItem _Close;
        /// <summary>
        /// RibbonControl owns every bar item through its Items collection and shows them through
        /// page, group and menu links. An item must belong to that collection before its links can
        /// appear.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        /// <summary>
        /// DefaultLookAndFeel sets the default skin for every DevExpress control in the application
        /// that follows the default look and feel, not only for the controls on this form.
        /// </summary>
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        /// <summary>
        /// ApplicationMenu is the dropdown opened from the ribbon's application button. Like page
        /// groups, it holds links to bar items rather than the items themselves.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu1;
        /// <summary>
        /// Designer container. Components added to it are disposed with it when the form is
        /// disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// OpenFileDialog.ShowDialog returns DialogResult.OK only when the user confirms. FileName
        /// keeps its earlier value after a cancel, so it must be read only after OK.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        /// <summary>
        /// By default SaveFileDialog asks before overwriting an existing file, through
        /// OverwritePrompt. A confirmed FileName may therefore name a file that already exists and
        /// is about to be replaced.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// A separate save dialog with its own FileName, Filter and InitialDirectory, so nothing
        /// set on saveFileDialog1 applies to it.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialogHUVS;
        /// <summary>
        /// RibbonGalleryBarItem shows a gallery of items inside the ribbon. A choice in the gallery
        /// is reported through GalleryItemClick, not through the bar item's ItemClick.
        /// </summary>
        private DevExpress.XtraBars.RibbonGalleryBarItem rgbiSkins;
        private DevExpress.Utils.ImageCollection imageCollection2;
        /// <summary>
        /// RepositoryItemPictureEdit displays an image held in its EditValue, which can be an Image
        /// or an array of image bytes.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem13;
        private DevExpress.XtraBars.BarButtonItem barButtonItem14;
        private DevExpress.XtraBars.BarEditItem barEditItem5;
        /// <summary>
        /// As with RadioGroup, this template's value is the Value of the selected item, not the
        /// item's position or caption.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup2;
        private DevExpress.XtraBars.BarEditItem barEditItem6;
        private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripInj;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuAddInj;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuDeleteInj;

        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        public bool TypeCapture;
        /// <summary>
        /// Zero until assigned. Any list trimmed to this count holds nothing while it stays zero.
        /// </summary>
        private int MaxRecentFiles;
        /// <summary>
        /// Null until assigned. Code that builds a path from it must run after it is set.
        /// </summary>
        private string mrfFileName;
        /// <summary>
        /// These tables are null until created. Public, so other classes may replace them, and
        /// binding sources that hold an older instance will not follow the replacement.
        /// </summary>
        public System.Data.DataTable dataTableFiltre;
        public System.Data.DataTable dataTableTrigger;
        public System.Data.DataTable dataTableDevice;
        public System.Data.DataTable IntdataTableDevice;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ClassDevice Adapters;
        /// <summary>
        /// Both source-type flags default to false.
        /// </summary>
        private bool TypeSourceInjection;
        private bool TypeSourceVideo;
        /// <summary>
        /// Controls bound to a DataTable redraw when its rows change, and WinForms controls may
        /// only be touched from the UI thread. Rows of a table that is bound must therefore be
        /// changed on that thread.
        /// </summary>
        public System.Data.DataTable dataTableDeviceInj;
        public System.Data.DataTable dataTableSourceInj;
    }
}
