using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace AVB1722_Decoder {
    partial class WinPcap_Controller {
        public partial class PacketQueue {
            /// <summary>Capture time of the frame in the slot.</summary>
            public timeval _Time;

            public unsafe PacketQueue(int _DataLength, int _TS) {
                _Data = (byte*)Marshal.AllocHGlobal(_DataLength);
                this._DataLength = _DataLength;
                this._TS = _TS;
            }
        }

        private const int _PacketSize = 1522;
        private static readonly unsafe Module1.pcap_handler _Handler = storePacket;
        private static unsafe void* _Dumper;
        /// <summary>The capture loop; the parser waits for it before freeing the packet ring.</summary>
        protected Thread _CaptureThread;
        /// <summary>Parsers whose thread still runs; a new open waits until their memory is freed.</summary>
        protected static int _ParsersRunning;

        protected virtual void Dispose(bool _Disposing) { }

        /// <summary>
        /// Opens the device: the capture file _FileName when there is no _DeviceName, else the live
        /// adapter, which also dumps to _FileName when _DumpFile is set. The capture loop then fills
        /// the packet ring.
        /// </summary>
        public unsafe bool openAdapter(Device _Device) {
            try {
                while (_ParsersRunning > 0)
                    Module1._sleep(1);
                sbyte* _ErrBuf = stackalloc sbyte[256];
                _ErrBuf[0] = 0;
                _LocalDevice = _Device;
                _IsFile = _Device._DeviceName == null;
                if (_IsFile)
                    _AdHandle = Module1.pcap_open_offline(_Device._FileName, _ErrBuf);
                else
                    _AdHandle = Module1.pcap_open_live(_Device._DeviceName, 65536, 1, 1, _ErrBuf);
                if (_AdHandle == null) {
                    setError("Error: cannot open " + (_IsFile ? _Device._FileName : new string(_Device._DeviceName)) + " : " + new string(_ErrBuf));
                    return false;
                }
                if (!_IsFile) {
                    Module1.pcap_setnonblock(_AdHandle, 1, _ErrBuf);
                    if (_Device._DumpFile && _Device._FileName != null)
                        _Dumper = Module1.pcap_dump_open(_AdHandle, _Device._FileName);
                }
                _PacketWriteIndex = 0;
                _WPacketCount = 0;
                _RPacketCount = 0;
                allocatePacketsMemory();
                _StartStop = true;
                _CaptureThread = new Thread(new ThreadStart(captureLoop));
                _CaptureThread.Start();
                return true;
            } catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return false;
            }
        }

        /// <summary>
        /// Reads the adapter until closeAdapter, or a capture file to its end. A file waits while
        /// the ring holds no room for the next read.
        /// </summary>
        private unsafe void captureLoop() {
            while (_StartStop) {
                int _Read = 0;
                bool _Full = _IsFile && _WPacketCount - _RPacketCount > _PacketQueue.Length - 64;
                lock (Module1._PcapLock) {
                    if (_AdHandle == null || !_StartStop)
                        break;
                    if (!_Full)
                        _Read = Module1.pcap_dispatch(_AdHandle, 64, _Handler, null);
                }
                if (_Read < 0 || (_Read == 0 && _IsFile && !_Full))
                    break;
                if (_Read == 0)
                    Module1._sleep(1);
            }
            if (_Dumper != null) {
                Module1.pcap_dump_close(_Dumper);
                _Dumper = null;
            }
        }

        private static unsafe void storePacket(byte* _User, void* _Header, byte* _Data) {
            PacketQueue _Slot = _PacketQueue[_PacketWriteIndex];
            int _Length = Math.Min(*(int*)((byte*)_Header + 16), _PacketSize);
            Buffer.MemoryCopy(_Data, _Slot._Data, _PacketSize, _Length);
            _Slot._DataLength = _Length;
            _Slot._Time.tv_sec = *(long*)_Header;
            _Slot._Time.tv_usec = (int)*((long*)_Header + 1);
            if (_Dumper != null)
                Module1.pcap_dump(_Dumper, _Header, _Data);
            Thread.MemoryBarrier();
            _PacketWriteIndex = (_PacketWriteIndex + 1) % _PacketQueue.Length;
            ++_WPacketCount;
        }
    }
}
