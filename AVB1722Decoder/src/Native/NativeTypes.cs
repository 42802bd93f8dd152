using System.Runtime.InteropServices;

/// <summary>The decoder block; allocated with av_malloc(168), so it must fit in 168 bytes.</summary>
public unsafe struct DecoderH264
{
    public void* _AVCodec;
    public void* _AVCodecParser;
    public void* _AVFormatContext;
    public void* _AVCodecContext;
    public void* _AVFrame;
    public int _Width;
    public int _Height;
    public int _PayloadType;
}

/// <summary>FFmpeg's codec ids.</summary>
public enum CodecID { CODEC_ID_H264 = 27 }

/// <summary>One picture as the parser hands it to the player: Annex B NAL units.</summary>
public unsafe struct AVPacket
{
    public byte* _Data;
    public int _Size;
}

public unsafe struct RTPDemuxContext
{
    public int _Timestamp;
    public int _PayloadType;
    public AVStream* _AVStream;
    public ushort _Sequence;
}

public struct AVStream { }

/// <summary>A packed RGB24 picture.</summary>
public unsafe struct AVPicture
{
    public byte* _Data;
    public int _LineSize;
}

public struct timeval
{
    public long tv_sec;
    public int tv_usec;
}

/// <summary>Opaque libpcap handle and C FILE.</summary>
public struct pcap { }
public struct _iobuf { }

/// <summary>SDL 1.2's SDL_Surface, up to its pixels.</summary>
public unsafe struct SDL_Surface
{
    public uint flags;
    public void* format;
    public int w, h;
    public ushort pitch;
    public void* pixels;
}

/// <summary>SDL 1.2's SDL_Overlay, up to its pixels.</summary>
public unsafe struct SDL_Overlay
{
    public uint format;
    public int w, h;
    public int planes;
    public ushort* pitches;
    public byte** pixels;
}

public struct OverlayRect { public int x, y, w, h; }

/// <summary>The player's window state; allocated with av_malloc(96).</summary>
public unsafe struct SDLContext
{
    public byte quit;
    public SDL_Event sdlevent;
    public SDL_Surface* screen;
    public SDL_Overlay* overlay;
    public OverlayRect overlay_rect;
}

/// <summary>SDL 1.2's SDL_Event union (24 bytes on 64-bit).</summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct SDL_Event
{
    [FieldOffset(0)] public SDL_EventType type;
    [FieldOffset(0)] public SDL_KeyboardEvent key;
    [FieldOffset(0)] public SDL_MouseButtonEvent button;
    [FieldOffset(0)] public SDL_ResizeEvent resize;
}
public struct SDL_keysym { public byte scancode; public int sym; public int mod; public ushort unicode; }
public struct SDL_KeyboardEvent { public byte type, which, state; public SDL_keysym keysym; }
/// <summary>Also read for motion events, whose third byte is the button state (1 = left held).</summary>
public struct SDL_MouseButtonEvent { public byte type, which, button, state; public ushort x, y; }
public struct SDL_ResizeEvent { public byte type; public int w, h; }

/// <summary>SDL 1.2's numbers where SDL 1.2 has the event; the others never arrive.</summary>
public enum SDL_EventType : byte
{
    SDL_KEYDOWN = 2, SDL_MOUSEMOTION = 4, SDL_MOUSEBUTTONDOWN = 5, SDL_MOUSEBUTTONUP = 6, SDL_QUIT = 12,
    SDL_SYSWMEVENT = 13, SDL_VIDEORESIZE = 16, SDL_USEREVENT = 24,
    SDL_MOUSEBUTTONDBLCLK = 200, SDL_MOUSEWHEEL, SDL_WINDOWEVENT, SDL_TEXTEDITING, SDL_TEXTINPUT,
    SDL_MULTIGESTURE, SDL_DOLLARGESTURE, SDL_POLLSENTINEL, SDL_SYSWM_TYPE
}

public enum SDL_paramTypes : uint
{
    SDL_HWSURFACE = 0x1, SDL_ASYNCBLIT = 0x4, SDL_RESIZABLE = 0x10, SDL_HWACCEL = 0x100, SDL_DOUBLEBUF = 0x40000000
}

public enum SDLPixelFormat : uint { SDL_YV12_OVERLAY = 0x32315659 }
