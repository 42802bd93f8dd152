/*
 * Holds the state for controlling a pcap capture: a singly linked list of Device entries, a
 * fixed-size array of PacketQueue slots and a native pcap handle, with the array, handle and
 * packet counters all static and so shared by every instance. closeAdapter stops the capture loop
 * and closes the handle. timeStampDifference computes the distance between two timevals along with
 * a sign flag. allocatePacketsMemory fills every slot of the shared array.
 */
using System;
using System.Runtime.InteropServices;

namespace AVB1722_Decoder {
    partial class WinPcap_Controller : ErrorLog, IDisposable {
        /// <summary>
        /// List node; _Next links to the following device and is null at the end.
        /// </summary>
        public class Device {
            public unsafe sbyte* _DeviceName;
            public String _FileName;
            public bool _DumpFile;
            public Device _Next;
        }
        public partial class PacketQueue {
            public unsafe byte* _Data;
            public int _DataLength;
            public int _TS;
            /// <summary>
            /// Frees only when the pointer is non-null and the length is positive; zeroing the
            /// length keeps a second Clear from freeing again.
            /// </summary>
            public unsafe void Clear() {
                if ((_Data != null) && (_DataLength > 0))
                    Module1.delete(_Data);
                _DataLength = 0;
                _TS = 0;
            }
        }
        private bool _StartStop;
        private int _DeviceCount;
        private Device _IDevList;
        protected Device _LocalDevice;

        /// <summary>
        /// Static, so shared by all instances; closeAdapter resets them only when it finds no open
        /// handle.
        /// </summary>
        public static int _PacketWriteIndex = 0;
        public static long _WPacketCount = 0;
        public static long _RPacketCount = 0;
        /// <summary>
        /// Shared by every controller instance.
        /// </summary>
        public static PacketQueue[] _PacketQueue = new PacketQueue[68894];
        
        /// <summary>
        /// One handle per process, since it is static; closeAdapter sets it to null after closing.
        /// </summary>
        private unsafe static pcap* _AdHandle;
        protected static bool _IsFile;

        /// <summary>
        /// _IsFile is static, so constructing any instance clears it for every instance.
        /// </summary>
        public WinPcap_Controller() {
            _IsFile = false;
            _StartStop = false;
        }
        public void Dispose() { }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool closeAdapter() {
            try {
                _StartStop = false;
                if (_AdHandle != null) {
                    Module1.pcap_breakloop(_AdHandle);
                    Module1.pcap_close(_AdHandle);
                    _AdHandle = null;
                    return true;
                }
                _PacketWriteIndex = 0;
                _WPacketCount = 0;
                _RPacketCount = 0;
            } catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return false;
            }
            return false;
        }
        /// <summary>
        /// Always returns null, whatever the index.
        /// </summary>
        public Device getDevice(int _DeviceIndex) {
            return null;
        }
        /// <summary>
        /// Writes the absolute difference of the two times into _ResTS and returns 1 when the
        /// current time is not later than the old one, equal times included. Example: current 5 s
        /// 200000 us, old 3 s 900000 us gives 1 s 300000 us, borrowing one second, and returns 0.
        /// </summary>
        public static unsafe int timeStampDifference(timeval* _CurrentTS,timeval* _OldTS,timeval* _ResTS) {
            int _Negative = 0;
            int sec = (int)_CurrentTS->tv_sec;
            int old_sec = (int)_OldTS->tv_sec;
                   
            if (sec > old_sec) { 
                if (_CurrentTS->tv_usec >= _OldTS->tv_usec) {
                    _ResTS->tv_sec = (sec - old_sec);
                    _ResTS->tv_usec = (_CurrentTS->tv_usec - _OldTS->tv_usec);
                }
                else {
                    _ResTS->tv_sec = (sec - old_sec - 1);
                    _ResTS->tv_usec = (_CurrentTS->tv_usec - _OldTS->tv_usec + 1000000);
                }
            }
            else if (sec == old_sec){
                _ResTS->tv_sec = 0;
                int us = _CurrentTS->tv_usec;
                int old_us = _OldTS->tv_usec;
                if (us > old_us){
                    _ResTS->tv_usec = (us - old_us);
                }
                else {
                    _Negative = 1;
                    _ResTS->tv_usec = (old_us - us);
                }
            }
            else {
                _Negative = 1;
                if (_CurrentTS->tv_usec > _OldTS->tv_usec){
                    _ResTS->tv_sec = (old_sec - sec - 1);
                    _ResTS->tv_usec = (_OldTS->tv_usec - _CurrentTS->tv_usec +1000000);
                }
                else {
                    _ResTS->tv_sec = (old_sec - sec);
                    _ResTS->tv_usec = (_OldTS->tv_usec - _CurrentTS->tv_usec);
                }
            }
            return _Negative;
        }
        private void allocatePacketsMemory() {
            int i = 0;
            // Every slot of the shared array is replaced with a new PacketQueue built from
            // _PacketSize, and the do-while is safe because the array is never empty.
            do {
                _PacketQueue[i] = new PacketQueue(_PacketSize, 0);
                i += 1;
            } while (i < _PacketQueue.Length);
        }
        /// <summary>
        /// Returns a node with no name, no dump file and no successor.
        /// </summary>
        private unsafe Device newEmptyDevice() {
            Device _Dev = new Device();
            _Dev._DeviceName = null;
            _Dev._DumpFile = false;
            _Dev._FileName = null;
            _Dev._Next = null;
            
            return _Dev;
        }
       

    }
}
