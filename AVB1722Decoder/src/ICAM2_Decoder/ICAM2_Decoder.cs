/*
 * Runs an H.264 capture-and-decode pipeline and an offline image reader, and writes errors to a
 * log file. startICAM2 stores a device and starts a worker thread. That thread creates a native
 * decoder, builds a packet parser from the device's fields, and builds a player over the decoder
 * and parser. It then subscribes to the player's static close event and sets _StartStop. stopICAM2
 * (also reached through Dispose) tears these down in order. readICAM2OfflineStream must run before
 * getOfflineImage and getImageCount return data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;

using AVB1722_Decoder;


namespace ICAM2_Decoder
{
    #region ICAM2 class

    ///-------------------------------------
    ///--- ICAM2 class
    ///-------------------------------------
    public partial class ICAM2 : IDisposable
    {
        /// <summary>
        /// Concatenated with _FILE_NAME to give the log path, e.g. the AppData folder followed by
        /// \ICAM2_Log.txt.
        /// </summary>
        private static string _FOLDER_PATH = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
        private static string _FILE_NAME = "\\ICAM2_Log.txt";

        public delegate void WindowClosed();
        /// <summary>
        /// Static, so it is raised by whichever ICAM2 instance relays a player close through
        /// windowClosed.
        /// </summary>
        public static event WindowClosed _WindowClosed;
        public delegate void OfflinePlayerWindowClosed();
        public static event OfflinePlayerWindowClosed _OfflinePlayerWindowClosed;

        /// <summary>
        /// Cleanup runs only when _Disposing is true. It stops the pipeline and removes this
        /// instance's handler from the static ErrorLog event, which would otherwise keep the
        /// instance reachable and logging.
        /// </summary>
        protected virtual void Dispose(bool _Disposing)
        {
            if(_Disposing)
            {
                stopICAM2();
                ErrorLog.NewError -= new ErrorLog.ErrorHandler(errorHandler);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///--- Constructor
        public ICAM2()
        {
            // Static event: each ICAM2 instance adds its own handler until it is disposed, so every
            // such instance writes each error.
            ErrorLog.NewError += new ErrorLog.ErrorHandler(errorHandler);

            _StartStop = false;
        }

        public void windowClosed()
        {
            // With no subscribers the event is null, so it is checked before raising.
            if(_WindowClosed != null)_WindowClosed();
        }

        private void destroyICAM2()
        {
            stopICAM2();
        }

        public void startICAM2(ValueType _Device)
        {
            // A null device starts nothing. Any non-null value that is not an ICAM2_Decoder.Device
            // fails the cast later on the worker thread, not here.
            if(_Device != null)
            {
                this._Device = _Device;

                Thread _ICAM2Thread;
                _ICAM2Thread = new Thread(new ThreadStart(startICAM2_Thread));

                // Returns at once, so _StartStop is still false until the thread has created the
                // decoder.
                _ICAM2Thread.Start();
            }
        }

        public void saveICAM2Stream(String _OfflineFile)
        {
            this._OfflineFile = _OfflineFile;
            // Only records the path. The worker thread hands it to the player if startICAM2 runs
            // after this; the flag is static, so all instances share it.
            _OfflinePlayerCalled = true;
        }

        public void readICAM2OfflineStream(String _OfflineFile)
        {
            // Each call closes the stream read before and reads the file that it is given.
            if(_OfflineStream != null)
            {
                // The earlier stream is closed before it is replaced, so switching files does not
                // leave the old one open.
                _OfflineStream.closeStreamFile();
            }

            _OfflineStream = new OfflineStream(_OfflineFile);
            _OfflineStream.readOfflineStream();
        }

        public System.Drawing.Image getOfflineImage(int _Index, ref Int16 _DisplayDuration)
        {
            if(_OfflineStream != null)
                return _OfflineStream.getImage((ulong)_Index, ref _DisplayDuration);
            else
                return null;
        }

        /// <summary>
        /// Returns 0 until a stream has been read.
        /// </summary>
        public int getImageCount()
        {
            if(_OfflineStream != null)
                return _OfflineStream.getImagesNumber();
            else
                return 0;
        }

        //**********************************
        //*** Stops ICAM2 from running     *
        //**********************************

        public void stopICAM2()
        {
            _StartStop = false;

            // Cleared so that a later startICAM2 does not reuse the old offline path.
            _OfflineFile = null;

            if(_OfflineStream != null)
                _OfflineStream.closeStreamFile();

            if(_H264_Player != null)
            {
                _H264_Player._OfflineFilePath = null;
                _H264_Player.Dispose();
            }

            // Once stopped, this instance no longer hears the player's closes.
            H264_Player._WindowClosed -= new H264_Player.WindowClosed(windowClosed);

            if(_H264_PacketsParser != null)
               _H264_PacketsParser.stopParser();

            unsafe
            {
                if(_H264_Decoder != null)
                {
                    // Frees the native decoder, then nulls both references so a second stop skips
                    // this block.
                    H264_Decoder.destroyDecoder(_Decoder);
                    _Decoder = null;
                    _H264_Decoder = null;
                }
            }

            // HUVPlayer._Closed is static, so the player is destroyed only while no close has been
            // recorded.
            if(!HUVPlayer._Closed)
            {
                if(_HUVPlayer != null)
                    _HUVPlayer.destroyPlayer();
            }
        }

        public void offlinePlayerWindowClosed()
        {
            if(_OfflinePlayerWindowClosed != null) _OfflinePlayerWindowClosed();
        }

        public void startOfflinePlayer(String _HUVSFileLocation)
        {
            Thread _HUVPlayerThread;
            _HUVPlayerThread = new Thread(new ParameterizedThreadStart(startOfflinePlayer_Thread));
            // Kept so that destroyOfflinePlayer can drop the reference.
            _OfflinePlayer = _HUVPlayerThread;

            _HUVPlayerThread.Start(_HUVSFileLocation);
        }

        public void destroyOfflinePlayer()
        {
            if(!HUVPlayer._Closed)
            {
                if(_HUVPlayer != null)
                    _HUVPlayer.destroyPlayer();

                // Waits 20 ms after destroyPlayer before both references are cleared.
                Thread.Sleep(20);

                _OfflinePlayer = null;
                _HUVPlayer = null;
            }
        }

        //**********************************
        //*** Starts ICAM2 working thread  *
        //**********************************

        private void startICAM2_Thread()
        {
            unsafe
            {
                WinPcap_Controller.Device _DeviceNPCap = new WinPcap_Controller.Device();

                _H264_Decoder = new H264_Decoder();
                _Decoder = _H264_Decoder.createDecoder(CodecID.CODEC_ID_H264);

                // If the native decoder cannot be created, no parser or player is built and
                // _StartStop stays false.
                if(_Decoder != null)
                {
                    // Copies the caller's fields into the capture library's own Device type.
                    _DeviceNPCap._DeviceName = ((ICAM2_Decoder.Device)_Device)._DeviceName;
                    _DeviceNPCap._FileName   = ((ICAM2_Decoder.Device)_Device)._FileName;
                    _DeviceNPCap._DumpFile   = ((ICAM2_Decoder.Device)_Device)._DumpFile;

                    _H264_PacketsParser = new H264_PacketParser(_DeviceNPCap, _Decoder);
                    _H264_Player        = new H264_Player(_Decoder, null, _H264_PacketsParser);

                    // A pending offline path is applied once and the flag is reset, so the next
                    // start only uses it if saveICAM2Stream is called again.
                    if(_OfflineFile != null && _OfflinePlayerCalled)
                    {
                        _H264_Player._OfflineFilePath    = _OfflineFile;
                        _OfflinePlayerCalled             = false;
                    }

                    // Static event: this instance's handler is added once, whatever the runs.
                    H264_Player._WindowClosed -= new H264_Player.WindowClosed(windowClosed);
                    // Removing before adding keeps exactly one subscription for this instance
                    // across repeated starts.
                    H264_Player._WindowClosed += new H264_Player.WindowClosed(windowClosed);

                    _StartStop = true;
                }
            }
        }

        private void errorHandler(String _Error)
        {
            // Every error passed to ErrorLog's NewError event goes to the same file path.
            ErrorLog.writeError(_FOLDER_PATH+_FILE_NAME, _Error);
        }

        private bool _StartStop;

        private int _DeviceCount;

        //*****************************
        //*** ICAM2 Object Variables  *
        //*****************************
        private H264_Decoder      _H264_Decoder;
        private H264_PacketParser _H264_PacketsParser;
        private H264_Player       _H264_Player;
        private OfflineStream     _OfflineStream;
        private HUVPlayer         _HUVPlayer;
        private ValueType         _Device;
        private ValueType         _IDevList;

        private unsafe DecoderH264* _Decoder;

        private String _OfflineFile;
        private static Boolean _OfflinePlayerCalled = false;

        private Thread     _OfflinePlayer;

        private static FileStream _FS;
    }
    #endregion

    #region structures definitions

    public struct Device
    {
        unsafe public sbyte* _DeviceName;
        public String        _FileName;
        public Boolean       _DumpFile;

        /// <summary>
        /// Holds the next device boxed as a ValueType.
        /// </summary>
        public ValueType _Next;      //!<Pointer to next device
    };
    #endregion

}
