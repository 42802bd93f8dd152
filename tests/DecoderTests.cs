/*
 * Runs ICAM2 on the AVTP stream that AvtpCapture builds and checks what it shows and writes. The
 * checks cover the decoded picture size, read from the decoder's private codec context, the static
 * parse counters of H264_PacketParser and the static WindowClosed event. They also cover the
 * handling of SDL mouse, resize and key events and, for a stream sent live on loopback, the
 * recording and the packet dump. The extern alias reaches the decoder assembly's Module1 for its
 * SDL lock.
 */
extern alias decoder;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using AVB1722_Decoder;
using ICAM2_Decoder;
using Xunit;

[Collection("SDL")]
public class DecoderTests
{
    static unsafe (int width, int height) LastPicture(ICAM2 icam)
    {
        // Mono's reflection cannot read a pointer field; a dynamic method loads it
        var read = new System.Reflection.Emit.DynamicMethod("decoder", typeof(IntPtr), new[] { typeof(ICAM2) }, typeof(ICAM2), true);
        var il = read.GetILGenerator();
        il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
        il.Emit(System.Reflection.Emit.OpCodes.Ldfld, typeof(ICAM2).GetField("_Decoder", BindingFlags.NonPublic | BindingFlags.Instance));
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        // The field's value is used as a DecoderH264 pointer, so that struct's layout must match
        // the decoder's; av_opt_get_image_size writes the codec context's video_size option into
        // width and height, and its return code is not checked.
        var decoder = (DecoderH264*)(IntPtr)read.Invoke(null, new object[] { icam });
        int width, height;
        lock (decoder::Module1._SDLLock)
            av_opt_get_image_size(decoder->_AVCodecContext, "video_size", 0, &width, &height);
        return (width, height);
    }

    [DllImport("libavutil.so.57")] static extern unsafe int av_opt_get_image_size(void* obj, string name, int flags, int* width, int* height);

    [Fact]
    public void FileStreamIsDecodedAtItsSizeAndEscOrTheWindowsCloseClosesItOnceARun()
    {
        string capture = AvtpCapture.WritePcap(AvtpCapture.StreamFrames());
        int closed = 0;
        ICAM2.WindowClosed onClosed = () => closed++;
        ICAM2._WindowClosed += onClosed;
        var icam = new ICAM2();
        try
        {
            for (int run = 1; run <= 3; run++)
            {
                icam.startICAM2(new ICAM2_Decoder.Device { _FileName = capture });
                Assert.True(AvtpCapture.WaitFor(() => H264_PacketParser._RParsedCount == 5));
                Assert.Equal(5, H264_PacketParser._WParsedCount);
                Assert.Equal((64, 48), LastPicture(icam));

                if (run == 2)
                    AvtpCapture.Push(SDL_EventType.SDL_QUIT);
                else
                    AvtpCapture.PressKey(27);
                // Run 2 closes through SDL_QUIT and runs 1 and 3 through key 27 (Esc); waiting for
                // closed to reach run and then asserting equality catches a second WindowClosed
                // for one close, and the check after stop and dispose catches a late one.
                Assert.True(AvtpCapture.WaitFor(() => closed >= run && H264_PacketParser._WParsedCount == 0));
                Assert.Equal(run, closed);
            }
        }
        finally
        {
            // a stop and then a dispose, as the program's close does
            icam.stopICAM2();
            icam.Dispose();
            // The event is static, so the handler is removed here; otherwise it would stay
            // subscribed and later closes would keep counting into this test's variable.
            ICAM2._WindowClosed -= onClosed;
        }
        Assert.Equal(3, closed);
    }

    [StructLayout(LayoutKind.Sequential)]
    struct MallInfo2 { public UIntPtr arena, ordblks, smblks, hblks, hblkhd, usmblks, fsmblks, uordblks, fordblks, keepcost; }
    [DllImport("libc.so.6")] static extern MallInfo2 mallinfo2();
    /// <summary>
    /// uordblks is the bytes in allocated heap chunks and hblkhd the bytes in mmap-ed blocks, so
    /// their sum is glibc's native memory in use; the struct's fields must keep glibc's order.
    /// </summary>
    static long NativeInUse() { var m = mallinfo2(); return (long)m.uordblks + (long)m.hblkhd; }

    [Fact]
    public void EachWindowEventIsHandledOnceADoubleClickAndDragSavesThePictureAndAResizeKeepsOneOverlay()
    {
        string bmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");
        var icam = new ICAM2();
        try
        {
            icam.startICAM2(new ICAM2_Decoder.Device { _FileName = AvtpCapture.WritePcap(AvtpCapture.StreamFrames()) });
            Assert.True(AvtpCapture.WaitFor(() => H264_PacketParser._RParsedCount == 5));
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            object player = typeof(ICAM2).GetField("_H264_Player", flags).GetValue(icam);
            Func<bool> firstClick = () => (bool)player.GetType().GetField("_FirstClick", flags).GetValue(player);

            // a click long before does not count; a press is handled once, not again at every poll that finds no event
            AvtpCapture.Push(SDL_EventType.SDL_MOUSEBUTTONDOWN, 1);
            AvtpCapture.Push(SDL_EventType.SDL_MOUSEBUTTONUP, 1);
            // 600 ms is well past the 400 ms window named below; the 20 checks that follow span
            // about 60 ms.
            System.Threading.Thread.Sleep(600);
            AvtpCapture.Push(SDL_EventType.SDL_MOUSEBUTTONDOWN, 1);
            Assert.True(AvtpCapture.WaitFor(firstClick));
            for (int i = 0; i < 20; i++, System.Threading.Thread.Sleep(3))
                Assert.True(firstClick());

            // with a release, a second press and a drag within 400 ms: the save dialog asks for the BMP's name
            AvtpCapture.Push(SDL_EventType.SDL_MOUSEBUTTONUP, 1);
            AvtpCapture.Push(SDL_EventType.SDL_MOUSEBUTTONDOWN, 1);
            AvtpCapture.Push(SDL_EventType.SDL_MOUSEMOTION, 1);
            AvtpCapture.Push(SDL_EventType.SDL_MOUSEBUTTONUP, 1);
            System.Windows.Forms.Form dialog = null;
            Assert.True(AvtpCapture.WaitFor(() => (dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Visible && f.Modal)) != null));
            dialog.Invoke((Action)(() => Ui.FileName(bmp)(dialog)));
            Assert.True(AvtpCapture.WaitFor(() => File.Exists(bmp) && new FileInfo(bmp).Length > 0));
            System.Threading.Thread.Sleep(200);
            using (var saved = new System.Drawing.Bitmap(bmp))
                Assert.Equal(new System.Drawing.Size(64, 48), saved.Size);

            // each resize replaces the overlay instead of adding one
            long before = NativeInUse();
            for (int i = 0; i < 30; i++)
                AvtpCapture.Push(SDL_EventType.SDL_VIDEORESIZE, 0, 800 - i % 2 * 160, 600 - i % 2 * 120);
            System.Threading.Thread.Sleep(1500);
            Assert.InRange(NativeInUse() - before, long.MinValue, 4 << 20);
        }
        finally
        {
            icam.stopICAM2();
        }
    }

    [Fact]
    public unsafe void LiveStreamOnLoopbackIsShownAndRecordedPictureForPictureAndDumped()
    {
        string dump = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pcap");
        string recording = Path.ChangeExtension(dump, ".huv");
        IntPtr lo = Marshal.StringToHGlobalAnsi("lo");
        var icam = new ICAM2();
        try
        {
            icam.saveICAM2Stream(recording);
            // _DeviceName takes an ANSI C string, so "lo" is copied into unmanaged memory; with
            // _DumpFile set, the test expects _FileName to be written as a pcap of the received
            // frames.
            icam.startICAM2(new ICAM2_Decoder.Device { _DeviceName = (sbyte*)lo, _FileName = dump, _DumpFile = true });
            System.Threading.Thread.Sleep(1500);
            // half a second's pause after the third picture
            AvtpCapture.SendOnLoopback(AvtpCapture.StreamFrames().Select(f => (f.frame, f.ms < 120 ? f.ms : f.ms + 500)).ToList());
            Assert.True(AvtpCapture.WaitFor(() => H264_PacketParser._WParsedCount >= 5));
            Assert.True(AvtpCapture.WaitFor(() => H264_PacketParser._RParsedCount == H264_PacketParser._WParsedCount));
            Assert.Equal((64, 48), LastPicture(icam));
        }
        finally
        {
            icam.stopICAM2();
        }
        // each picture once, in order, as a capture file of the same stream records them
        Assert.Equal(File.ReadAllBytes(RecordingTests.Record()), File.ReadAllBytes(recording));
        // Counts frames whose EtherType 0x88B5 sits at bytes 16 and 17 (VLAN-tagged) or 12 and 13
        // (untagged), as Frame lays them out; && binds tighter than ||, and the dump must hold at
        // least as many frames as were sent.
        Assert.True(AvtpCapture.WaitFor(() => File.Exists(dump) && AvtpCapture.ReadPcap(dump).Count(f => f.Length > 17 && f[16] == 0x88 && f[17] == 0xB5 || f[12] == 0x88 && f[13] == 0xB5) >= AvtpCapture.StreamFrames().Count));
    }
}

/// <summary>
/// DisableParallelization keeps this collection from running alongside any other, and xUnit already
/// runs the tests of one collection one after another.
/// </summary>
[CollectionDefinition("SDL", DisableParallelization = true)]
public class SdlCollection { }
