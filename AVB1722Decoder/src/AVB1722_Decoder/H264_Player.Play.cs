/*
 * Decodes and shows the H.264 pictures that the packet parser puts out, on a player thread, with
 * getFPS as a separate sampling loop. startPlayer opens the SDL window, then takes each parsed
 * picture under Module1._SDLLock and hands it to decodePicture. decodePicture sends it to FFmpeg
 * and passes each decoded frame to showPicture, which scales it into the YV12 overlay. keepPicture
 * then keeps an RGB24 copy that the BMP snapshot and the stream recording read. The AVFrame is
 * read by raw byte offsets, and both swscale contexts are cached across frames.
 */
using System;

namespace AVB1722_Decoder
{
    partial class H264_Player
    {
        /// <summary>AVFrame (FFmpeg 5.1): data[8] at 0, linesize[8] at 64, width at 104, height at 108, format at 116.</summary>
        private const int _FrameLineSize = 64, _FrameWidth = 104, _FrameHeight = 108, _FrameFormat = 116;
        /// <summary>
        /// Passed as they stand to sws_getCachedContext as its destination pixel-format and
        /// scaling-flag arguments.
        /// </summary>
        private const int AV_PIX_FMT_YUV420P = 0, AV_PIX_FMT_RGB24 = 2, SWS_BILINEAR = 2;
        /// <summary>
        /// Reused frame to frame: sws_getCachedContext gives back the same context while source and
        /// destination parameters are unchanged, and builds a new one when they change.
        /// </summary>
        private unsafe void* _Scaler;
        private unsafe void* _RGBScaler;
        /// <summary>
        /// Size that the _SavePPM buffer was allocated for; keepPicture compares it with each
        /// frame's size, and saveBMP_STAThread builds its surface from it.
        /// </summary>
        private int _SaveWidth, _SaveHeight;

        /// <summary>
        /// Opens the SDL window at the decoder's size, then decodes each parsed picture, shows it
        /// through the YV12 overlay, waits its delay when it comes from a file, and handles one
        /// window event every turn. The player closes when its parser never started or has stopped.
        /// </summary>
        private unsafe void startPlayer()
        {
            try
            {
                // a parser that never started leaves nothing to show or to stop
                if (!_H264_PacketParser.isParserStarted())
                {
                    // Clearing _StartStop also ends the getFPS loop, which runs while it is true.
                    _StartStop = false;
                    return;
                }
                // The snapshot thread takes the same lock, so SDL calls and _SavePPM are never
                // touched by both threads at once.
                lock (Module1._SDLLock)
                {
                    // Checked again inside the lock because another thread may have cleared it;
                    // short-circuiting keeps openWindow from running after a stop.
                    if (!_StartStop || !openWindow())
                        return;
                }
                bool _Live = _H264_PacketParser.isLiveInput();
                // One FFmpeg packet serves every picture; decodePicture only points its data and
                // size at the parser's buffer for the send.
                void* _AVPacket = Module1.av_packet_alloc();
                while (_StartStop)
                {
                    if (!_H264_PacketParser.isParserStarted())
                    {
                        this.Dispose();
                        break;
                    }
                    int _Delay = 0;
                    bool _Shown = false;
                    lock (Module1._SDLLock)
                    {
                        if (!_StartStop)
                            break;
                        // The read index as it was before getParsedPacket advances it through the
                        // pinned pointer.
                        int _Index = _ReadIndex;
                        AVPacket* _Packet;
                        bool _Read;
                        // _ReadIndex is a field of a managed object, so it is pinned while the
                        // parser writes to it through a pointer.
                        fixed (int* _RIndex = &_ReadIndex)
                            _Read = _H264_PacketParser.getParsedPacket(_RIndex, &_Packet, &_Delay);
                        if (_Read && _Packet->_Size > 0)
                        {
                            decodePicture(_AVPacket, _Packet, _Delay);
                            // the slot just decoded: live input's is at the index put out, a file's
                            // before it
                            if (_Live)
                                _Index = _ReadIndex;
                            _H264_PacketParser.cleanParsedPacket(&_Index);
                            _Shown = true;
                        }
                        // Runs on every turn, even when no picture was read, so window events are
                        // still handled while the input is idle.
                        windowManager();
                    }
                    // a file is shown at the pace it was captured; live input comes at its own
                    Module1._sleep(_Shown && !_Live ? Math.Max(_Delay, 1) : 1);
                }
            }
            catch (Exception e)
            {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
        }

        private unsafe bool openWindow()
        {
            if (Module1.SDL_Init(Module1.SDL_INIT_VIDEO | Module1.SDL_INIT_NOPARACHUTE) < 0)
            {
                setError("Error: SDL video cannot start");
                return false;
            }
            // The window and overlay take the decoder's SDP size, not the stream's: a 1280x720
            // frame is scaled down into a 640x480 overlay by showPicture.
            int _Width = _Decoder->_Width, _Height = _Decoder->_Height;
            _ViewContext->screen = Module1.SDL_SetVideoMode(_Width, _Height, 0, (uint)(SDL_paramTypes.SDL_HWSURFACE | SDL_paramTypes.SDL_ASYNCBLIT | SDL_paramTypes.SDL_RESIZABLE | SDL_paramTypes.SDL_HWACCEL | SDL_paramTypes.SDL_DOUBLEBUF));
            _IsWindowInitialized = true;
            if (_ViewContext->screen == null)
            {
                setError("Error: SDL window cannot open");
                return false;
            }
            if (_WindowTitle != null)
                Module1.SDL_WM_SetCaption(_WindowTitle, null);
            // The overlay covers the whole window; overlay_rect is where it is drawn.
            _ViewContext->overlay = Module1.SDL_CreateYUVOverlay(_Width, _Height, (uint)SDLPixelFormat.SDL_YV12_OVERLAY, _ViewContext->screen);
            _ViewContext->overlay_rect.x = 0;
            _ViewContext->overlay_rect.y = 0;
            _ViewContext->overlay_rect.w = _Width;
            _ViewContext->overlay_rect.h = _Height;
            // A false result makes startPlayer return before its loop, so no picture is decoded.
            return _ViewContext->overlay != null;
        }

        private unsafe void decodePicture(void* _AVPacket, AVPacket* _Packet, int _Delay)
        {
            void* _Context = _Decoder->_AVCodecContext;
            void* _Frame = _Decoder->_AVFrame;
            // FFmpeg's AVPacket: data at 24, size at 32; the data is copied on send
            *(byte**)((byte*)_AVPacket + 24) = _Packet->_Data;
            *(int*)((byte*)_AVPacket + 32) = _Packet->_Size;
            int _Sent = Module1.avcodec_send_packet(_Context, _AVPacket);
            *(byte**)((byte*)_AVPacket + 24) = null;
            // A negative FFmpeg error code drops only this picture; the player loop carries on
            // with the next one.
            if (_Sent < 0)
            {
                setError("Error: the decoder refused a picture (" + _Sent + ")");
                return;
            }
            // One sent packet can give zero or more frames; any nonzero result, such as the
            // decoder wanting more input, ends the loop.
            while (Module1.avcodec_receive_frame(_Context, _Frame) == 0)
                showPicture((byte*)_Frame, _Delay);
        }

        private unsafe void showPicture(byte* _Frame, int _Delay)
        {
            SDL_Overlay* _Overlay = _ViewContext->overlay;
            // Source size and format come from the decoded frame and the destination from the
            // overlay, so a change in stream size only rebuilds the scaler.
            _Scaler = Module1.sws_getCachedContext(_Scaler, *(int*)(_Frame + _FrameWidth), *(int*)(_Frame + _FrameHeight),
                *(int*)(_Frame + _FrameFormat), _Overlay->w, _Overlay->h, AV_PIX_FMT_YUV420P, SWS_BILINEAR, null, null, null);
            // Without a scaler the frame is neither shown nor kept.
            if (_Scaler == null)
                return;
            Module1.SDL_LockYUVOverlay(_Overlay);
            // YV12 keeps V before U
            byte** _Planes = stackalloc byte*[] { _Overlay->pixels[0], _Overlay->pixels[2], _Overlay->pixels[1] };
            int* _Pitches = stackalloc int[] { _Overlay->pitches[0], _Overlay->pitches[2], _Overlay->pitches[1] };
            // The frame's data[] array at offset 0 serves as the source plane pointers and
            // linesize[] as the strides; all rows from 0 are converted.
            Module1.sws_scale(_Scaler, (byte**)_Frame, (int*)(_Frame + _FrameLineSize), 0, *(int*)(_Frame + _FrameHeight), _Planes, _Pitches);
            Module1.SDL_UnlockYUVOverlay(_Overlay);
            // Four shorts stand in for SDL 1.2's 8-byte SDL_Rect of 16-bit x, y, w and h.
            short* _Rect = stackalloc short[] { (short)_ViewContext->overlay_rect.x, (short)_ViewContext->overlay_rect.y,
                (short)_ViewContext->overlay_rect.w, (short)_ViewContext->overlay_rect.h };
            Module1.SDL_DisplayYUVOverlay(_Overlay, _Rect);
            keepPicture(_Frame, _Delay);
        }

        /// <summary>
        /// Keeps the picture as RGB24 in _SavePPM for a snapshot, and records it when a stream file
        /// is set.
        /// </summary>
        private unsafe void keepPicture(byte* _Frame, int _Delay)
        {
            // The frame's own size, so the kept copy is unscaled, unlike the overlay.
            int _Width = *(int*)(_Frame + _FrameWidth), _Height = *(int*)(_Frame + _FrameHeight);
            if (_SavePPM == null)
            {
                _SavePPM = (AVPicture*)Module1.av_malloc((nuint)sizeof(AVPicture));
                _SavePPM->_Data = null;
            }
            // Also true on the first picture, when both sizes are still 0. A 640x480 frame gets
            // 921600 bytes with line size 1920.
            if (_SaveWidth != _Width || _SaveHeight != _Height)
            {
                Module1.av_free(_SavePPM->_Data);
                _SavePPM->_Data = (byte*)Module1.av_malloc((nuint)(_Width * _Height * 3));
                _SavePPM->_LineSize = _Width * 3;
                _SaveWidth = _Width;
                _SaveHeight = _Height;
            }
            // Same size in and out; only the pixel format changes, to RGB24.
            _RGBScaler = Module1.sws_getCachedContext(_RGBScaler, _Width, _Height, *(int*)(_Frame + _FrameFormat),
                _Width, _Height, AV_PIX_FMT_RGB24, SWS_BILINEAR, null, null, null);
            if (_RGBScaler == null)
                return;
            byte** _Planes = stackalloc byte*[] { _SavePPM->_Data };
            int* _Pitches = stackalloc int[] { _SavePPM->_LineSize };
            Module1.sws_scale(_RGBScaler, (byte**)_Frame, (int*)(_Frame + _FrameLineSize), 0, _Height, _Planes, _Pitches);
            // _Delay, the milliseconds since the previous picture, is recorded as this picture's
            // duration.
            if (_OfflineStream != null && _OfflineFile != null)
                _OfflineStream.savePicture(_SavePPM, _Width, _Height, (UInt64)_Delay);
        }

        /// <summary>
        /// Asks for a file name and writes the current picture there as a BMP.
        /// </summary>
        private unsafe void saveBMP_STAThread()
        {
            try
            {
                _SaveDialog.Filter = "Bitmap (*.bmp)|*.bmp";
                if (_SaveDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                lock (Module1._SDLLock)
                {
                    // Nothing has been decoded yet, so there is no picture to write.
                    if (_SavePPM == null || _SavePPM->_Data == null)
                        return;
                    // The surface wraps _SavePPM's bytes without copying them; the masks put red
                    // in the first byte of each pixel, matching RGB24's order on little-endian.
                    _SaveBMP = Module1.SDL_CreateRGBSurfaceFrom(_SavePPM->_Data, _SaveWidth, _SaveHeight, 24, _SavePPM->_LineSize, 0xFF, 0xFF00, 0xFF0000, 0);
                    // The final 1 makes SDL close the file stream after writing.
                    if (Module1.SDL_SaveBMP_RW(_SaveBMP, Module1.SDL_RWFromFile(_SaveDialog.FileName, "wb"), 1) < 0)
                        setError("Error: cannot write " + _SaveDialog.FileName);
                    // The surface never owned the pixels, so _SavePPM's buffer stays for the next
                    // picture.
                    Module1.SDL_FreeSurface(_SaveBMP);
                    _SaveBMP = null;
                }
            }
            catch (Exception e)
            {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
        }

        /// <summary>Takes the parser's picture count once a second.</summary>
        private unsafe void getFPS()
        {
            while (_StartStop)
            {
                // Ten 100 ms sleeps instead of one second, so a stop is noticed within about 100
                // ms.
                for (int _i = 0; _i < 10 && _StartStop; ++_i)
                    Module1._sleep(100);
                int _Count;
                _H264_PacketParser.getFps(&_Count);
                _FPS = _Count;
            }
        }
    }
}
