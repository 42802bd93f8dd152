extern alias decoder;
using System;
using System.IO;
using System.Linq;
using AVB1722_Decoder;
using DevExpress.XtraBars;
using ICAM2_Decoder;
using VelneRa;
using Xunit;

[Collection("SDL")]
public class HeadUnitTests
{
    public HeadUnitTests() { Ui.ResetSettings(); }

    /// <summary>
    /// The flag is read on the UI thread.
    /// </summary>
    static bool Flag(MenuGenerale menu, string name) => Ui.Run(() => Ui.Field<bool>(menu, name));

    static void SourceFile(MenuGenerale menu, string file)
    {
        Ui.Run(() => Ui.Call(menu, "AddToMostRecentFiles", file, null));
        // The test expects the newly added file as the list's last node.
        MjpegTests.Pick(menu, "treeListFileVideo", t => t.Nodes.Last());
    }

    [Fact]
    public void TheButtonShowsACaptureFileAndPressedAgainStopsIt()
    {
        var menu = VelneRaTests.Open();
        try
        {
            // a file that opens no window: pressed again, the button is back at its start
            var button = Ui.Field<BarItem>(menu, "HeadUnitView_barButtonItem");
            // A new name in the temp folder, so no such file exists and no window opens.
            SourceFile(menu, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pcap"));
            Ui.Run(button.PerformClick);
            Assert.True(Flag(menu, "HeadUnitStat"));
            Ui.Run(button.PerformClick);
            Assert.False(Flag(menu, "HeadUnitStat") || Flag(menu, "HeadUnitLive"));

            SourceFile(menu, AvtpCapture.WritePcap(AvtpCapture.StreamFrames()));
            Ui.Run(button.PerformClick);
            Assert.True(Flag(menu, "HeadUnitStat") && Flag(menu, "HeadUnitLive"));
            // 89 is the running image, 88 the idle one.
            Assert.Equal(89, button.LargeImageIndex);
            Assert.True(AvtpCapture.WaitFor(() => H264_PacketParser._RParsedCount == 5));

            Ui.Run(button.PerformClick);
            Assert.True(AvtpCapture.WaitFor(() => Ui.Run(() => !Flag(menu, "HeadUnitStat") && !Flag(menu, "HeadUnitLive"))));
            Assert.Equal(88, button.LargeImageIndex);
        }
        finally { VelneRaTests.Close(menu); }
    }

    [Fact]
    public void TheButtonReplaysARecordingAndItsWindowsCloseResetsTheButton()
    {
        string recording = RecordingTests.Record();
        var menu = VelneRaTests.Open();
        try
        {
            SourceFile(menu, recording);
            var button = Ui.Field<BarItem>(menu, "HeadUnitView_barButtonItem");
            Ui.Run(button.PerformClick);
            Assert.True(Flag(menu, "HeadUnitPlay"));
            // Waits for the player's window before pressing q.
            Assert.True(AvtpCapture.WaitFor(() => !HUVPlayer._Closed));
            System.Threading.Thread.Sleep(300);
            AvtpCapture.PressKey('q');
            Assert.True(AvtpCapture.WaitFor(() => Ui.Run(() => !Flag(menu, "HeadUnitStat") && !Flag(menu, "HeadUnitPlay"))));
            Assert.Equal(88, button.LargeImageIndex);
        }
        finally { VelneRaTests.Close(menu); }
    }

    [Fact]
    public void ALiveViewWithRecordPcapLeavesACompleteDumpAndClosingTheWindowStopsIt()
    {
        int closed = 0;
        ICAM2.WindowClosed onClosed = () => closed++;
        var menu = VelneRaTests.Open();
        try
        {
            MjpegTests.Pick(menu, "treeListSourceVideo", t => t.Nodes.First(n => (string)n.GetValue("Name") == "lo"));
            MjpegTests.Check(menu, "barEditItemRecordPcap");
            Ui.Run(Ui.Field<BarItem>(menu, "HeadUnitView_barButtonItem").PerformClick);
            // Gives the live capture time to start before frames arrive.
            System.Threading.Thread.Sleep(1500);
            var frames = AvtpCapture.StreamFrames();
            AvtpCapture.SendOnLoopback(frames);
            Assert.True(AvtpCapture.WaitFor(() => H264_PacketParser._WParsedCount >= 5));
            // Attached only after the pictures arrived, so only the close in finally is counted.
            ICAM2._WindowClosed += onClosed;
        }
        finally
        {
            VelneRaTests.Close(menu);
            ICAM2._WindowClosed -= onClosed;
        }
        Assert.Equal(1, closed);
        Assert.Equal(0, H264_PacketParser._WParsedCount);
        // The newest HeadUnit_*.pcap is this run's dump.
        string dump = MjpegTests.Newest("HeadUnit_*.pcap");
        // Counts AVTP frames by EtherType at offset 12, or at 16 behind a VLAN tag.
        Assert.True(AvtpCapture.WaitFor(() => AvtpCapture.ReadPcap(dump).Count(f => f.Length > 17 && (f[16] == 0x88 && f[17] == 0xB5 || f[12] == 0x88 && f[13] == 0xB5)) >= AvtpCapture.StreamFrames().Count));
    }
}
