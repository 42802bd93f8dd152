/*
 * Plays a capture file or a live interface through libpcap on a background thread and rebuilds the
 * JPEG pictures carried in the matching frames. StartAnalyse resets the shared picture state,
 * opens the handle and any recordings, then starts analyse, which loops on pcap_next_ex while
 * _Running is set. Each frame goes through payload, which finds its bytes, and then through take,
 * which scans for the FF D8 and FF D9 markers across frame boundaries and hands each finished
 * picture to picture. picture decodes, counts and records on the worker thread, and it posts
 * display and counter updates to the UI thread. StartAction clears _Running and joins the worker
 * before the MJPEG file is closed.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;

namespace MJPEG.Forms
{
    /// <summary>
    /// Reads a capture file or a live interface with libpcap, keeps the frames of the chosen format
    /// (UDP to a port, or an EtherType), and puts together the JPEG pictures they carry, from the
    /// start-of-image marker (FF D8) to the end-of-image marker (FF D9).
    /// </summary>
    public partial class FormMainCF
    {
        /// <summary>Where recordings go: Captures beside the program.</summary>
        public static string CaptureFolder = Path.Combine(Path.GetDirectoryName(typeof(FormMainCF).Assembly.Location), "Captures");

        /// <summary>
        /// Written by the UI thread and read by the worker on each loop; volatile, so the worker
        /// sees a stop without reading a cached value.
        /// </summary>
        private volatile bool _Running;
        private Thread _Analysis;
        /// <summary>
        /// Native libpcap handle and dumper, kept as IntPtr so the worker can cast them back;
        /// _Dumper is zero unless a live capture is being recorded.
        /// </summary>
        private IntPtr _Handle, _Dumper;
        private bool _Live, _KeepLast, _Udp;
        private int _Port, _EtherType;
        private int _Pictures, _Broken;
        private FileStream _MJPEGFile;
        /// <summary>
        /// Assembly state that lasts across frames: the bytes so far, whether a start marker was
        /// seen, and the last byte (-1 before any), so a marker split over two frames is still
        /// found.
        /// </summary>
        private readonly MemoryStream _Picture = new MemoryStream();
        private bool _InPicture;
        private int _Previous = -1;

        /// <summary>
        /// Starts the analysis of a live interface (its name or description) or of a capture file;
        /// the button of the main window then reads Stop.
        /// </summary>
        public unsafe void StartAnalyse(bool Live, bool ChechVideo, bool RecordMJ, bool RecordPcap, bool DisplayVideo, bool StartOfImage,
            bool KeepLast, string Source, string Format, ushort Port, string EtherType)
        {
            // A second start while running is ignored, so only one worker owns the handle.
            if (_Running)
                return;
            this.ChechVideo = ChechVideo;
            this.RecordMJ = RecordMJ;
            this.RecordPcap = RecordPcap;
            this.DisplayVideo = DisplayVideo;
            this.StartOfImage = StartOfImage;
            _KeepLast = KeepLast;
            _Live = Live;
            _Udp = Format == "UDP";
            _Port = Port;
            // The hex EtherType is taken with or without a 0x prefix: "0x0800" and "800" both give
            // 2048.
            _EtherType = _Udp ? 0 : int.Parse(EtherType.Trim().Replace("0x", "").Replace("0X", ""), NumberStyles.HexNumber);

            sbyte* error = stackalloc sbyte[256];
            error[0] = 0;
            // Live capture turns a description into the interface name and takes up to 65535 bytes
            // per frame, in promiscuous mode with a 100 ms read timeout.
            void* handle = Live ? Module1.pcap_open_live(new ClassDevice().NameOf(Source), 65535, 1, 100, error)
                                : Module1.pcap_open_offline(Source, error);
            if (handle == null)
                throw new IOException("Cannot open " + Source + ": " + new string(error));
            if (Live)
                Module1.pcap_setnonblock(handle, 1, error);

            // One timestamp names both recordings, so the .pcap and the .mjpeg of a run share a
            // name.
            string stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            if ((Live && RecordPcap) || RecordMJ)
                Directory.CreateDirectory(CaptureFolder);
            _Dumper = Live && RecordPcap ? (IntPtr)Module1.pcap_dump_open(handle, Path.Combine(CaptureFolder, "Capture_" + stamp + ".pcap")) : IntPtr.Zero;
            _MJPEGFile = RecordMJ ? File.Create(Path.Combine(CaptureFolder, "Capture_" + stamp + ".mjpeg")) : null;
            _Handle = (IntPtr)handle;
            // Counters and assembly state are reset before the thread starts, so nothing from an
            // earlier run carries over.
            _Pictures = _Broken = 0;
            _Picture.SetLength(0);
            _InPicture = false;
            _Previous = -1;
            showCount();

            _Running = true;
            // A background thread does not keep the process alive on exit.
            _Analysis = new Thread(analyse) { IsBackground = true };
            _Analysis.Start();
            if (MenuParent != null)
                MenuParent.UpdateStartButtonVideo(false);
        }

        /// <summary>Ends the analysis; the button of the main window reads Start again.</summary>
        public void StartAction()
        {
            stopAnalysis();
            if (!_KeepLast)
                pictureBox.Image = null;
            if (MenuParent != null)
                MenuParent.UpdateStartButtonVideo(true);
        }

        private void stopAnalysis()
        {
            // The flag is cleared and the worker joined before the MJPEG file is closed, so
            // picture never writes to a closed stream; the worker's finally block closes the
            // dumper and the handle.
            _Running = false;
            if (_Analysis != null)
                _Analysis.Join();
            _Analysis = null;
            if (_MJPEGFile != null)
                _MJPEGFile.Close();
            _MJPEGFile = null;
        }

        protected override void Dispose(bool disposing)
        {
            // Stops the worker before the controls are disposed, because it posts updates to
            // pictureBox and labelStatus.
            if (disposing && _Running)
                StartAction();
            base.Dispose(disposing);
        }

        private unsafe void analyse()
        {
            void* handle = (void*)_Handle;
            PcapFileDumper* dumper = (PcapFileDumper*)_Dumper;
            long last = -1;
            try
            {
                while (_Running)
                {
                    void* header;
                    byte* data;
                    // A result of 1 gives a frame; 0 means none yet, so the loop sleeps 1 ms and
                    // polls again; a negative result, end of file or an error, ends the loop.
                    int read = Module1.pcap_next_ex(handle, &header, &data);
                    if (read == 0)
                    {
                        Thread.Sleep(1);
                        continue;
                    }
                    if (read < 0)
                        break;
                    if (dumper != null)
                        Module1.pcap_dump(dumper, header, data);
                    // a file is shown at the pace it was captured
                    long time = *(long*)header * 1000 + *((long*)header + 1) / 1000;
                    // The header starts with seconds and microseconds as 8-byte fields, which give
                    // milliseconds; a 40 ms gap between two file frames sleeps 40 ms, any gap is
                    // capped at one second, and a step back in time does not sleep.
                    if (!_Live && last >= 0 && time > last)
                        Thread.Sleep((int)Math.Min(time - last, 1000));
                    last = time;
                    // The captured length, the 4-byte field after the two time fields; it bounds
                    // every read in payload.
                    int length = *(int*)((byte*)header + 16);
                    int offset, size;
                    if (payload(data, length, out offset, out size))
                        take(data + offset, size);
                }
            }
            catch (Exception e)
            {
                LogMessage.Log(e.Message);
            }
            finally
            {
                if (dumper != null)
                    Module1.pcap_dump_close(dumper);
                Module1.pcap_close(handle);
            }
        }

        /// <summary>Where the frame's payload of the chosen format is, if it is of that format.</summary>
        private unsafe bool payload(byte* frame, int length, out int offset, out int size)
        {
            offset = size = 0;
            if (length < 14)
                return false;
            // The EtherType is at bytes 12-13; a VLAN tag (0x8100) moves the real type to 16-17
            // and the payload start from 14 to 18.
            int type = (frame[12] << 8) | frame[13];
            offset = 14;
            if (type == 0x8100 && length >= 18)
            {
                type = (frame[16] << 8) | frame[17];
                offset = 18;
            }
            if (!_Udp)
            {
                size = length - offset;
                // In EtherType mode everything after the Ethernet header is payload.
                return type == _EtherType;
            }
            // UDP mode needs IPv4, room for a 20-byte IP header and protocol 17.
            if (type != 0x0800 || length < offset + 20 || frame[offset + 9] != 17)
                return false;
            // The IP header length is the low nibble times 4: with 5, the UDP header starts at 14
            // + 20 = 34 and its payload at 42.
            int udp = offset + (frame[offset] & 0x0F) * 4;
            // Frames are matched on the UDP destination port.
            if (length < udp + 8 || ((frame[udp + 2] << 8) | frame[udp + 3]) != _Port)
                return false;
            offset = udp + 8;
            // The UDP length includes its 8-byte header, and the payload is capped at the captured
            // bytes: a UDP length of 1008 gives 1000 unless fewer bytes were captured.
            size = Math.Min(((frame[udp + 4] << 8) | frame[udp + 5]) - 8, length - offset);
            return size > 0;
        }

        /// <summary>
        /// Adds payload bytes to the picture being put together. With StartOfImage, bytes before a
        /// start-of-image marker are dropped, and a marker inside a picture ends that picture as a
        /// broken one; without it every byte since the last picture is taken.
        /// </summary>
        private unsafe void take(byte* data, int size)
        {
            for (int i = 0; i < size; i++)
            {
                byte b = data[i];
                if (_Previous == 0xFF && b == 0xD8)
                {
                    if (StartOfImage)
                    {
                        if (_InPicture)
                            picture(true);
                        // The FF before D8 was either dropped outside a picture or went to the
                        // picture just ended, so it is written again; D8 itself is added below.
                        _Picture.SetLength(0);
                        _Picture.WriteByte(0xFF);
                    }
                    _InPicture = true;
                }
                // Without StartOfImage every byte is kept, including those before a start marker.
                if (_InPicture || !StartOfImage)
                    _Picture.WriteByte(b);
                // The end marker counts only inside a picture; D9 was already written above, so
                // the picture ends with FF D9.
                if (_Previous == 0xFF && b == 0xD9 && _InPicture)
                {
                    picture(false);
                    _Picture.SetLength(0);
                    _InPicture = false;
                    b = 0;
                }
                _Previous = b;
            }
        }

        /// <summary>A picture is complete, or ended broken: check, show and record it.</summary>
        private void picture(bool ended)
        {
            byte[] jpeg = _Picture.ToArray();
            ++_Pictures;
            Image image = null;
            // ended means a start marker cut this picture short; such a picture is counted but is
            // never decoded or recorded.
            bool broken = ended;
            // Decoding runs only when checking or display needs it, and a decode failure marks the
            // picture broken.
            if (!broken && (ChechVideo || DisplayVideo))
            {
                try
                {
                    image = Image.FromStream(new MemoryStream(jpeg));
                }
                catch (Exception)
                {
                    broken = true;
                }
            }
            if (ChechVideo && broken)
                ++_Broken;
            // Pictures that failed to decode are still recorded; only pictures that were cut short
            // are left out.
            if (_MJPEGFile != null && !ended)
                _MJPEGFile.Write(jpeg, 0, jpeg.Length);
            // Updates are posted to the form's thread; before the form's handle exists, the count
            // is not refreshed.
            if (IsHandleCreated)
                BeginInvoke((Action)(() =>
                {
                    // After a stop no new image is shown; the image being replaced is disposed
                    // once the new one is in place.
                    if (DisplayVideo && image != null && _Running)
                    {
                        Image old = pictureBox.Image;
                        pictureBox.Image = image;
                        if (old != null)
                            old.Dispose();
                    }
                    showCount();
                }));
        }

        private void showCount()
        {
            labelStatus.Text = ChechVideo ? "Pictures: " + _Pictures + "   Broken: " + _Broken : "Pictures: " + _Pictures;
        }
    }
}
