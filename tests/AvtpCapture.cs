/*
 * Builds a test stream from the H.264 file at Pictures: SplitNals cuts it into NAL units,
 * PicturesOf groups them into pictures, Payloads makes RTP payloads of each picture, and Rtp and
 * Frame add the RTP, Ethernet and AVTP headers. StreamFrames runs that chain with one sequence
 * counter and gives each frame a millisecond offset. WritePcap stores that offset as a pcap
 * timestamp, and SendOnLoopback uses it to pace sending through libpcap. The SDL helpers push
 * input events, and WaitFor polls a condition under a time limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Packs H.264 pictures into RTP (RFC 6184), each RTP packet behind a 24-byte AVTP stream header
/// in an Ethernet frame of EtherType 0x88B5 (optionally 802.1Q-tagged), and writes pcap files.
/// </summary>
static class AvtpCapture
{
    public static readonly string Pictures = Path.Combine(Path.GetDirectoryName(typeof(Ui).Assembly.Location), "../../../data/pictures.h264");

    /// <summary>
    /// A unit starts after a 00 00 01 start code and ends where the next start code begins, minus
    /// trailing zero bytes, which also drops the extra zero of a four-byte start code. Example: 00
    /// 00 01 67 AA 00 00 00 01 68 BB gives starts 3 and 9; the first unit ends at 6, is trimmed to
    /// 5, and so is [67 AA]; the second is [68 BB].
    /// </summary>
    public static List<byte[]> SplitNals(byte[] stream)
    {
        var starts = new List<int>();
        for (int i = 0; i + 3 < stream.Length; i++)
            if (stream[i] == 0 && stream[i + 1] == 0 && stream[i + 2] == 1) { starts.Add(i + 3); i += 2; }
        var nals = new List<byte[]>();
        for (int n = 0; n < starts.Count; n++)
        {
            int end = n + 1 < starts.Count ? starts[n + 1] - 3 : stream.Length;
            while (end > starts[n] && stream[end - 1] == 0) end--;
            nals.Add(stream.Skip(starts[n]).Take(end - starts[n]).ToArray());
        }
        return nals;
    }

    /// <summary>Each picture: the NAL units up to and including its slice.</summary>
    public static List<List<byte[]>> PicturesOf(byte[] stream)
    {
        var pictures = new List<List<byte[]>> { new List<byte[]>() };
        foreach (var nal in SplitNals(stream))
        {
            pictures.Last().Add(nal);
            int type = nal[0] & 0x1F;
            if (type == 1 || type == 5) pictures.Add(new List<byte[]>());
        }
        // Every slice (type 1 or 5) closes the current group and opens a new one, so the last
        // group, either empty or holding only units after the final slice, is dropped; a stream
        // with no slice gives no pictures.
        pictures.RemoveAt(pictures.Count - 1);
        return pictures;
    }

    public static byte[] Rtp(byte[] payload, bool marker, ushort seq, uint time, int payloadType = 96, int version = 2)
    {
        var p = new byte[12 + payload.Length];
        p[0] = (byte)(version << 6);
        p[1] = (byte)((marker ? 0x80 : 0) | payloadType);
        p[2] = (byte)(seq >> 8); p[3] = (byte)seq;
        p[4] = (byte)(time >> 24); p[5] = (byte)(time >> 16); p[6] = (byte)(time >> 8); p[7] = (byte)time;
        p[8] = 0x12; p[9] = 0x34; p[10] = 0x56; p[11] = 0x78;
        payload.CopyTo(p, 12);
        return p;
    }

    /// <summary>RTP payloads of one picture: parameter sets in a STAP-A, big NAL units as FU-A.</summary>
    public static List<byte[]> Payloads(List<byte[]> picture, int maxPayload = 200)
    {
        var payloads = new List<byte[]>();
        // Types 7 and 8 are the parameter sets; they go first, together in one STAP-A payload
        // (type 24), each behind its length as two big-endian bytes.
        var sets = picture.Where(n => (n[0] & 0x1F) == 7 || (n[0] & 0x1F) == 8).ToList();
        if (sets.Count > 0)
            payloads.Add(new byte[] { 24 }.Concat(sets.SelectMany(n => new[] { (byte)(n.Length >> 8), (byte)n.Length }.Concat(n))).ToArray());
        foreach (var nal in picture.Except(sets))
        {
            if (nal.Length <= maxPayload) { payloads.Add(nal); continue; }
            // Fragments skip the unit's header byte. For maxPayload 200 and a 450-byte unit, they
            // start at 1, 201 and 401 and hold 200, 200 and 49 bytes. Only the first has the start
            // bit 0x80, and only the last has the end bit 0x40, since 401 + 200 >= 450. The
            // indicator keeps the F and NRI bits with type 28.
            for (int at = 1; at < nal.Length; at += maxPayload)
            {
                byte header = (byte)((at == 1 ? 0x80 : 0) | (at + maxPayload >= nal.Length ? 0x40 : 0) | (nal[0] & 0x1F));
                payloads.Add(new[] { (byte)((nal[0] & 0xE0) | 28), header }.Concat(nal.Skip(at).Take(maxPayload)).ToArray());
            }
        }
        return payloads;
    }

    public static byte[] Frame(byte[] rtp, int vlan = -1)
    {
        // Twelve address bytes come first, so the EtherType sits at offset 12, or at 16 after a
        // tag.
        var f = new List<byte> { 0x91, 0xE0, 0xF0, 0x00, 0xFE, 0x00, 0x02, 0x00, 0x00, 0x00, 0x00, 0x01 };
        if (vlan >= 0) f.AddRange(new byte[] { 0x81, 0x00, (byte)(vlan >> 8), (byte)vlan });
        f.AddRange(new byte[] { 0x88, 0xB5 });
        var avtp = new byte[24];
        avtp[0] = 0x02; avtp[1] = 0x81;
        // Only bytes 0, 1 and the big-endian RTP length in bytes 20 and 21 are set; for example, a
        // 212-byte packet gives 00 D4.
        avtp[20] = (byte)(rtp.Length >> 8); avtp[21] = (byte)rtp.Length;
        f.AddRange(avtp);
        f.AddRange(rtp);
        return f.ToArray();
    }

    /// <summary>The frames of every picture of the test stream, 40 ms apart; odd pictures VLAN-tagged.</summary>
    public static List<(byte[] frame, int ms)> StreamFrames()
    {
        var frames = new List<(byte[], int)>();
        ushort seq = 0;
        var pictures = PicturesOf(File.ReadAllBytes(Pictures));
        for (int p = 0; p < pictures.Count; p++)
        {
            var payloads = Payloads(pictures[p]);
            for (int i = 0; i < payloads.Count; i++)
                frames.Add((Frame(Rtp(payloads[i], i == payloads.Count - 1, seq++, (uint)(p * 3600)), p % 2 == 1 ? 5 : -1), p * 40));
        }
        return frames;
    }

    public static string WritePcap(List<(byte[] frame, int ms)> frames)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pcap");
        using (var w = new BinaryWriter(File.Create(path)))
        {
            w.Write(0xA1B2C3D4); w.Write((ushort)2); w.Write((ushort)4); w.Write(0); w.Write(0); w.Write(65535); w.Write(1);
            foreach (var (frame, ms) in frames)
            {
                // Record header: seconds from a base of 1000, microseconds, then the length twice;
                // for example, ms 1040 gives 1001 s and 40000 µs.
                w.Write(1000 + ms / 1000); w.Write(ms % 1000 * 1000); w.Write(frame.Length); w.Write(frame.Length);
                w.Write(frame);
            }
        }
        return path;
    }

    /// <summary>Ethernet frames of a pcap file.</summary>
    public static List<byte[]> ReadPcap(string path)
    {
        var frames = new List<byte[]>();
        using (var r = new BinaryReader(File.OpenRead(path)))
        {
            r.ReadBytes(24);
            // Assumes the little-endian records that WritePcap writes: 8 timestamp bytes skipped,
            // then the captured length read and the original length skipped.
            while (r.BaseStream.Position + 16 <= r.BaseStream.Length)
            {
                r.ReadBytes(8);
                int caplen = r.ReadInt32();
                r.ReadInt32();
                frames.Add(r.ReadBytes(caplen));
            }
        }
        return frames;
    }

    [DllImport("libpcap.so.0.8")] static extern IntPtr pcap_open_live(string device, int snaplen, int promisc, int ms, byte[] err);
    [DllImport("libpcap.so.0.8")] static extern int pcap_sendpacket(IntPtr handle, byte[] data, int size);
    [DllImport("libpcap.so.0.8")] static extern void pcap_close(IntPtr handle);

    /// <summary>Sends the frames onto the loopback interface at their pace.</summary>
    public static void SendOnLoopback(List<(byte[] frame, int ms)> frames)
    {
        IntPtr handle = pcap_open_live("lo", 65535, 0, 1, new byte[256]);
        if (handle == IntPtr.Zero) throw new InvalidOperationException("cannot open lo");
        int last = 0;
        foreach (var (frame, ms) in frames)
        {
            // Frames of one picture share an offset and go out back to back; offsets must not
            // decrease.
            Thread.Sleep(ms - last);
            last = ms;
            pcap_sendpacket(handle, frame, frame.Length);
        }
        pcap_close(handle);
    }

    [DllImport("libSDL-1.2.so.0")] static extern unsafe int SDL_PushEvent(SDL_Event* ev);

    /// <summary>Presses a key in the SDL window, as SDL would report it.</summary>
    public static unsafe void PressKey(int sym)
    {
        SDL_Event ev = default;
        ev.key.type = (byte)SDL_EventType.SDL_KEYDOWN;
        ev.key.keysym.sym = sym;
        SDL_PushEvent(&ev);
    }

    /// <summary>A mouse, resize or quit event as SDL reports it; button is the motion's button state.</summary>
    public static unsafe void Push(SDL_EventType type, byte button = 0, int w = 0, int h = 0)
    {
        SDL_Event ev = default;
        ev.button.type = (byte)type;
        ev.button.button = button;
        if (type == SDL_EventType.SDL_VIDEORESIZE) { ev.resize.w = w; ev.resize.h = h; }
        SDL_PushEvent(&ev);
    }

    public static bool WaitFor(Func<bool> condition, int ms = 15000)
    {
        // The condition is tested before each 20 ms sleep; with the default limit, the last test
        // comes when waited is 15020, about 15 s in.
        for (int waited = 0; !condition(); waited += 20)
        {
            if (waited > ms) return false;
            Thread.Sleep(20);
        }
        return true;
    }
}
