/*
 * Runs an SDL viewing window for a decoded H.264 stream and tears it down again. The constructor
 * checks the decoder and parser, allocates the window context with av_malloc, sets _StartStop and
 * starts threads running startPlayer and getFPS. windowManager handles one SDL event per call: two
 * key symbols, quit and system window events dispose the player, a resize rebuilds screen and
 * overlay, and a left double click followed by motion starts an STA thread to save the frame.
 * Dispose runs stopPlayer, which clears the flags, closes the SDL window, raises the static
 * _WindowClosed event, stops the parser, closes any offline file and frees the context.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

namespace AVB1722_Decoder
{
    partial class H264_Player : ErrorLog, IDisposable
    {
        public OfflineStream _OfflineStream;
        /// <summary>
        /// Static, so one flag covers all players: set when a constructor gets its window context
        /// and cleared by stopPlayer after freeing it.
        /// </summary>
        public static bool _IsAllocated = false;
        public delegate void WindowClosed();
        /// <summary>
        /// Raised by stopPlayer after SDL_Quit, and only when a window had been initialized; being
        /// static, each subscriber hears every player's window close.
        /// </summary>
        public static event WindowClosed _WindowClosed;


        /// <summary>
        /// One dialog shared by all players; Windows Forms dialogs need a single-threaded
        /// apartment, which is why the save runs on an STA thread.
        /// </summary>
        private static SaveFileDialog _SaveDialog = new SaveFileDialog();

        private unsafe AVPicture* _SavePPM;
        private unsafe SDL_Surface* _SaveBMP;
        /// <summary>
        /// Supplied by the caller; the constructor refuses a null decoder or one with zero width or
        /// height.
        /// </summary>
        private unsafe DecoderH264* _Decoder;
        /// <summary>
        /// Raw 96-byte block from av_malloc, freed in stopPlayer under Module1._SDLLock; it holds
        /// the polled event, screen surface, overlay and overlay rectangle.
        /// </summary>
        private unsafe SDLContext* _ViewContext; 

        private H264_PacketParser _H264_PacketParser;
        private unsafe sbyte* _WindowTitle;
        private int _ReadIndex;
        private int _FPS;
        private bool _StartStop = false;
        /// <summary>
        /// stopPlayer calls SDL_Quit and raises _WindowClosed only while this is true, then clears
        /// it.
        /// </summary>
        private bool _IsWindowInitialized;
        private bool _SaveCurrentBMP = false;
        private bool _FirstClick  = false;
        private bool _SecondClick = false;
        /// <summary>
        /// Clock value of the first press of a possible double click, compared against a 400 unit
        /// limit on the second press and on the motion that follows.
        /// </summary>
        private float _LastTicks = 0;
        public string _OfflineFile = null;
        /// <summary>
        /// Keeps the last save thread so motion events start a new one only when none is alive.
        /// </summary>
        private Thread _STAsaveThread = null;
        public unsafe H264_Player(DecoderH264* _Decoder, sbyte* _WindowCaption, H264_PacketParser _H264_Parser)
        {
            try
            {
                _StartStop = false;
                // Any failed check returns with _StartStop still false and no threads started, so
                // windowManager ignores every event.
                if (_Decoder == null || _Decoder->_Width == 0 || _Decoder->_Height == 0 || _H264_Parser == null )
                    return;

                _ViewContext = (SDLContext*)Module1.av_malloc(96);
                if (_ViewContext == null)
                    return;
                // Set right after allocation so stopPlayer knows the context has to be freed.
                _IsAllocated = true;

                _ViewContext->quit = 0;
                _ReadIndex = 0;
                _FPS = 0;
                _LastTicks = 0.0f;

                this._Decoder = _Decoder;
                _H264_PacketParser = _H264_Parser;
                
                // Set before the threads start; windowManager handles events only while it is
                // true.
                _StartStop = true;
                _SaveCurrentBMP = false;
                _FirstClick = false;
                _SecondClick = false;
                _WindowTitle = _WindowCaption;

                // Two threads are started with no handle kept, running startPlayer and getFPS
                // alongside each other.
                new Thread(new ThreadStart(startPlayer)).Start();
                new Thread(new ThreadStart(getFPS)).Start();
            }
            catch (Exception e)
            {
                // Errors go to setError from ErrorLog instead of propagating, so a failed
                // constructor still yields an object.
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
            return;

        }

        private unsafe void stopPlayer()
        {
            Exception e = null;
            try
            {
                // Cleared first so windowManager stops handling events while the teardown runs.
                _StartStop = false;
                _SaveCurrentBMP = false;
                _FirstClick = false;
                _SecondClick = false;
                _ReadIndex = 0;
                _LastTicks = 0.0f;
                // A short pause after clearing the flags, before the window and context are
                // released.
                Module1._sleep(10);

                // Going through the property closes any open OfflineStream and clears
                // _OfflineFile.
                this._OfflineFilePath = null;
                if (_IsWindowInitialized)
                {
                    Module1.SDL_Quit();
                    _IsWindowInitialized = false;
                    WindowClosed handler = H264_Player._WindowClosed;
                    if (handler != null)
                        handler();
                }

                // The parser is stopped whether or not a window was opened.
                _H264_PacketParser.stopParser();
                if (_OfflineStream != null)
                    _OfflineStream.closeStreamFile();


                
                if (_IsAllocated)
                {
                    // FREE ALL ALLOCATIONS AS THE THREADS, EVENT HANDLERS AND OTHER HAVE BEEN TERMINATED
                    // (the lock waits for a window that is still being opened)
                    lock (Module1._SDLLock)
                        Module1.av_free(_ViewContext);
                    // The flag is static and shared by every player, and clearing it keeps a
                    // second teardown from freeing the window context again.
                    _IsAllocated = false;
                    
                }
            }
            catch (Exception e1)
            {
                // The exception is kept and logged after the try block, the same way the other
                // methods report errors.
                e = e1;
            }
            if (e != null)
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
        }

        public string _OfflineFilePath
        {
            get
            {
                return this._OfflineFile;
            }
            set
            {
                // A non-empty path closes any current stream and opens a new OfflineStream on it;
                // null or empty only closes the current one, leaving the object in _OfflineStream.
                if ((value != null) && (value.Length > 0))
                {
                    if (_OfflineStream != null)
                        _OfflineStream.closeStreamFile();
                    _OfflineStream = new OfflineStream(value);
                    
                }
                else if (_OfflineStream != null)
                    _OfflineStream.closeStreamFile();
                // The path is stored in every case, including null or empty.
                this._OfflineFile = value;
                return;
            }
        }

        private unsafe void windowManager()
        {
            try
            {
                // Only one event is polled per call, nothing is handled when none waits, and nothing
                // once teardown has begun.
                if (_StartStop)
                {
                    if (_ViewContext != null && Module1.SDL_PollEvent(&_ViewContext->sdlevent) != 0)
                    {
                        switch (_ViewContext->sdlevent.type)
                        {
                            case (SDL_EventType.SDL_KEYDOWN):
                                {
                                    // Either of the two key symbols compared here disposes the
                                    // player, tearing down the window from inside this handler.
                                    if (_ViewContext->sdlevent.key.keysym.sym == 27 || _ViewContext->sdlevent.key.keysym.sym == 113)
                                    {
                                        this.Dispose();
                                    }
                                    break;
                                }
                            case (SDL_EventType.SDL_QUIT):
                                {
                                    this.Dispose();
                                    break;
                                }
                            case (SDL_EventType.SDL_MOUSEBUTTONUP):
                                {
                                    _SecondClick = false;
                                    break;
                                }
                            case (SDL_EventType.SDL_MOUSEBUTTONDOWN):
                                {
                                    if (_ViewContext->sdlevent.button.button == 1)
                                    {
                                        // _SecondClick becomes true on the second left press of a
                                        // double click; a release ends only the second press, and a
                                        // press over 400 clock units after the first starts over.
                                        _FirstClick = _FirstClick && (Module1.clock() - _LastTicks) <= 400;
                                        // Trace: a first press at clock 1000 leaves _FirstClick
                                        // false, so _SecondClick is false, _FirstClick true and
                                        // _LastTicks 1000; a press at 1300 gives 300 <= 400, so
                                        // _SecondClick is true and _FirstClick false; a press at
                                        // 1500 instead would start over as a first press.
                                        _SecondClick = _FirstClick;
                                        _FirstClick = !_FirstClick;
                                        if (_FirstClick)
                                        {
                                            _LastTicks = Module1.clock();
                                        }

                                    }
                                    break;
                                }
                            case (SDL_EventType.SDL_MOUSEMOTION):
                                {
                                    // Motion counts only while the event's button field equals 1
                                    // and the second press of a double click is still held.
                                    if (_ViewContext->sdlevent.button.button == 1)
                                    {
                                        if (_SecondClick)
                                        {
                                            Thread _STAThread = _STAsaveThread;
                                            // A save already in progress blocks another one.
                                            if (_STAThread == null || _STAThread.IsAlive == false)
                                            {
                                                // Motion more than 400 units after the first press
                                                // cancels the double click instead of saving; for a
                                                // press at 1000, motion at 1450 resets both flags.
                                                if ((Module1.clock() - _LastTicks) > 400)
                                                {
                                                    _FirstClick = _SecondClick = false;
                                                }
                                                else
                                                {
                                                    this._STAsaveThread = new Thread(new ThreadStart(saveBMP_STAThread));
                                                    // The save thread runs in a single-threaded
                                                    // apartment, which the shared SaveFileDialog
                                                    // requires.
                                                    this._STAsaveThread.ApartmentState = ApartmentState.STA;
                                                    this._STAsaveThread.Start();
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            case (SDL_EventType.SDL_MOUSEBUTTONDBLCLK):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_MOUSEWHEEL):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_WINDOWEVENT):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_SYSWMEVENT):
                                {
                                    // Clearing the path closes the offline stream before Dispose
                                    // runs the full teardown.
                                    if (_OfflineFile != null)
                                    {
                                        _OfflineFilePath = null;
                                    }
                                    this.Dispose();
                                    break;
                                }
                            case (SDL_EventType.SDL_TEXTEDITING):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_TEXTINPUT):
                                {
                                    break;
                                }

                            case (SDL_EventType.SDL_MULTIGESTURE):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_DOLLARGESTURE):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_POLLSENTINEL):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_USEREVENT):
                                {
                                    break;
                                }
                            case (SDL_EventType.SDL_VIDEORESIZE):
                                {

                                    // The old surface and overlay are freed before the new video
                                    // mode is set. The overlay is then rebuilt at the new size so
                                    // frames fill the resized window.
                                    Module1.SDL_FreeSurface(_ViewContext->screen);
                                    Module1.SDL_FreeYUVOverlay(_ViewContext->overlay);
                                    // The new mode uses the size the event reports and keeps the
                                    // resizable flag, so further resize events can arrive.
                                    _ViewContext->screen = Module1.SDL_SetVideoMode(_ViewContext->sdlevent.resize.w, _ViewContext->sdlevent.resize.h, 0, (uint)(SDL_paramTypes.SDL_HWSURFACE | SDL_paramTypes.SDL_ASYNCBLIT | SDL_paramTypes.SDL_RESIZABLE | SDL_paramTypes.SDL_HWACCEL | SDL_paramTypes.SDL_DOUBLEBUF));
                                    // The overlay rectangle follows the window size so the overlay
                                    // is drawn across the whole window.
                                    _ViewContext->overlay_rect.w = _ViewContext->sdlevent.resize.w;
                                    _ViewContext->overlay_rect.h = _ViewContext->sdlevent.resize.h;
                                    _ViewContext->overlay = Module1.SDL_CreateYUVOverlay(_ViewContext->sdlevent.resize.w, _ViewContext->sdlevent.resize.h, (uint)SDLPixelFormat.SDL_YV12_OVERLAY, _ViewContext->screen);
                                    break;
                                }

                            case (SDL_EventType.SDL_SYSWM_TYPE):
                                {
                                    // As for the system window event, the offline stream is closed
                                    // before the player is disposed.
                                    if (_OfflineFile != null)
                                    {
                                        _OfflineFilePath = null;
                                    }
                                    this.Dispose();
                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
            return;
        }

        /// <summary>
        /// Only the disposing path stops the player; a call with false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                stopPlayer();
            }
        }

        /// <summary>
        /// Called by windowManager on the close keys, quit and system window events as well as by
        /// owners of the player; each call runs stopPlayer again, which frees the context only
        /// while _IsAllocated is set.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed once the explicit teardown has run, following the
            // standard dispose pattern.
            GC.SuppressFinalize(this);
        }
    }
}
