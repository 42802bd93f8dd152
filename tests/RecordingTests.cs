/*
 * Tests that record an H.264 capture into a .huv picture file with a tab-separated .xls index
 * beside it, then read the pictures back, replay them and check error logging. Record drives the
 * live path through ICAM2: it sets the output file, starts on a written capture, waits for five
 * parsed pictures and closes the window with Esc. RecordDirect and RecordInto write solid grey
 * pictures straight through OfflineStream, so the index rules can be tested without a capture. The
 * reading tests depend on these two writers for their files.
 */
extern alias decoder;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using AVB1722_Decoder;
using ICAM2_Decoder;
using Xunit;

/// <summary>
/// xUnit runs every class in the "SDL" collection one after another, so these tests never overlap
/// with the window tests that share it.
/// </summary>
[Collection("SDL")]
public class RecordingTests
{
    /// <summary>
    /// Format "N" gives 32 hex digits with no hyphens, so each call returns a new temp path with
    /// the given ending.
    /// </summary>
    static string TempFile(string ending) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ending);

    /// <summary>Records the test stream through ICAM2 and closes the window with Esc.</summary>
    internal static string Record()
    {
        string stream = TempFile(".huv");
        // The handler counts closes, and the event is static, so it is removed in the finally
        // block to keep it from firing into later tests.
        int closed = 0;
        ICAM2.WindowClosed onClosed = () => closed++;
        ICAM2._WindowClosed += onClosed;
        var icam = new ICAM2();
        try
        {
            icam.saveICAM2Stream(stream);
            icam.startICAM2(new ICAM2_Decoder.Device { _FileName = AvtpCapture.WritePcap(AvtpCapture.StreamFrames()) });
            // The static parse counter reaching 5 means every picture of the test capture has gone
            // through the parser.
            Assert.True(AvtpCapture.WaitFor(() => H264_PacketParser._RParsedCount == 5));
            // Taking and releasing the decoder's SDL lock makes the key press wait until whoever
            // holds that lock at this moment has let it go.
            lock (decoder::Module1._SDLLock) { }
            AvtpCapture.PressKey(27);
            Assert.True(AvtpCapture.WaitFor(() => closed > 0));
        }
        finally
        {
            // The recorder is stopped even when an assertion above fails.
            icam.stopICAM2();
            ICAM2._WindowClosed -= onClosed;
        }
        return stream;
    }

    [Fact]
    public void RecordedPicturesReadBackWithSizeColourAndDuration()
    {
        string stream = Record();
        // The index holds two lines besides one row per picture, so five pictures give 7 lines.
        Assert.Equal(2 + 5, File.ReadAllLines(stream + ".xls").Length);

        var icam = new ICAM2();
        icam.readICAM2OfflineStream(stream);
        Assert.Equal(5, icam.getImageCount());
        var durations = new short[5];
        for (int i = 0; i < 5; i++)
        {
            // The duration of picture i is written into durations[i] through the ref argument.
            using (var image = (Bitmap)icam.getOfflineImage(i, ref durations[i]))
            {
                Assert.Equal(new Size(64, 48), image.Size);
                if (i == 0)
                {
                    // the first picture is magenta there (FFmpeg's own decode: 254, 0, 255)
                    Color c = image.GetPixel(20, 10);
                    // The loose bounds accept small colour changes introduced between decoding and
                    // the returned bitmap.
                    Assert.True(c.R > 230 && c.G < 25 && c.B > 230, c.ToString());
                }
            }
        }
        // The first picture reads back with duration 0 and each later one with 40.
        Assert.Equal(new short[] { 0, 40, 40, 40, 40 }, durations);

        // a second call reads the file that it is given
        icam.readICAM2OfflineStream(RecordDirect(40, 40));
        // The second file holds two 8 by 4 pictures, and the count now reflects that file, not the
        // five-picture recording.
        Assert.Equal(2, icam.getImageCount());
        // durations[0] is only scratch space for the ref argument here.
        Assert.Equal(new Size(8, 4), icam.getOfflineImage(1, ref durations[0]).Size);
    }

    [Fact]
    public void ReplayWindowOpensAndItsCloseIsReported()
    {
        string stream = Record();
        int closed = 0;
        ICAM2.OfflinePlayerWindowClosed onClosed = () => closed++;
        ICAM2._OfflinePlayerWindowClosed += onClosed;
        try
        {
            var icam = new ICAM2();
            icam.startOfflinePlayer(stream);
            // The window counts as open once HUVPlayer._Closed turns false.
            Assert.True(AvtpCapture.WaitFor(() => !HUVPlayer._Closed));
            System.Threading.Thread.Sleep(300);
            AvtpCapture.PressKey('q');
            // The close event must fire exactly once after 'q' is pressed, and the player's flag
            // must be set back.
            Assert.True(AvtpCapture.WaitFor(() => closed == 1));
            Assert.True(HUVPlayer._Closed);
        }
        finally
        {
            ICAM2._OfflinePlayerWindowClosed -= onClosed;
        }
    }

    [Fact]
    public void ErrorsReachTheLogFileWithTheirStampAndNothingIsLeftRunning()
    {
        string missing = TempFile(".pcap");
        // Only the growth past the earlier length counts, which starts at 0 when the log does not
        // exist yet.
        string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ICAM2_Log.txt");
        long before = File.Exists(log) ? new FileInfo(log).Length : 0;
        var icam = new ICAM2();
        icam.startICAM2(new ICAM2_Decoder.Device { _FileName = missing });
        try
        {
            // the log is written without sharing, so it is only read once the line is there
            Assert.True(AvtpCapture.WaitFor(() => File.Exists(log) && new FileInfo(log).Length > before));
            // The short wait gives the writer time to close the file before it is read.
            System.Threading.Thread.Sleep(200);
            Assert.Matches(@"\[ [^\]]+ \] Error: cannot open " + missing, File.ReadAllText(log));
        }
        finally
        {
            icam.stopICAM2();
        }

        // a capture with no stream: the error is logged, the parser and the player stop by themselves
        string noStream = AvtpCapture.WritePcap(new System.Collections.Generic.List<(byte[], int)> { (MjpegCapture.Ether(new byte[60]), 0) });
        before = new FileInfo(log).Length;
        icam = new ICAM2();
        icam.startICAM2(new ICAM2_Decoder.Device { _FileName = noStream });
        try
        {
            Assert.True(AvtpCapture.WaitFor(() => new FileInfo(log).Length > before));
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // The parser and player fields are private, so reflection polls until a player exists,
            // the parser has stopped and the player's _StartStop flag is false.
            Assert.True(AvtpCapture.WaitFor(() =>
            {
                object parser = typeof(ICAM2).GetField("_H264_PacketsParser", flags).GetValue(icam);
                object player = typeof(ICAM2).GetField("_H264_Player", flags).GetValue(icam);
                return player != null && !((H264_PacketParser)parser).isParserStarted() && !(bool)player.GetType().GetField("_StartStop", flags).GetValue(player);
            }));
            Assert.Contains("Error: no H.264 stream in " + noStream, File.ReadAllText(log));
        }
        finally
        {
            icam.stopICAM2();
        }
    }

    static string RecordDirect(params ulong[] durations) => RecordInto(TempFile(".huv"), durations);

    /// <summary>Records solid grey pictures straight through OfflineStream.</summary>
    static unsafe string RecordInto(string stream, params ulong[] durations)
    {
        var recording = new OfflineStream(stream);
        // 8 by 4 pixels at 3 bytes each is 96 bytes, every one filled with 0x80 grey.
        IntPtr pixels = Marshal.AllocHGlobal(8 * 4 * 3);
        Marshal.Copy(Enumerable.Repeat((byte)0x80, 8 * 4 * 3).ToArray(), 0, pixels, 8 * 4 * 3);
        // The line size of 24 bytes is exactly one 8-pixel row, with no padding.
        var picture = new AVPicture { _Data = (byte*)pixels, _LineSize = 8 * 3 };
        foreach (ulong duration in durations)
            recording.savePicture(&picture, 8, 4, duration);
        Assert.True(recording.closeStreamFile());
        // The buffer is freed only after the last savePicture call and the close.
        Marshal.FreeHGlobal(pixels);
        return stream;
    }

    [Fact]
    public unsafe void EachRowOfAPictureOfAnyWidthReadsBackAtItsStride()
    {
        string stream = TempFile(".huv");
        var recording = new OfflineStream(stream);
        // Values i * 5 for i from 0 to 44 stay at or below 220, so each fits in a byte and every
        // channel is distinct.
        byte[] rgb = Enumerable.Range(0, 5 * 3 * 3).Select(i => (byte)(i * 5)).ToArray();
        fixed (byte* pixels = rgb)
        {
            // A width of 5 gives 15-byte rows, which is not a multiple of 4, while the bitmap pads
            // each row to 16 bytes, so every row must be read at its own stride.
            var picture = new AVPicture { _Data = pixels, _LineSize = 5 * 3 };
            recording.savePicture(&picture, 5, 3, 40);
        }
        Assert.True(recording.closeStreamFile());

        var reader = new OfflineStream(stream);
        reader.readOfflineStream();
        short duration = 0;
        using (var image = (Bitmap)reader.getImage(0, ref duration))
            for (int y = 0; y < 3; y++)
                for (int x = 0; x < 5; x++)
                {
                    // For example, y = 1 and x = 2 give at = 21, so the pixel must be (105, 110,
                    // 115).
                    int at = (y * 5 + x) * 3;
                    Assert.Equal(Color.FromArgb(rgb[at], rgb[at + 1], rgb[at + 2]), image.GetPixel(x, y));
                }
    }

    [Fact]
    public void IndexRules()
    {
        // a duration above 10000 is stored as 1000
        string read = RecordDirect(20000, 10000);
        var reader = new OfflineStream(read);
        reader.readOfflineStream();
        short first = 0, second = 0;
        Assert.NotNull(reader.getImage(0, ref first));
        Assert.NotNull(reader.getImage(1, ref second));
        Assert.Equal(1000, first);
        // 10000 is not above the limit, so it is kept as it is.
        Assert.Equal(10000, second);

        // an index that was read can be written again
        RecordInto(read, 40);
        // Writing to a path that was read replaces its index with one row, giving 2 + 1 lines.
        Assert.Equal(2 + 1, File.ReadAllLines(read + ".xls").Length);

        // a malformed row drops the whole list, but the rows before it stay counted
        string stream = RecordDirect(40, 40);
        // The added row has a non-numeric field after a row number.
        File.AppendAllText(stream + ".xls", "00000003\tbroken\r\n", System.Text.Encoding.Unicode);
        var broken = new OfflineStream(stream);
        broken.readOfflineStream();
        short duration = 0;
        // The count stays at 2 even though the rows themselves are dropped, so image 0 comes back
        // null.
        Assert.Equal(2, broken.getImagesNumber());
        Assert.Null(broken.getImage(0, ref duration));

        // the index is read again while the count is zero
        string later = TempFile(".huv");
        var waiting = new OfflineStream(later);
        // No file exists yet, so the count is 0, and getImagesNumber reads the index again on the
        // next call.
        Assert.Equal(0, waiting.getImagesNumber());
        File.Copy(RecordDirect(40), later);
        File.Copy(RecordDirect(40) + ".xls", later + ".xls");
        // After the copies, that second call finds one picture without readOfflineStream being
        // called.
        Assert.Equal(1, waiting.getImagesNumber());

        // closing with nothing open succeeds
        Assert.True(new OfflineStream(TempFile(".huv")).closeStreamFile());
    }
}
