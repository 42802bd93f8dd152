/*
 * Declares the native entry points the decoder calls through P/Invoke, grouped by library, plus
 * managed helpers for memory, sleep and clock. pcap_close and SDL_Quit wrap private imports inside
 * _PcapLock and _SDLLock, so closing waits for code holding that lock.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// The native module: libpcap, FFmpeg 5.1, SDL 1.2 and libc by their C names (Debian's packages),
/// and the module's own memory and time helpers.
/// </summary>
static unsafe class Module1
{
    /// <summary>
    /// DllImport loads libraries by these file names, so each must match a shared object installed
    /// on the machine.
    /// </summary>
    const string AVCODEC = "libavcodec.so.59", AVUTIL = "libavutil.so.57", AVFORMAT = "libavformat.so.59",
        SWSCALE = "libswscale.so.6", PCAP = "libpcap.so.0.8", SDL = "libSDL-1.2.so.0", LIBC = "libc.so.6";

    /// <summary>Held around every pcap read and close, so a handle is never closed under a reader.</summary>
    public static readonly object _PcapLock = new object();
    /// <summary>Held around every SDL call of the player, so SDL_Quit never runs under a drawing.</summary>
    public static readonly object _SDLLock = new object();

    #region memory and time
    /// <summary>Frees what the module allocated (Marshal.AllocHGlobal).</summary>
    public static void delete(void* _Memory) { Marshal.FreeHGlobal((IntPtr)_Memory); }
    public static void _sleep(int _Milliseconds) { Thread.Sleep(_Milliseconds); }
    /// <summary>Milliseconds of a steady clock.</summary>
    public static int clock() { return Environment.TickCount; }
    /// <summary>
    /// Convert 16- and 32-bit values from network (big-endian) to host byte order.
    /// </summary>
    [DllImport(LIBC)] public static extern ushort ntohs(ushort _NetShort);
    [DllImport(LIBC)] public static extern uint ntohl(uint _NetLong);
    [DllImport(LIBC)] public static extern int fclose(_iobuf* _File);
    [DllImport(LIBC)] public static extern _iobuf* fopen(string _Path, string _Mode);
    /// <summary>
    /// Origin 0 is SEEK_SET, so callers pass absolute offsets from the file's start.
    /// </summary>
    [DllImport(LIBC)] public static extern int fseek(_iobuf* _File, long _Offset, int _Origin);
    /// <summary>
    /// fwrite and fread return the number of items moved; with an item size of 1 that is bytes,
    /// which getImage checks.
    /// </summary>
    [DllImport(LIBC)] public static extern nuint fwrite(void* _Data, nuint _Size, nuint _Count, _iobuf* _File);
    [DllImport(LIBC)] public static extern nuint fread(void* _Data, nuint _Size, nuint _Count, _iobuf* _File);
    [DllImport(LIBC)] public static extern int fflush(_iobuf* _File);
    #endregion

    #region FFmpeg
    [DllImport(AVUTIL)] public static extern void* av_malloc(nuint _Size);
    [DllImport(AVUTIL)] public static extern void av_free(void* _Memory);
    [DllImport(AVUTIL)] public static extern void* av_frame_alloc();
    /// <summary>
    /// Takes the address of the frame pointer so FFmpeg can free the frame and set the pointer to
    /// null.
    /// </summary>
    [DllImport(AVUTIL)] public static extern void av_frame_free(void** _Frame);
    /// <summary>FFmpeg 5 registers its codecs by itself.</summary>
    public static void av_register_all() { }
    /// <summary>
    /// Empty like av_register_all, so calls to it do nothing.
    /// </summary>
    public static void avcodec_register_all() { }
    [DllImport(AVCODEC)] public static extern void* avcodec_find_decoder(CodecID _Id);
    [DllImport(AVCODEC)] public static extern void* av_parser_init(int _CodecId);
    [DllImport(AVCODEC)] public static extern void av_parser_close(void* _Parser);
    [DllImport(AVCODEC)] public static extern void* avcodec_alloc_context3(void* _Codec);
    [DllImport(AVCODEC)] public static extern int avcodec_open2(void* _Context, void* _Codec, void** _Options);
    [DllImport(AVCODEC)] public static extern int avcodec_close(void* _Context);
    [DllImport(AVCODEC)] public static extern void* av_packet_alloc();
    /// <summary>
    /// Used as a pair: send one packet, then receive frames until the decoder asks for more input.
    /// </summary>
    [DllImport(AVCODEC)] public static extern int avcodec_send_packet(void* _Context, void* _Packet);
    [DllImport(AVCODEC)] public static extern int avcodec_receive_frame(void* _Context, void* _Frame);
    [DllImport(AVFORMAT)] public static extern void* avformat_alloc_context();
    [DllImport(AVFORMAT)] public static extern void avformat_free_context(void* _Context);
    /// <summary>
    /// Returns the given context when its parameters still match; otherwise it frees it and makes a
    /// new one.
    /// </summary>
    [DllImport(SWSCALE)] public static extern void* sws_getCachedContext(void* _Context, int _SrcW, int _SrcH, int _SrcFormat,
        int _DstW, int _DstH, int _DstFormat, int _Flags, void* _SrcFilter, void* _DstFilter, double* _Param);
    [DllImport(SWSCALE)] public static extern int sws_scale(void* _Context, byte** _Src, int* _SrcStride, int _SliceY, int _SliceH,
        byte** _Dst, int* _DstStride);
    #endregion

    #region libpcap
    /// <summary>
    /// libpcap calls the handler as cdecl, and the delegate must stay referenced while
    /// pcap_dispatch can call it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void pcap_handler(byte* _User, void* _Header, byte* _Data);
    [DllImport(PCAP)] public static extern pcap* pcap_open_offline(string _File, sbyte* _ErrBuf);
    [DllImport(PCAP)] public static extern pcap* pcap_open_live(sbyte* _Device, int _SnapLen, int _Promisc, int _TimeoutMs, sbyte* _ErrBuf);
    [DllImport(PCAP)] public static extern int pcap_setnonblock(pcap* _Handle, int _NonBlock, sbyte* _ErrBuf);
    /// <summary>
    /// Returns the number of packets handled, 0 when none were ready, and a negative value on error
    /// or after pcap_breakloop.
    /// </summary>
    [DllImport(PCAP)] public static extern int pcap_dispatch(pcap* _Handle, int _Count, pcap_handler _Callback, byte* _User);
    [DllImport(PCAP)] public static extern void pcap_breakloop(pcap* _Handle);
    [DllImport(PCAP, EntryPoint = "pcap_close")] static extern void native_pcap_close(pcap* _Handle);
    /// <summary>
    /// The import is private, so every close goes through this lock and waits for a pcap_dispatch
    /// in progress under it.
    /// </summary>
    public static void pcap_close(pcap* _Handle) { lock (_PcapLock) native_pcap_close(_Handle); }
    [DllImport(PCAP)] public static extern void* pcap_dump_open(pcap* _Handle, string _File);
    [DllImport(PCAP)] public static extern void pcap_dump(void* _Dumper, void* _Header, byte* _Data);
    [DllImport(PCAP)] public static extern void pcap_dump_close(void* _Dumper);
    #endregion

    #region SDL 1.2
    public const uint SDL_INIT_VIDEO = 0x20, SDL_INIT_NOPARACHUTE = 0x100000;
    [DllImport(SDL)] public static extern int SDL_Init(uint _Flags);
    [DllImport(SDL, EntryPoint = "SDL_Quit")] static extern void native_SDL_Quit();
    public static void SDL_Quit() { lock (_SDLLock) native_SDL_Quit(); }
    /// <summary>
    /// Returns nonzero and fills the event while the queue holds one, and 0 once the queue is
    /// empty.
    /// </summary>
    [DllImport(SDL)] public static extern int SDL_PollEvent(SDL_Event* _Event);
    [DllImport(SDL)] public static extern void SDL_FreeSurface(SDL_Surface* _Surface);
    /// <summary>
    /// Returns the window's surface, or null on failure; flags of 0 ask for a software surface.
    /// </summary>
    [DllImport(SDL)] public static extern SDL_Surface* SDL_SetVideoMode(int _Width, int _Height, int _Bpp, uint _Flags);
    [DllImport(SDL)] public static extern int SDL_Flip(SDL_Surface* _Screen);
    /// <summary>
    /// SDL does not copy the pixels. The surface uses the given memory, which must outlive it.
    /// </summary>
    [DllImport(SDL)] public static extern SDL_Surface* SDL_CreateRGBSurfaceFrom(void* _Pixels, int _Width, int _Height, int _Depth, int _Pitch,
        uint _RMask, uint _GMask, uint _BMask, uint _AMask);
    /// <summary>
    /// Rectangles go as short pointers to SDL 1.2's 16-bit SDL_Rect; null blits the whole source to
    /// the destination's origin.
    /// </summary>
    [DllImport(SDL)] public static extern int SDL_UpperBlit(SDL_Surface* _Source, short* _SourceRect, SDL_Surface* _Destination, short* _DestinationRect);
    [DllImport(SDL)] public static extern void* SDL_RWFromFile(string _File, string _Mode);
    /// <summary>
    /// A nonzero last argument makes SDL close the RWops from SDL_RWFromFile after saving.
    /// </summary>
    [DllImport(SDL)] public static extern int SDL_SaveBMP_RW(SDL_Surface* _Surface, void* _Destination, int _FreeDestination);
    [DllImport(SDL)] public static extern void SDL_WM_SetCaption(sbyte* _Title, sbyte* _Icon);
    /// <summary>
    /// Lock an overlay before writing its planes and unlock it before displaying it.
    /// </summary>
    [DllImport(SDL)] public static extern SDL_Overlay* SDL_CreateYUVOverlay(int _Width, int _Height, uint _Format, SDL_Surface* _Display);
    [DllImport(SDL)] public static extern void SDL_FreeYUVOverlay(SDL_Overlay* _Overlay);
    [DllImport(SDL)] public static extern int SDL_LockYUVOverlay(SDL_Overlay* _Overlay);
    [DllImport(SDL)] public static extern void SDL_UnlockYUVOverlay(SDL_Overlay* _Overlay);
    [DllImport(SDL)] public static extern int SDL_DisplayYUVOverlay(SDL_Overlay* _Overlay, short* _DstRect);
    #endregion
}
