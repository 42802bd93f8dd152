using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

/// <summary>Small JPEG pictures split over UDP datagrams or over raw Ethernet frames of one EtherType.</summary>
static class MjpegCapture
{
    public const int Port = 5004, EtherType = 0x22F0;

    public static byte[] Jpeg(Color color)
    {
        using (var bitmap = new Bitmap(32, 24))
        using (var stream = new MemoryStream())
        {
            using (var g = Graphics.FromImage(bitmap)) g.Clear(color);
            bitmap.Save(stream, ImageFormat.Jpeg);
            return stream.ToArray();
        }
    }

    public static IEnumerable<byte[]> Split(byte[] data, int size) =>
        Enumerable.Range(0, (data.Length + size - 1) / size).Select(i => data.Skip(i * size).Take(size).ToArray());

    public static byte[] Udp(byte[] payload, int port = Port)
    {
        var f = new List<byte> { 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 6, 0x08, 0x00 };
        int total = 20 + 8 + payload.Length;
        f.AddRange(new byte[] { 0x45, 0, (byte)(total >> 8), (byte)total, 0, 0, 0, 0, 64, 17, 0, 0, 127, 0, 0, 1, 127, 0, 0, 1 });
        f.AddRange(new byte[] { 0x13, 0x88, (byte)(port >> 8), (byte)port, (byte)((8 + payload.Length) >> 8), (byte)(8 + payload.Length), 0, 0 });
        f.AddRange(payload);
        return f.ToArray();
    }

    public static byte[] Ether(byte[] payload, int etherType = EtherType) =>
        new byte[] { 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 6, (byte)(etherType >> 8), (byte)etherType }.Concat(payload).ToArray();

    /// <summary>The frames of the pictures, each split in pieces of 300 bytes, 40 ms apart.</summary>
    public static List<(byte[] frame, int ms)> Frames(Func<byte[], byte[]> frame, params byte[][] pictures) =>
        pictures.SelectMany((p, i) => Split(p, 300).Select(piece => (frame(piece), i * 40))).ToList();

    public static int Pictures(byte[] mjpeg) =>
        Enumerable.Range(0, mjpeg.Length - 1).Count(i => mjpeg[i] == 0xFF && mjpeg[i + 1] == 0xD8);
}
