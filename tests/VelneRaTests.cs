/*
 * UI tests for the VelneRa ribbon window and its MDI children, plus tests of the settings readers
 * behind them. All window work runs on the single UI thread held by Ui. Each test restores the
 * shipped settings files in its constructor, opens MenuGenerale through Open, presses bar items
 * looked up by private field name through Click, and closes the window in a finally block. Skins
 * and ribbon styles are checked both on the open windows and in Config.xml through LectureXML.
 * Modal dialogs are answered by Ui.WithDialogs, either closed or filled in with a file name.
 * SettingsTests covers LectureXML's write and read-back with fallbacks, the netpdl index, the data
 * tables and the indexer flags taken from a table row.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using MJPEG.Forms;
using VelneRa;
using Xunit;

/// <summary>
/// Sharing the "SDL" collection with RecordingTests keeps these tests from running alongside the
/// recording tests.
/// </summary>
[Collection("SDL")]
public class VelneRaTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from the shipped settings.
    /// </summary>
    public VelneRaTests() { Ui.ResetSettings(); }

    /// <summary>
    /// The window is created and shown on the UI thread, because WinForms controls belong to the
    /// thread that made them.
    /// </summary>
    internal static MenuGenerale Open() => Ui.Run(() => { var menu = new MenuGenerale(); menu.Show(); return menu; });
    /// <summary>
    /// Closing is skipped when a test has already closed the window, such as through Exit.
    /// </summary>
    internal static void Close(MenuGenerale menu) => Ui.Run(() => { if (!menu.IsDisposed) menu.Close(); });
    /// <summary>
    /// Bar items are private fields, so they are fetched by name and their click is raised on the
    /// UI thread.
    /// </summary>
    internal static void Click(MenuGenerale menu, string item) => Ui.Run(() => Ui.Field<BarItem>(menu, item).PerformClick());

    [Fact]
    public void StartShowsTheSplashThenTheRibbonWindowWithTheAnalysisWindow()
    {
        Ui.Run(() => { using (var splash = new Splach()) Assert.Equal(new Size(502, 279), splash.BackgroundImage.Size); });
        // LoadApplication reports success with the string "OK".
        Assert.Equal("OK", new ApplicationLoad().LoadApplication());
        var menu = Open();
        try
        {
            Ui.Run(() =>
            {
                Assert.True(menu.IsMdiContainer);
                // At start the analysis window is the only MDI child, and it points back to this
                // window as its parent.
                Assert.Same(menu.FormAnalyse, menu.MdiChildren.Single());
                Assert.Same(menu, menu.FormAnalyse.MenuParent);
            });
        }
        finally { Close(menu); }
    }

    [Fact]
    public void ASkinFromTheGalleryOrThePaintStyleMenuRestylesTheChildrenAndIsSaved()
    {
        var menu = Open();
        try
        {
            // Opening a second child shows the restyle reaching more than the analysis window.
            Click(menu, "barButtonItem33");
            var gallery = Ui.Field<RibbonGalleryBarItem>(menu, "rgbiSkins");
            // Raising the gallery's item click stands in for picking "Caramel" with the mouse.
            Ui.Run(() => gallery.Gallery.RaiseItemClick(gallery, gallery.Gallery.Items.First(i => i.Caption == "Caramel")));
            Ui.Run(() => Assert.All(menu.MdiChildren, child => Assert.Equal("Caramel", ((XtraForm)child).LookAndFeel.SkinName)));
            Assert.Equal("Caramel", LectureXML.Get_SkinName());

            var paintStyle = Ui.Field<BarSubItem>(menu, "barSubItemPaintStyle");
            // Paint style entries are found by their Tag, not by their caption.
            Ui.Run(() => paintStyle.ItemLinks.First(i => (string)i.Tag == "Coffee").PerformClick());
            Ui.Run(() => Assert.All(menu.MdiChildren, child => Assert.Equal("Coffee", ((XtraForm)child).LookAndFeel.SkinName)));
            Assert.Equal("Coffee", LectureXML.Get_SkinName());

            // A window opened after the change must start with the current skin, "Coffee".
            Click(menu, "barButtonItem40");
            Ui.Run(() => Assert.Equal("Coffee", menu.MdiChildren.OfType<FormPing>().Single().LookAndFeel.SkinName));
        }
        finally { Close(menu); }
    }

    [Fact]
    public void ARibbonStyleIsAppliedAndSaved()
    {
        var menu = Open();
        try
        {
            var style = Ui.Field<BarEditItem>(menu, "biStyle");
            var ribbon = Ui.Field<RibbonControl>(menu, "ribbonControl1");
            // Each style must reach the ribbon and be saved under its enum name.
            foreach (RibbonControlStyle chosen in new[] { RibbonControlStyle.Office2010, RibbonControlStyle.MacOffice, RibbonControlStyle.Office2007 })
            {
                Ui.Run(() => style.EditValue = chosen);
                Assert.Equal(chosen, ribbon.RibbonStyle);
                Assert.Equal(chosen.ToString(), LectureXML.Get_StyleName());
            }
            // Ending on Office2010 differs from Office2007, the style read when none is saved, so
            // the check after reopening can only pass from the saved value.
            Ui.Run(() => style.EditValue = RibbonControlStyle.Office2010);
        }
        finally { Close(menu); }

        // the saved style is the window's at its next start
        menu = Open();
        try { Assert.Equal(RibbonControlStyle.Office2010, Ui.Field<RibbonControl>(menu, "ribbonControl1").RibbonStyle); }
        finally { Close(menu); }
    }

    [Fact]
    public void WindowsTileCascadeTabAndCloseWhileTheButtonsFollowTheActiveChild()
    {
        var menu = Open();
        try
        {
            // Together with the analysis window this gives three children.
            Click(menu, "barButtonItem33");
            Click(menu, "barButtonItem40");
            Form[] children = Ui.Run(() => menu.MdiChildren);
            Click(menu, "barButtonItemSVertical");
            // Tiling side by side gives every child its own Left, and the next command gives every
            // child its own Top.
            Ui.Run(() => Assert.Equal(children.Length, children.Select(c => c.Left).Distinct().Count()));
            Click(menu, "barButtonItemHorizental");
            Ui.Run(() => Assert.Equal(children.Length, children.Select(c => c.Top).Distinct().Count()));
            // This item maximizes the active child, and the second click returns every child to
            // Normal.
            Click(menu, "barButtonItem16");
            Ui.Run(() => Assert.Equal(FormWindowState.Maximized, menu.ActiveMdiChild.WindowState));
            Click(menu, "barButtonItem16");
            Ui.Run(() => Assert.All(children, c => Assert.Equal(FormWindowState.Normal, c.WindowState)));

            var close = Ui.Field<BarItem>(menu, "_Close");
            for (int open = children.Length; open > 0; open--)
            {
                // Settle lets queued messages run so the enabled state of _Close follows the
                // active child before it is read.
                Ui.Settle();
                Assert.True(close.Enabled);
                Click(menu, "_Close");
                Ui.Settle();
                // Each click closes one child, so the count drops by one each pass until none is
                // left.
                Assert.Equal(open - 1, Ui.Run(() => menu.MdiChildren.Length));
            }
            // With no child left, both _Close and Cascade are disabled.
            Assert.False(close.Enabled);
            Assert.False(Ui.Field<BarItem>(menu, "barButtonItemCascade").Enabled);
        }
        finally { Close(menu); }
    }

    [Fact]
    public void ExitAndTheApplicationButtonsDoubleClickInOffice2007CloseTheWindow()
    {
        var menu = Open();
        Click(menu, "barButtonItem5");
        // Exit leaves the window either disposed or hidden.
        Assert.True(Ui.Run(() => menu.IsDisposed || !menu.Visible));

        menu = Open();
        var ribbon = Ui.Field<RibbonControl>(menu, "ribbonControl1");
        // The ribbon holds exactly one Button control, the application button.
        Button applicationButton = Ui.Run(() => ribbon.Controls.OfType<Button>().Single());
        Ui.Run(() => ribbon.RibbonStyle = RibbonControlStyle.Office2010);
        // Two clicks in a single UI call make a double click, which does not close the window in
        // Office2010 but does close it in Office2007.
        Ui.Run(() => { applicationButton.PerformClick(); applicationButton.PerformClick(); });
        Assert.True(Ui.Run(() => menu.Visible));
        Ui.Run(() => ribbon.RibbonStyle = RibbonControlStyle.Office2007);
        Ui.Run(() => { applicationButton.PerformClick(); applicationButton.PerformClick(); });
        Assert.True(Ui.Run(() => menu.IsDisposed || !menu.Visible));
    }

    [Fact]
    public void ToolItemsOpenTheirWindowsWithTheSavedSkin()
    {
        // The skin is saved before the window opens, so every window opened from it should read
        // "Lilian".
        LectureXML.Set_SkinName("Lilian");
        var menu = Open();
        try
        {
            var expected = new (string item, Type form)[]
            {
                ("barButtonItem33", typeof(FormIP)), ("barButtonItem34", typeof(FormCameraSettings)), ("barButtonItem35", typeof(FormCameraUpdate)),
                ("barButtonItem36", typeof(FormSaveImages)), ("barButtonItem39", typeof(FormNetworkInformation)), ("barButtonItem40", typeof(FormPing)),
                ("barButtonItem41", typeof(FormNodes)), ("barButtonItem10", typeof(CultterSplitterForm)), ("barButtonItemReplay", typeof(PcapInject)),
                ("barButtonItemRPC", typeof(RPCform)), ("barButtonItem_ADTFplayer", typeof(SendADTF_FileForm)), ("barButtonItem42", typeof(FormMainCF)),
            };
            foreach (var (item, form) in expected)
            {
                Click(menu, item);
                // Each item's window is expected to be the last MDI child once it opens.
                Form opened = Ui.Run(() => menu.MdiChildren.Last());
                Assert.IsType(form, opened);
                // The skin is checked for every form except these two.
                if (form != typeof(RPCform) && form != typeof(SendADTF_FileForm))
                    Assert.Equal("Lilian", ((XtraForm)opened).LookAndFeel.SkinName);
            }
            // barButtonItem42 ends on the window's own FormAnalyse as the last child, not on a new
            // window.
            Assert.Same(Ui.Run(() => menu.MdiChildren.Last()), menu.FormAnalyse);
            Assert.All(Ui.Run(() => menu.MdiChildren.OfType<FormMainCF>().ToList()), analysis => Assert.Equal("Lilian", analysis.LookAndFeel.SkinName));

            // About opens one modal dialog, which WithDialogs closes while returning its text.
            var about = Ui.WithDialogs(() => Ui.Field<BarItem>(menu, "About").PerformClick());
            Assert.Contains("Video Analyzer", Assert.Single(about));
        }
        finally { Close(menu); }
    }

    [Fact]
    public void TheConfigFrameDialogLoadsImportsAppliesAndExports()
    {
        string settings = Path.Combine(Ui.SettingsFolder, "ConfigFrame.xml");
        string other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        // The import file is the shipped settings with WIDTH set to 640 and RST_SYS set to True.
        File.WriteAllText(other, File.ReadAllText(settings).Replace("<WIDTH>1280</WIDTH>", "<WIDTH>640</WIDTH>").Replace("<RST_SYS>0</RST_SYS>", "<RST_SYS>True</RST_SYS>"));
        string exported = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

        var form = Ui.Run(() => { var f = new Config_frame_Settings_Form(); f.Show(); return f; });
        try
        {
            var width = Ui.Field<SpinEdit>(form, "spinEditWidth");
            // These starting values come from the shipped ConfigFrame.xml.
            Assert.Equal(1280, Ui.Run(() => width.Value));
            Assert.Equal(110, Ui.Run(() => Ui.Field<SpinEdit>(form, "spinEditH_FP").Value));

            // The import's open-file dialog is answered with the prepared file.
            Ui.WithDialogs(() => Ui.Field<SimpleButton>(form, "simpleButtonImport").PerformClick(), Ui.FileName(other));
            Assert.Equal(640, Ui.Run(() => width.Value));
            Assert.True(Ui.Run(() => form.checkEdit_RST_SYS.Checked));
            // Running the Load handler again shows 640, not the 1024 typed just before it.
            Ui.Run(() => { width.Value = 1024; Ui.Call(form, "Config_frame_Settings_Form_Load", form, EventArgs.Empty); });
            Assert.Equal(640, Ui.Run(() => width.Value));

            Ui.Run(() => { width.Value = 800; Ui.Field<SimpleButton>(form, "simpleButtonApplay").PerformClick(); });
            Assert.Contains("<WIDTH>800</WIDTH>", File.ReadAllText(settings));
            // The imported True is written back as 1.
            Assert.Contains("<RST_SYS>1</RST_SYS>", File.ReadAllText(settings));
            // a single digit typed over the 0 that the editor shows is taken
            var clockSource = Ui.Field<SpinEdit>(form, "spinEditCLK_SRC");
            // The digit is typed into the spin edit's inner text box rather than set through
            // Value.
            Ui.Run(() => { Ui.Controls(clockSource).OfType<TextBox>().Single().Text = "4"; Ui.Field<SimpleButton>(form, "simpleButtonApplay").PerformClick(); });
            Assert.Contains("<CLK_SRC>4</CLK_SRC>", File.ReadAllText(settings));

            Ui.Run(() => width.Value = 320);
            Ui.WithDialogs(() => Ui.Field<SimpleButton>(form, "simpleButtonExport").PerformClick(), Ui.FileName(exported));
            Assert.Contains("<WIDTH>320</WIDTH>", File.ReadAllText(exported));
            // Export writes the shown 320 to the chosen file and leaves the settings at the
            // applied 800.
            Assert.Contains("<WIDTH>800</WIDTH>", File.ReadAllText(settings));
        }
        finally { Ui.Run(() => form.Dispose()); }

        var menu = Open();
        try
        {
            var dialogs = Ui.WithDialogs(() => Ui.Field<BarItem>(menu, "barButtonItemCameras").PerformClick());
            // The cameras item opens a single dialog whose text includes "Apply".
            Assert.Contains("Apply", Assert.Single(dialogs));
        }
        finally { Close(menu); }
    }

    [Fact]
    public void ClosingTheMainWindowStopsItAndLogsNoError()
    {
        // The log's length is taken first, so any error written while closing would show as
        // growth.
        long before = File.Exists(LogMessage.LogFile) ? new FileInfo(LogMessage.LogFile).Length : 0;
        var menu = Open();
        Click(menu, "barButtonItem33");
        Form[] children = Ui.Run(() => menu.MdiChildren);
        Close(menu);
        // Closing the main window disposes every child it held.
        Assert.All(children, child => Assert.True(child.IsDisposed));
        Assert.Equal(before, File.Exists(LogMessage.LogFile) ? new FileInfo(LogMessage.LogFile).Length : 0);
    }
}

public class SettingsTests
{
    /// <summary>
    /// Each test starts from the shipped settings files.
    /// </summary>
    public SettingsTests() { Ui.ResetSettings(); }

    [Fact]
    public void ConfigXmlValuesAreWrittenAndReadBackWithTheirFallbacks()
    {
        LectureXML.Set_SkinName("Seven");
        LectureXML.Set_StyleName("MacOffice");
        LectureXML.Set_MACs("0A:0B:0C:0D:0E:0F");
        LectureXML.Set_MACd("1A:1B:1C:1D:1E:1F");
        LectureXML.Set_SYNC_FRAME_CYCLES(7);
        LectureXML.Set_RST_SYS(true);
        LectureXML.Set_RST_STAT(false);
        LectureXML.Set_RST_SALSA(true);
        LectureXML.Set_WIDTH(800);
        LectureXML.Set_HEIGHT(600);
        LectureXML.Set_ConvertFile(true);
        Assert.Equal(("Seven", "MacOffice", "0A:0B:0C:0D:0E:0F", "1A:1B:1C:1D:1E:1F"),
            (LectureXML.Get_SkinName(), LectureXML.Get_StyleName(), LectureXML.Get_MACs(), LectureXML.Get_MACd()));
        string config = File.ReadAllText(Path.Combine(Ui.SettingsFolder, "Config.xml"));
        // Booleans are written as 1 or 0, while ConvertFile is checked only for its tag.
        foreach (string value in new[] { "<SYNC_FRAME_CYCLES>7<", "<RST_SYS>1<", "<RST_STAT>0<", "<RST_SALSA>1<", "<WIDTH>800<", "<HEIGHT>600<", "<ConvertFile>" })
            Assert.Contains(value, config);

        // A skin marked inactive with no style or MAC entries makes the getters fall back to Blue,
        // Office2007 and 01:01:01:01:01:01.
        File.WriteAllText(Path.Combine(Ui.SettingsFolder, "Config.xml"), "<Config><Skin active=\"False\"><name>Black</name></Skin></Config>");
        Assert.Equal(("Blue", "Office2007", "01:01:01:01:01:01"), (LectureXML.Get_SkinName(), LectureXML.Get_StyleName(), LectureXML.Get_MACs()));
        File.Delete(Path.Combine(Ui.SettingsFolder, "Config.xml"));
        // With no Config.xml at all, the skin still falls back to Blue.
        Assert.Equal("Blue", LectureXML.Get_SkinName());
    }

    [Fact]
    public void TheActiveNetpdlIndexTheXmlTablesAndTheProtocolTables()
    {
        string netpdl = Path.Combine(Ui.SettingsFolder, "netpdl_config.xml");
        File.WriteAllText(netpdl, "<c><netpdl_db active=\"False\">a</netpdl_db><netpdl_db active=\"True\">b</netpdl_db><netpdl_db>c</netpdl_db></c>");
        // The second entry is the one marked "True", giving index 1.
        Assert.Equal(1, LectureXML.Get_Default_netpdl_Index());
        File.WriteAllText(netpdl, "<c><netpdl_db active=\"true\">a</netpdl_db><netpdl_db>b</netpdl_db></c>");
        // With the attribute in lower case on the first of two entries, the expected index is 2.
        Assert.Equal(2, LectureXML.Get_Default_netpdl_Index());

        // With true passed, the table's columns are taken from the file, giving these three names.
        DataTable calls = LectureXML.LectureFichierXML(Path.Combine(Ui.SettingsFolder, "CameraCalls.xml"), true);
        Assert.Equal(new[] { "Service", "RPC", "RPCValue" }, calls.Columns.Cast<DataColumn>().Select(c => c.ColumnName));

        DataTable etherTypes = injSettings.GetEtherType();
        Assert.Equal("NONE", etherTypes.Rows[0]["Name"]);
        // The code is stored as a ushort, so it is compared as one.
        Assert.Equal((ushort)0x88B5, etherTypes.Select("Name = 'IEEE 1722'").Single()["Code"]);
        Assert.Equal("NONE", injSettings.GetIPProtocol().Rows[0]["Name"]);
    }

    [Fact]
    public unsafe void IndexerSettingsTakeTheirColumnsFromRowZero()
    {
        var table = new DataTable();
        for (int i = 0; i < 15; i++) table.Columns.Add("c" + i, typeof(bool));
        // Row zero sets only columns 2, 9 and 14 to true.
        table.Rows.Add(Enumerable.Range(0, 15).Select(i => (object)(i == 2 || i == 9 || i == 14)).ToArray());
        _CF_IndexerSettings settings = new _CF_IndexerSettings();
        // set_indexerSettings writes through the static pointer into this local struct.
        Convertion.CurrentIndexerSettings = &settings;
        Convertion.set_indexerSettings(table);
        // These assertions fix which flags row zero turns on and which it leaves off.
        Assert.True(settings.BreakDecodingAtDashCam);
        Assert.False(settings.BreakDecodingAtHu);
        Assert.True(settings.DiagAddr_show);
        Assert.True(settings.EcuQualifier_show);
        Assert.False(settings.ShowTrigger);
    }
}
