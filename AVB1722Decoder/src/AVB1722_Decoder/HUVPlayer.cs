/*
 * Replays a recording in an SDL window. play reads the index, draws each picture through show, and
 * waits out its duration while it polls SDL events. Another thread stops it with destroyPlayer.
 * The finally block closes the stream file, and calls SDL_Quit when _Closed is false.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AVB1722_Decoder
{
    /// <summary>
    /// The replay window: an SDL window that shows a recording's pictures one after another for
    /// their durations, then keeps the last one until Esc, q or the window's close.
    /// </summary>
    partial class HUVPlayer : ErrorLog
    {
        /// <summary>True while no replay window is open.</summary>
        public static bool _Closed = true;
        private readonly OfflineStream _OfflineStream;
        /// <summary>
        /// destroyPlayer writes this on another thread while play's loops read it, so it is
        /// volatile and each check sees the latest value.
        /// </summary>
        private volatile bool _Quit;

        public HUVPlayer(String _HUVSFileLocation)
        {
            _OfflineStream = new OfflineStream(_HUVSFileLocation);
        }

        /// <summary>Runs the window until it is closed; returns then.</summary>
        public unsafe void play()
        {
            try
            {
                _OfflineStream.readOfflineStream();
                int _Count = _OfflineStream.getImagesNumber();
                if (_Count == 0)
                {
                    setError("Error: no picture to replay");
                    return;
                }
                lock (Module1._SDLLock)
                {
                    if (Module1.SDL_Init(Module1.SDL_INIT_VIDEO | Module1.SDL_INIT_NOPARACHUTE) < 0)
                        return;
                    // Set only after SDL_Init succeeds, so a failed init leaves _Closed true and
                    // finally skips SDL_Quit.
                    _Closed = false;
                }
                SDL_Surface* _Screen = null;
                SDL_Event _Event;
                // _Index stops at _Count. With 3 pictures it runs 0, 1, 2, 3, 3 and so on; from 3
                // on nothing is drawn, so the last picture stays until _Quit.
                for (int _Index = 0; !_Quit; _Index = Math.Min(_Index + 1, _Count))
                {
                    // Stays 40 when getImage returns null, so an unreadable picture and each idle
                    // pass after the last picture wait 40 ms.
                    Int16 _Duration = 40;
                    Image _Image = _Index < _Count ? _OfflineStream.getImage((ulong)_Index, ref _Duration) : null;
                    if (_Image != null)
                    {
                        // The window takes the size of the first picture drawn, and later pictures
                        // are blitted into it at its top-left corner.
                        if (_Screen == null)
                            _Screen = Module1.SDL_SetVideoMode(_Image.Width, _Image.Height, 24, 0);
                        show((Bitmap)_Image, _Screen);
                        _Image.Dispose();
                    }
                    // Waits in 10 ms steps, rounded up: a duration of 25 sleeps 3 times (30 ms). A
                    // duration of 0 or less still polls events once.
                    for (int _Waited = 0; _Waited < Math.Max((int)_Duration, 1) && !_Quit; _Waited += 10)
                    {
                        while (Module1.SDL_PollEvent(&_Event) != 0)
                            if (_Event.type == SDL_EventType.SDL_QUIT || (_Event.type == SDL_EventType.SDL_KEYDOWN
                                && (_Event.key.keysym.sym == 27 || _Event.key.keysym.sym == 113)))
                                _Quit = true;
                        Module1._sleep(10);
                    }
                }
            }
            catch (Exception e)
            {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
            finally
            {
                _OfflineStream.closeStreamFile();
                if (!_Closed)
                    Module1.SDL_Quit();
                _Closed = true;
            }
        }

        private static unsafe void show(Bitmap _Image, SDL_Surface* _Screen)
        {
            if (_Screen == null)
                return;
            BitmapData _Bits = _Image.LockBits(new Rectangle(0, 0, _Image.Width, _Image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            // Wraps the locked pixels without a copy. The red mask on the high byte matches GDI+'s
            // B, G, R byte order on little-endian.
            SDL_Surface* _Surface = Module1.SDL_CreateRGBSurfaceFrom((void*)_Bits.Scan0, _Image.Width, _Image.Height, 24, _Bits.Stride, 0xFF0000, 0xFF00, 0xFF, 0);
            Module1.SDL_UpperBlit(_Surface, null, _Screen, null);
            Module1.SDL_Flip(_Screen);
            // Freed before UnlockBits because the surface points into the locked memory.
            Module1.SDL_FreeSurface(_Surface);
            _Image.UnlockBits(_Bits);
        }

        public void destroyPlayer()
        {
            _Quit = true;
        }
    }
}
