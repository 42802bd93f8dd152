using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace VelneRa
{
    public partial class MenuGenerale
    {
        public unsafe MenuGenerale()
        {
            InitializeComponent();
            _ICAM2 = new ICAM2_Decoder.ICAM2();
            ICAM2_Decoder.ICAM2._WindowClosed += () => { if (IsHandleCreated && !IsDisposed) BeginInvoke((Action)SDL_Window_Closed); };
            ICAM2_Decoder.ICAM2._OfflinePlayerWindowClosed += () => { if (IsHandleCreated && !IsDisposed) BeginInvoke((Action)HUVS_play_Closed); };
            DumpSettings = (_CF_PcapDump_SETTINGS*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(_CF_PcapDump_SETTINGS));
            DumpSettings->Length = 0;
        }

        /// <summary>
        /// Starts the head-unit view of the source, a replay for a .huv file; pressed again, stops
        /// what runs. A live interface with "Record pcap" checked is also dumped to a capture file.
        /// </summary>
        private unsafe void HeadUnitView_barButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (HeadUnitStat)
            {
                // the button gets back to its start state, whether or not a window came
                if (HeadUnitPlay)
                {
                    _ICAM2.destroyOfflinePlayer();
                    HUVS_play_Closed();
                }
                else
                {
                    _ICAM2.stopICAM2();
                    SDL_Window_Closed();
                }
                return;
            }
            string source = Convert.ToString(barEditItemSourceVideo.EditValue);
            if (string.IsNullOrEmpty(source) || (!TypeSourceVideo && treeListSourceVideo.FocusedNode == null))
            {
                XtraMessageBox.Show("Select Source", "Video Analyzer ...");
                return;
            }
            if (source.ToLower().EndsWith(".huv"))
            {
                HeadUnitPlay = true;
                _ICAM2.startOfflinePlayer(source);
            }
            else
            {
                var device = new ICAM2_Decoder.Device();
                if (TypeSourceVideo)
                    device._FileName = source;
                else
                {
                    device._DeviceName = Convertion.StringToChar(Adapters.NameOf(treeListSourceVideo.FocusedNode.GetValue("Description").ToString()));
                    if ((bool)barEditItemRecordPcap.EditValue)
                    {
                        System.IO.Directory.CreateDirectory(MJPEG.Forms.FormMainCF.CaptureFolder);
                        device._FileName = System.IO.Path.Combine(MJPEG.Forms.FormMainCF.CaptureFolder, "HeadUnit_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pcap");
                        device._DumpFile = true;
                        DumpSettings->Length = device._FileName.Length;
                    }
                }
                HeadUnitLive = true;
                _ICAM2.startICAM2(device);
            }
            HeadUnitStat = true;
            HeadUnitView_barButtonItem.LargeImageIndex = 89;
        }

        /// <summary>
        /// Opens what the window starts with: the skin gallery, the device table that the source
        /// picker lists (row 0 opens a file), and the analysis window.
        /// </summary>
        private void LoadMDIForm()
        {
            InitSkinGallery();

            dataTableDevice = new DataTable("Device");
            dataTableDevice.Columns.Add("Name");
            dataTableDevice.Columns.Add("Description");
            dataTableDevice.Columns.Add("Addresses");
            dataTableDevice.Columns.Add("Source");
            dataTableDevice.Rows.Add("Open file", "A capture file", "", "");
            Adapters = new ClassDevice();
            Adapters.Fill(dataTableDevice);
            treeListSourceVideo.DataSource = dataTableDevice;
            dataTableDeviceInj = dataTableDevice.Clone();
            Adapters.Fill(dataTableDeviceInj);
            treeListInjAdapters.DataSource = dataTableDeviceInj;
            dataTableSourceInj = dataTableDeviceInj.Copy();
            treeListSourceInj.DataSource = dataTableSourceInj;
            mrfFileName = "\\RecentFiles.txt";
            MaxRecentFiles = 10;
            InitMostRecentFiles(null);
            treeList6.DataSource = LectureXML.LectureFichierXML(Module1.Get_settingsFile() + "\\CameraCalls.xml", true);
            biStyle.EditValue = Enum.Parse(typeof(RibbonControlStyle), LectureXML.Get_StyleName());

            FormAnalyse = new MJPEG.Forms.FormMainCF();
            FormAnalyse.MdiParent = this;
            FormAnalyse.MenuParent = this;
            FormAnalyse.LookAndFeel.SetSkinStyle(LectureXML.Get_SkinName().ToString());
            FormAnalyse.Show();
            MajButtons();
        }

        private static TreeListColumn Column(string fieldName, int visibleIndex)
        {
            return new TreeListColumn { Name = fieldName, FieldName = fieldName, Caption = fieldName, VisibleIndex = visibleIndex };
        }

        private static TreeList Tree(DockStyle dock, params TreeListColumn[] columns)
        {
            var tree = new TreeList { Dock = dock };
            tree.Columns.AddRange(columns);
            return tree;
        }

        private static BarButtonItem Button(string caption, ItemClickEventHandler click)
        {
            var item = new BarButtonItem { Caption = caption };
            if (click != null)
                item.ItemClick += click;
            return item;
        }

        private static BarEditItem EditItem(string caption, RepositoryItem edit, object value)
        {
            return new BarEditItem { Caption = caption, Edit = edit, EditValue = value };
        }

        private static RibbonPageGroup Group(RibbonPage page, string text, params BarItem[] items)
        {
            var group = new RibbonPageGroup(text);
            foreach (BarItem item in items)
                group.AddItem(item);
            page.AddGroup(group);
            return group;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ribbonControl1 = new RibbonControl();
            applicationMenu1 = new ApplicationMenu();
            timer1 = new Timer(components) { Interval = 500 };
            openFileDialog1 = new OpenFileDialog();
            saveFileDialog1 = new SaveFileDialog();
            saveFileDialogHUVS = new SaveFileDialog();
            bindingSourceDevice = new BindingSource(components);
            bindingSourceInjDevice = new BindingSource(components);
            bindingSourceSourceInj = new BindingSource(components);
            toolTipController1 = new DevExpress.Utils.ToolTipController();
            toolTipController2 = new DevExpress.Utils.ToolTipController();
            xtraTabbedMdiManager1 = new DevExpress.XtraTabbedMdi.XtraTabbedMdiManager();

            // video source: capture interfaces, then the recent files
            treeListSourceVideo = Tree(DockStyle.Top, Column("Name", 0), Column("Description", 1), Column("Source", -1));
            treeListFileVideo = Tree(DockStyle.Fill, Column("Name", 0), Column("FileName", -1), Column("Recent", -1), Column("Id", -1));
            popupContainerControlVideo = new PopupContainerControl { Size = new Size(420, 280) };
            popupContainerControlVideo.Controls.Add(treeListFileVideo);
            popupContainerControlVideo.Controls.Add(treeListSourceVideo);
            repositoryItemPopupContainerEditVideo = new RepositoryItemPopupContainerEdit { PopupControl = popupContainerControlVideo };
            toolStripMenuItem6 = new ToolStripMenuItem("Delete file");
            contextMenuStripVideo = new ContextMenuStrip(components);
            contextMenuStripVideo.Items.Add(toolStripMenuItem6);
            treeListFileVideo.ContextMenuStrip = contextMenuStripVideo;

            barEditItemSourceVideo = EditItem("Source", repositoryItemPopupContainerEditVideo, null);
            barEditItemSourceVideo.Width = 200;
            riicFormat = new RepositoryItemComboBox();
            riicFormat.Items.AddRange(new object[] { "UDP", "Ethernet" });
            barEditItemFormatVideo = EditItem("Format", riicFormat, null);
            Port_barEditItem = EditItem("Port", new RepositoryItemSpinEdit(), 0);
            EthrType_barEditItem = EditItem("EtherType", new RepositoryItemTextEdit(), "");

            // analysis options
            repositoryItemCheckEditStartImage = new RepositoryItemCheckEdit();
            repositoryItemCheckRP = new RepositoryItemCheckEdit();
            repositoryItemCheckEditRMJ = new RepositoryItemCheckEdit();
            repositoryItemCheckEdit3 = new RepositoryItemCheckEdit();
            repositoryItemCheckEditDV = new RepositoryItemCheckEdit();
            barEditItemStartImage = EditItem("Start of image", repositoryItemCheckEditStartImage, false);
            barEditItemRecordPcap = EditItem("Record pcap", repositoryItemCheckRP, false);
            barEditItemRecordMJ = EditItem("Record MJPEG", repositoryItemCheckEditRMJ, false);
            barEditItemChechVideo = EditItem("Check video", repositoryItemCheckEdit3, false);
            barEditItemDisplayVideo = EditItem("Display video", repositoryItemCheckEditDV, true);
            barEditItemKeepLast = EditItem("Keep last", new RepositoryItemCheckEdit(), false);

            barButtonItemStVideo = Button("Start", barButtonItemStVideo_ItemClick);
            barButtonItem42 = Button("New analysis", barButtonItem42_ItemClick);
            HeadUnitView_barButtonItem = Button("Head unit view", HeadUnitView_barButtonItem_ItemClick);

            // injection: adapters, then sources and files
            treeListInjAdapters = Tree(DockStyle.Fill, Column("Name", 0), Column("Description", 1), Column("Source", -1));
            trackBarControl4 = new TrackBarControl { Dock = DockStyle.Bottom };
            trackBarControl5 = new TrackBarControl { Dock = DockStyle.Bottom };
            popupContainerControl4 = new PopupContainerControl { Size = new Size(360, 240) };
            popupContainerControl4.Controls.AddRange(new Control[] { treeListInjAdapters, trackBarControl4, trackBarControl5 });
            repositoryItemPopupContainerEdit4 = new RepositoryItemPopupContainerEdit { PopupControl = popupContainerControl4 };
            treeListSourceInj = Tree(DockStyle.Top, Column("Name", 0));
            treeListFileInj = Tree(DockStyle.Fill, Column("Name", 0), Column("FileName", -1), Column("Recent", -1), Column("Id", -1));
            popupContainerControl7 = new PopupContainerControl { Size = new Size(360, 260) };
            popupContainerControl7.Controls.Add(treeListFileInj);
            popupContainerControl7.Controls.Add(treeListSourceInj);
            repositoryItemPopupContainerEdit5 = new RepositoryItemPopupContainerEdit { PopupControl = popupContainerControl7 };
            toolStripMenuDeleteInj = new ToolStripMenuItem("Delete file");
            contextMenuStripInj = new ContextMenuStrip(components);
            contextMenuStripInj.Items.Add(toolStripMenuDeleteInj);
            treeListFileInj.ContextMenuStrip = contextMenuStripInj;
            barEditItem3 = EditItem("Adapter", repositoryItemPopupContainerEdit4, null);
            barEditItem4 = EditItem("Source", repositoryItemPopupContainerEdit5, null);
            barButtonItemReplay = Button("Pcap inject", barButtonItemReplay_ItemClick);
            barButtonItem_ADTFplayer = Button("ADTF player", barButtonItem_ADTFplayer_ItemClick);
            barButtonItemRPC = Button("RPC", barButtonItemRPC_ItemClick);

            // camera: the calls in a popup, with the panels that a call enables
            treeList6 = Tree(DockStyle.Fill, Column("Service", 0), Column("RPC", 1), Column("RPCValue", 2));
            spinEdit7 = new SpinEdit { Dock = DockStyle.Top };
            textEdit1 = new TextEdit { Dock = DockStyle.Top };
            groupControl1 = new GroupControl { Text = "Value", Dock = DockStyle.Fill };
            groupControl1.Controls.Add(textEdit1);
            groupControl1.Controls.Add(spinEdit7);
            splitContainerControl7 = new SplitContainerControl { Dock = DockStyle.Fill };
            splitContainerControl7.Panel1.Controls.Add(treeList6);
            splitContainerControl7.Panel2.Controls.Add(groupControl1);
            popupContainerControl5 = new PopupContainerControl { Size = new Size(480, 240) };
            popupContainerControl5.Controls.Add(splitContainerControl7);
            repositoryItemPopupContainerEdit7 = new RepositoryItemPopupContainerEdit { PopupControl = popupContainerControl5 };
            barEditItem7 = EditItem("Camera", new RepositoryItemTextEdit(), null);
            barEditItem8 = EditItem("Port", new RepositoryItemTextEdit(), null);
            barEditItem10 = EditItem("Call", repositoryItemPopupContainerEdit7, null);
            barButtonItem32 = Button("Start", barButtonItem32_ItemClick);
            barButtonItem30 = Button("barButtonItem30", barButtonItem30_ItemClick);
            barButtonItem37 = Button("barButtonItem37", barButtonItem37_ItemClick);
            barButtonItem38 = Button("barButtonItem38", barButtonItem38_ItemClick);
            barButtonItem34 = Button("Camera settings", barButtonItem34_ItemClick);
            barButtonItem35 = Button("Camera update", barButtonItem35_ItemClick);
            barButtonItemCameras = Button("Cameras", barButtonItemCameras_ItemClick);

            // tool windows
            barButtonItem33 = Button("IP", barButtonItem33_ItemClick);
            barButtonItem39 = Button("Network information", barButtonItem39_ItemClick);
            barButtonItem40 = Button("Ping", barButtonItem40_ItemClick);
            barButtonItem41 = Button("Nodes", barButtonItem41_ItemClick);
            barButtonItem36 = Button("Save images", barButtonItem36_ItemClick);
            barButtonItem10 = Button("Cutter / splitter", barButtonItem10_ItemClick);

            // look: skins, the paint-style menu, the ribbon style
            rgbiSkins = new RibbonGalleryBarItem { Caption = "Skins" };
            barSubItemPaintStyle = new BarSubItem { Caption = "Paint style" };
            foreach (string skin in DevExpress.XtraBars.Helpers.SkinHelper.SkinNames)
            {
                BarButtonItem skinItem = Button(skin, OnPaintStyleClick);
                skinItem.Tag = skin;
                barSubItemPaintStyle.AddItem(skinItem);
            }
            riicStyle = new RepositoryItemComboBox();
            biStyle = EditItem("Ribbon style", riicStyle, null);

            // windows
            barButtonItemSVertical = Button("Tile vertical", barButtonItemSVertical_ItemClick);
            barButtonItemHorizental = Button("Tile horizontal", barButtonItemHorizental_ItemClick);
            barButtonItemCascade = Button("Cascade", barButtonItemCascade_ItemClick);
            barButtonItem7 = Button("Arrange", barButtonItem7_ItemClick);
            barButtonItem16 = Button("Tabbed", barButtonItem16_ItemClick);
            barButtonItem16.ButtonStyle = BarButtonStyle.Check;
            _Close = Button("Close", barButtonItem2_ItemClick);
            barMdiChildrenListItem1 = new BarMdiChildrenListItem { Caption = "Windows" };

            // help and the application menu
            WebSite = Button("Web site", WebSite_ItemClick);
            About = Button("About", About_ItemClick);
            barButtonItem6 = Button("Help", barButtonItem6_ItemClick);
            barSubOpen = new BarSubItem { Caption = "Open" };
            barSubOpen.ItemClick += barSubOpen_ItemClick;
            barButtonItem5 = Button("Exit", barButtonItem5_ItemClick);
            applicationMenu1.AddItem(barSubOpen);
            applicationMenu1.AddItem(barButtonItem5);

            ribbonPage1 = new RibbonPage("Video");
            ribbonPageGroup22 = Group(ribbonPage1, "Source", barEditItemSourceVideo, barEditItemFormatVideo, Port_barEditItem, EthrType_barEditItem);
            ribbonPageGroup23 = Group(ribbonPage1, "Options", barEditItemStartImage, barEditItemRecordPcap, barEditItemRecordMJ, barEditItemChechVideo, barEditItemDisplayVideo, barEditItemKeepLast);
            ribbonPageGroup24 = Group(ribbonPage1, "Analysis", barButtonItemStVideo, barButtonItem42, HeadUnitView_barButtonItem);
            ribbonPage2 = new RibbonPage("Tools");
            ribbonPageGroup2 = Group(ribbonPage2, "Camera", barEditItem7, barEditItem8, barEditItem10, barButtonItem32, barButtonItem30, barButtonItem37, barButtonItem38, barButtonItem34, barButtonItem35, barButtonItemCameras);
            ribbonPageGroup3 = Group(ribbonPage2, "Network", barButtonItem33, barButtonItem39, barButtonItem40, barButtonItem41);
            ribbonPageGroup17 = Group(ribbonPage2, "Files", barButtonItem36, barButtonItem10);
            ribbonPageGroup1 = Group(ribbonPage2, "Injection", barEditItem3, barEditItem4, barButtonItemReplay, barButtonItem_ADTFplayer, barButtonItemRPC);
            ribbonPage3 = new RibbonPage("View");
            ribbonPageGroup6 = Group(ribbonPage3, "Look", rgbiSkins, barSubItemPaintStyle, biStyle);
            ribbonPageGroup14 = Group(ribbonPage3, "Windows", barButtonItemSVertical, barButtonItemHorizental, barButtonItemCascade, barButtonItem7, barButtonItem16, _Close, barMdiChildrenListItem1);
            ribbonPageGroup21 = Group(ribbonPage3, "Help", WebSite, About, barButtonItem6);
            ribbonControl1.AddPage(ribbonPage1);
            ribbonControl1.AddPage(ribbonPage2);
            ribbonControl1.AddPage(ribbonPage3);
            ribbonControl1.ApplicationButtonDropDownControl = applicationMenu1;

            // events
            ribbonControl1.ApplicationButtonDoubleClick += ribbonControl1_ApplicationButtonDoubleClick;
            rgbiSkins.Gallery.ItemClick += rgbiSkins_Gallery_ItemClick;
            biStyle.EditValueChanged += biStyle_EditValueChanged;
            barEditItemFormatVideo.EditValueChanged += barEditItemFormatVideo_EditValueChanged;
            repositoryItemPopupContainerEditVideo.QueryResultValue += repositoryItemPopupContainerEditVideo_QueryResultValue;
            repositoryItemPopupContainerEdit4.QueryResultValue += repositoryItemPopupContainerEdit4_QueryResultValue;
            repositoryItemPopupContainerEdit5.QueryResultValue += repositoryItemPopupContainerEdit5_QueryResultValue;
            repositoryItemPopupContainerEdit7.QueryResultValue += repositoryItemPopupContainerEdit7_QueryResultValue;
            repositoryItemCheckEditStartImage.Click += repositoryItemCheckEditStartImage_Click;
            repositoryItemCheckRP.Click += repositoryItemCheckRP_Click;
            repositoryItemCheckEditRMJ.Click += repositoryItemCheckEditRMJ_Click;
            repositoryItemCheckEdit3.Click += repositoryItemCheckEdit3_Click;
            repositoryItemCheckEditDV.Click += repositoryItemCheckEditDV_Click;
            treeListSourceVideo.Click += treeListFileVideo_Click;
            treeListFileVideo.Click += treeListFileVideo_Click;
            treeListSourceVideo.DoubleClick += treeListFileVideo_DoubleClick;
            treeListFileVideo.DoubleClick += treeListFileVideo_DoubleClick;
            treeListSourceInj.Click += treeListSourceInj_Click_1;
            treeListFileInj.Click += treeListSourceInj_Click_1;
            treeListFileInj.DoubleClick += treeListFileInj_DoubleClick;
            treeList6.DoubleClick += treeList6_DoubleClick;
            treeList6.FocusedNodeChanged += treeList6_FocusedNodeChanged;
            trackBarControl4.ValueChanged += trackBarControl4_ValueChanged;
            trackBarControl5.ValueChanged += trackBarControl5_ValueChanged;
            toolStripMenuItem6.Click += toolStripMenuItem6_Click_1;
            toolStripMenuDeleteInj.Click += toolStripMenuDeleteInj_Click;
            toolTipController1.GetActiveObjectInfo += toolTipController1_GetActiveObjectInfo;
            toolTipController2.GetActiveObjectInfo += toolTipController2_GetActiveObjectInfo;
            treeListInjAdapters.ToolTipController = toolTipController1;
            treeListSourceVideo.ToolTipController = toolTipController1;
            treeListFileVideo.ToolTipController = toolTipController2;
            treeListFileInj.ToolTipController = toolTipController2;
            treeListSourceInj.ToolTipController = toolTipController2;
            timer1.Tick += timer1_Tick;
            Load += MenuGenerale_Load;
            FormClosing += MenuGenerale_FormClosing;
            MdiChildActivate += (sender, e) => MajButtons();

            IsMdiContainer = true;
            foreach (MdiClient client in Controls.OfType<MdiClient>())
                client.ControlRemoved += (sender, e) => BeginInvoke((Action)MajButtons);
            Ribbon = ribbonControl1;
            Controls.Add(ribbonControl1);
            ClientSize = new Size(1100, 720);
            Text = "Video Analyzer";
        }

        private RepositoryItemComboBox riicFormat;
        private BarSubItem barSubItemPaintStyle;
    }
}
