using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using MJPEG.Forms;
using VelneRa;
using Xunit;

[Collection("SDL")]
public class MjpegTests
{
    static readonly byte[] Red = MjpegCapture.Jpeg(Color.Red), Green = MjpegCapture.Jpeg(Color.Lime), Blue = MjpegCapture.Jpeg(Color.Blue);
    static readonly string RecentFiles = Path.Combine(Application.StartupPath, "RecentFiles.txt");

    public MjpegTests()
    {
        Ui.ResetSettings();
        File.Delete(RecentFiles);
    }

    /// <summary>Picks a node of the source popup's tree as a user does: click, double click, popup closes.</summary>
    internal static void Pick(MenuGenerale menu, string tree, Func<TreeList, DevExpress.XtraTreeList.Nodes.TreeListNode> node)
    {
        var popup = Ui.Field<PopupContainerControl>(menu, "popupContainerControlVideo");
        var list = Ui.Field<TreeList>(menu, tree);
        Ui.Run(() =>
        {
            popup.OwnerEdit.ShowPopup();
            list.FocusedNode = node(list);
            Ui.Call(list, "OnClick", EventArgs.Empty);
            Ui.Call(list, "OnDoubleClick", EventArgs.Empty);
        });
    }

    /// <summary>Rests the pointer on a row of the tree and returns the text of the tooltip that comes.</summary>
    static string ToolTip(MenuGenerale menu, string controller, TreeList tree, int row)
    {
        string text = null;
        var tips = Ui.Field<DevExpress.Utils.ToolTipController>(menu, controller);
        DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler read = (s, e) => text = e.Info?.Text;
        tips.GetActiveObjectInfo += read;
        Ui.Run(() =>
        {
            ListView view = tree.Controls.OfType<ListView>().Single();
            Rectangle bounds = view.Items[row].Bounds;
            Cursor.Position = view.PointToScreen(new Point(bounds.Left + 5, bounds.Top + bounds.Height / 2));
            Ui.Call(view, "OnMouseHover", EventArgs.Empty);
        });
        tips.GetActiveObjectInfo -= read;
        return text;
    }

    internal static void Check(MenuGenerale menu, string item) =>
        Ui.Run(() => Ui.Call(Ui.Field<System.Collections.Generic.List<Control>>(Ui.Field<BarItem>(menu, item), "_Links")[0].Controls[1], "OnClick", EventArgs.Empty));

    static int Count(FormMainCF form, string counter) => Ui.Field<int>(form, counter);

    internal static string Newest(string pattern) =>
        new DirectoryInfo(FormMainCF.CaptureFolder).GetFiles(pattern).OrderBy(f => f.LastWriteTimeUtc).Last().FullName;

    [Fact]
    public void TheSourcePickerListsInterfacesAndRecentFilesAndTheInjectionPickersAnswer()
    {
        string capture = AvtpCapture.WritePcap(MjpegCapture.Frames(p => MjpegCapture.Udp(p), Red));
        string recording = Path.ChangeExtension(capture, ".huv");
        File.WriteAllText(recording, "");
        var menu = VelneRaTests.Open();
        try
        {
            var sources = Ui.Field<TreeList>(menu, "treeListSourceVideo");
            Ui.Run(() =>
            {
                Assert.Equal("Open file", sources.Nodes[0].GetValue("Name"));
                Assert.Contains("lo", sources.Nodes.Select(n => (string)n.GetValue("Name")));
            });
            var popup = Ui.Field<PopupContainerControl>(menu, "popupContainerControlVideo");
            Ui.Run(() => popup.OwnerEdit.ShowPopup());
            int lo = Ui.Run(() => sources.Nodes.ToList().FindIndex(n => (string)n.GetValue("Name") == "lo"));
            Assert.Equal("Source : lo \n", ToolTip(menu, "toolTipController1", sources, lo));
            Assert.Equal("A previously captured file/Most recent sessions.", ToolTip(menu, "toolTipController1", sources, 0));
            Ui.WithDialogs(() => popup.OwnerEdit.ClosePopup());

            Ui.WithDialogs(() => Ui.Field<BarItem>(menu, "barSubOpen").PerformClick(), Ui.FileName(capture));
            Assert.Equal(capture, Ui.Field<BarEditItem>(menu, "barEditItemSourceVideo").EditValue);
            Assert.Equal(capture, File.ReadAllLines(RecentFiles).Single());

            Ui.WithDialogs(() => Pick(menu, "treeListSourceVideo", t => t.Nodes[0]), Ui.FileName(recording));
            Assert.Equal(recording, Ui.Field<BarEditItem>(menu, "barEditItemSourceVideo").EditValue);
            Assert.False(Ui.Field<BarItem>(menu, "barButtonItemStVideo").Enabled);
            Ui.Run(() => popup.OwnerEdit.ShowPopup());
            Assert.Equal("\nRight click to add files.\n", ToolTip(menu, "toolTipController2", Ui.Field<TreeList>(menu, "treeListFileVideo"), 0));
            Ui.Run(() => popup.OwnerEdit.ClosePopup());

            // the injection popups closed without a pick take the first node
            var adapters = Ui.Field<TreeList>(menu, "treeListInjAdapters");
            var adapterPopup = Ui.Field<PopupContainerControl>(menu, "popupContainerControl4");
            var injectionSources = Ui.Field<PopupContainerControl>(menu, "popupContainerControl7");
            Ui.Run(() =>
            {
                adapterPopup.OwnerEdit.ShowPopup();
                adapterPopup.OwnerEdit.ClosePopup();
                injectionSources.OwnerEdit.ShowPopup();
                injectionSources.OwnerEdit.ClosePopup();
            });
            Assert.Equal(Ui.Run(() => adapters.Nodes[0].GetValue("Name")), Ui.Field<BarEditItem>(menu, "barEditItem3").EditValue);
            Assert.Equal(Ui.Run(() => Ui.Field<TreeList>(menu, "treeListSourceInj").Nodes[0].GetValue("Name")), Ui.Field<BarEditItem>(menu, "barEditItem4").EditValue);
            Ui.Run(() =>
            {
                adapterPopup.OwnerEdit.ShowPopup();
                adapters.FocusedNode = adapters.Nodes.First(n => (string)n.GetValue("Name") == "lo");
                adapterPopup.OwnerEdit.ClosePopup();
            });
            Assert.Equal("lo", Ui.Field<BarEditItem>(menu, "barEditItem3").EditValue);
        }
        finally { VelneRaTests.Close(menu); }

        menu = VelneRaTests.Open();
        try
        {
            var files = Ui.Field<TreeList>(menu, "treeListFileVideo");
            Ui.Run(() => Assert.Equal(new[] { capture, recording }, files.Nodes.Select(n => (string)n.GetValue("Name"))));
            Ui.Run(() => { files.FocusedNode = files.Nodes[0]; Ui.Field<ToolStripMenuItem>(menu, "toolStripMenuItem6").PerformClick(); });
            Ui.Run(() => Assert.Equal(new[] { recording }, files.Nodes.Select(n => (string)n.GetValue("Name"))));
            Assert.Equal(new[] { recording }, File.ReadAllLines(RecentFiles));

            // ten at the most: the eleventh drops the oldest
            var names = Enumerable.Range(1, 10).Select(i => "/tmp/recent" + i + ".pcap").ToList();
            Ui.Run(() => names.ForEach(name => Ui.Call(menu, "AddToMostRecentFiles", name, null)));
            Ui.Run(() => Assert.Equal(names, files.Nodes.Select(n => (string)n.GetValue("Name"))));
        }
        finally { VelneRaTests.Close(menu); }
    }

    [Fact]
    public void UdpShowsThePortFieldAndAnyOtherFormatTheEtherTypeField()
    {
        var menu = VelneRaTests.Open();
        try
        {
            var format = Ui.Field<BarEditItem>(menu, "barEditItemFormatVideo");
            var port = Ui.Field<BarEditItem>(menu, "Port_barEditItem");
            var etherType = Ui.Field<BarEditItem>(menu, "EthrType_barEditItem");
            Ui.Run(() => format.EditValue = "UDP");
            Assert.Equal((BarItemVisibility.Always, BarItemVisibility.Never), (port.Visibility, etherType.Visibility));
            Ui.Run(() => format.EditValue = "Ethernet");
            Assert.Equal((BarItemVisibility.Never, BarItemVisibility.Always), (port.Visibility, etherType.Visibility));
        }
        finally { VelneRaTests.Close(menu); }
    }

    [Fact]
    public void StartAnalysesACaptureFileShowsAndRecordsItsPicturesAndStopEndsIt()
    {
        var frames = MjpegCapture.Frames(p => MjpegCapture.Udp(p, 40000), Red, Green, Blue);
        frames.Insert(2, (MjpegCapture.Udp(new byte[] { 0xFF, 0xD8, 1, 2 }, 6000), 10));
        string capture = AvtpCapture.WritePcap(frames);
        var menu = VelneRaTests.Open();
        try
        {
            Ui.Run(() => Ui.Call(menu, "AddToMostRecentFiles", capture, null));
            Pick(menu, "treeListFileVideo", t => t.Nodes.Last());
            Ui.Run(() =>
            {
                Ui.Field<BarEditItem>(menu, "barEditItemFormatVideo").EditValue = "UDP";
                Ui.Field<BarEditItem>(menu, "Port_barEditItem").EditValue = 40000m;
            });
            Check(menu, "barEditItemRecordMJ");
            Check(menu, "barEditItemChechVideo");
            var start = Ui.Field<BarItem>(menu, "barButtonItemStVideo");
            Ui.Run(() => start.PerformClick());
            Assert.Equal("Stop", start.Caption);
            FormMainCF analysis = menu.FormAnalyse;
            Assert.True(AvtpCapture.WaitFor(() => Count(analysis, "_Pictures") == 3));
            Ui.Settle();
            Assert.Equal(0, Count(analysis, "_Broken"));
            Bitmap shown = Ui.Run(() => new Bitmap(Ui.Field<PictureBox>(analysis, "pictureBox").Image));
            Assert.True(shown.GetPixel(16, 12).B > 200 && shown.GetPixel(16, 12).R < 60);

            Ui.Run(() => start.PerformClick());
            Assert.Equal("Start", start.Caption);
            Assert.Equal(3, MjpegCapture.Pictures(File.ReadAllBytes(Newest("*.mjpeg"))));

            // closing the window while it runs sets the button back
            Ui.Run(() => start.PerformClick());
            Assert.Equal("Stop", start.Caption);
            VelneRaTests.Click(menu, "_Close");
            Assert.Equal("Start", start.Caption);
        }
        finally { VelneRaTests.Close(menu); }
    }

    [Fact]
    public void StartAnalysesALiveInterfaceAndRecordsItsCapture()
    {
        var menu = VelneRaTests.Open();
        try
        {
            Pick(menu, "treeListSourceVideo", t => t.Nodes.First(n => (string)n.GetValue("Name") == "lo"));
            // an Open cancelled, from the source popup or the application menu, keeps the interface
            Ui.WithDialogs(() => Pick(menu, "treeListSourceVideo", t => t.Nodes[0]));
            Ui.WithDialogs(() => Ui.Field<BarItem>(menu, "barSubOpen").PerformClick());
            Assert.Equal("lo", Ui.Field<BarEditItem>(menu, "barEditItemSourceVideo").EditValue);
            Ui.Run(() =>
            {
                Ui.Field<BarEditItem>(menu, "barEditItemFormatVideo").EditValue = "Ethernet";
                Ui.Field<BarEditItem>(menu, "EthrType_barEditItem").EditValue = "0x22F0";
            });
            Check(menu, "barEditItemRecordPcap");
            var start = Ui.Field<BarItem>(menu, "barButtonItemStVideo");
            Ui.Run(() => start.PerformClick());
            Assert.Equal("Stop", start.Caption);
            var frames = MjpegCapture.Frames(p => MjpegCapture.Ether(p), Red, Green);
            AvtpCapture.SendOnLoopback(frames);
            Assert.True(AvtpCapture.WaitFor(() => Count(menu.FormAnalyse, "_Pictures") >= 2));
            Ui.Run(() => start.PerformClick());
            Assert.Equal("Start", start.Caption);
            Assert.True(AvtpCapture.ReadPcap(Newest("*.pcap")).Count(f => f[12] == 0x22 && f[13] == 0xF0) >= frames.Count);
        }
        finally { VelneRaTests.Close(menu); }
    }

    [Fact]
    public void TheOptionsReachTheAnalysisWindowAndTheSourceIsCopiedToIt()
    {
        var menu = VelneRaTests.Open();
        try
        {
            FormMainCF analysis = menu.FormAnalyse;
            foreach (var (item, flag) in new[] { ("barEditItemStartImage", "StartOfImage"), ("barEditItemRecordPcap", "RecordPcap"),
                ("barEditItemRecordMJ", "RecordMJ"), ("barEditItemChechVideo", "ChechVideo"), ("barEditItemDisplayVideo", "DisplayVideo") })
            {
                bool before = Convert.ToBoolean(Ui.Field<BarEditItem>(menu, item).EditValue);
                Check(menu, item);
                Assert.Equal(!before, Ui.Field<bool>(analysis, flag));
                Assert.Equal(!before, Ui.Field<BarEditItem>(menu, item).EditValue);
            }
            Ui.Run(() => Ui.Call(menu, "AddToMostRecentFiles", "/tmp/some.pcap", null));
            Pick(menu, "treeListFileVideo", t => t.Nodes.Last());
            Assert.True(AvtpCapture.WaitFor(() => analysis.FileName2 == "/tmp/some.pcap", 3000));
        }
        finally { VelneRaTests.Close(menu); }
    }

    [Fact]
    public void StartRefusesAMissingSourceOrFormatAndALiveStartWithoutAnInterface()
    {
        var menu = VelneRaTests.Open();
        try
        {
            var start = Ui.Field<BarItem>(menu, "barButtonItemStVideo");
            Ui.Run(() => Ui.Field<BarEditItem>(menu, "barEditItemSourceVideo").EditValue = null);
            Assert.Contains("Select Source", Assert.Single(Ui.WithDialogs(start.PerformClick)));
            Ui.Run(() => Ui.Field<BarEditItem>(menu, "barEditItemSourceVideo").EditValue = "lo");
            Assert.Contains("Select a packet format.", Assert.Single(Ui.WithDialogs(start.PerformClick)));
            Ui.Run(() =>
            {
                Ui.Field<BarEditItem>(menu, "barEditItemFormatVideo").EditValue = "UDP";
                Ui.Field<TreeList>(menu, "treeListSourceVideo").FocusedNode = null;
            });
            Assert.Empty(Ui.WithDialogs(start.PerformClick));
            Assert.Equal("Start", start.Caption);
        }
        finally { VelneRaTests.Close(menu); }
    }
}

/// <summary>The rules of putting pictures together, through FormMainCF on its own.</summary>
[Collection("SDL")]
public class MjpegRulesTests
{
    static FormMainCF Analyse(bool startOfImage, System.Collections.Generic.List<(byte[], int)> frames, bool udp = true)
    {
        string capture = AvtpCapture.WritePcap(frames);
        var form = Ui.Run(() => { var f = new FormMainCF(); f.Show(); return f; });
        Ui.Run(() => form.StartAnalyse(false, true, false, false, true, startOfImage, true, capture, udp ? "UDP" : "Ethernet", MjpegCapture.Port, "22F0"));
        Assert.True(AvtpCapture.WaitFor(() => !Ui.Field<Thread>(form, "_Analysis").IsAlive));
        Ui.Settle();
        return form;
    }

    static (int, int) Counts(FormMainCF form) => (Ui.Field<int>(form, "_Pictures"), Ui.Field<int>(form, "_Broken"));

    [Fact]
    public void PicturesSplitOverFramesAreJoinedAndOtherPortsOrEtherTypesIgnored()
    {
        byte[] picture = MjpegCapture.Jpeg(Color.Red);
        var frames = MjpegCapture.Frames(p => MjpegCapture.Udp(p), picture, picture);
        frames.Insert(1, (MjpegCapture.Udp(picture, 6000), 0));
        frames.Insert(1, (MjpegCapture.Ether(picture), 0));
        Assert.True(frames.Count > 5);
        Assert.Equal((2, 0), Counts(Analyse(false, frames)));

        var ether = MjpegCapture.Frames(p => MjpegCapture.Ether(p), picture);
        ether.Add((MjpegCapture.Ether(picture, 0x22F1), 50));
        ether.Add((MjpegCapture.Udp(picture), 60));
        Assert.Equal((1, 0), Counts(Analyse(false, ether, udp: false)));
    }

    [Fact]
    public void ABrokenPictureIsCounted()
    {
        byte[] broken = new byte[] { 0xFF, 0xD8 }.Concat(Enumerable.Repeat((byte)0x55, 200)).Concat(new byte[] { 0xFF, 0xD9 }).ToArray();
        Assert.Equal((2, 1), Counts(Analyse(true, MjpegCapture.Frames(p => MjpegCapture.Udp(p), broken, MjpegCapture.Jpeg(Color.Red)))));
    }

    [Fact]
    public void DataBeforeTheFirstStartOfImageIsDroppedOnlyWithStartOfImage()
    {
        byte[] picture = MjpegCapture.Jpeg(Color.Green);
        var frames = MjpegCapture.Frames(p => MjpegCapture.Udp(p), picture, picture);
        frames.Insert(0, (MjpegCapture.Udp(picture.Skip(picture.Length / 2).ToArray()), 0));
        Assert.Equal((2, 0), Counts(Analyse(true, frames)));
        Assert.Equal((2, 1), Counts(Analyse(false, frames)));
    }
}
