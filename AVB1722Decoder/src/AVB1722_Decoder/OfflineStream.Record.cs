using System;
using System.Drawing;
using System.Text;

namespace AVB1722_Decoder {
    /// <summary>
    /// The stream file holds one binary PPM (P6) per picture; the index beside it (file + ".xls")
    /// gives each picture's number, time, duration, size and offset in the stream file.
    /// </summary>
    unsafe partial class OfflineStream {
        private bool _Recording;

        /// <summary>
        /// Opens the stream file once: a new one while recording, else the recording for reading.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool openStreamFile() {
            if (_StreamFile != null) return true;
            if (!_StartStop) return false;
            _StreamFile = Module1.fopen(_FileLocation, _Recording ? "wb" : "rb");
            if (_StreamFile == null)
                setError("Error: cannot open the stream file " + _FileLocation);
            return _StreamFile != null;
        }

        /// <summary>
        /// Appends the RGB24 picture to the stream file as a PPM and its row to the index.
        /// </summary>
        public void savePicture(AVPicture* _Picture, int _Width, int _Height, UInt64 _Duration) {
            try {
                if (!_StartStop) return;
                _Recording = true;
                saveStream();
                if (_StreamFile == null) return;
                byte[] _Header = Encoding.ASCII.GetBytes("P6\n" + _Width + " " + _Height + "\n255\n");
                Module1.fseek(_StreamFile, (long)_WriteOffset, 0);
                fixed (byte* _HeaderData = _Header)
                    Module1.fwrite(_HeaderData, 1, (nuint)_Header.Length, _StreamFile);
                for (int _Row = 0; _Row < _Height; ++_Row)
                    Module1.fwrite(_Picture->_Data + _Row * _Picture->_LineSize, 1, (nuint)(_Width * 3), _StreamFile);
                Module1.fflush(_StreamFile);
                _InternalClock += _Duration;
                _ExcelContext._Count = ++_ImageCounter;
                _ExcelContext._Time = _InternalClock;
                _ExcelContext._Duration = _Duration;
                _ExcelContext._Size = (UInt64)(_Header.Length + _Width * _Height * 3);
                _ExcelContext._Offset = _WriteOffset;
                writeIntoExcel(_ExcelContext);
                _SW.Flush();
                _WriteOffset += _ExcelContext._Size;
            } catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
        }

        /// <summary>
        /// The picture that the index's row _Index points at, and its display duration.
        /// </summary>
        public Image getImage(UInt64 _Index, ref Int16 _DisplayDuration) {
            try {
                if (!_StartStop || _ExcelContextList == null || _Index >= (UInt64)_ExcelContextList.Count || !openStreamFile())
                    return null;
                ExcelContext _Row = _ExcelContextList[(int)_Index];
                byte* _PPM = (byte*)System.Runtime.InteropServices.Marshal.AllocHGlobal((IntPtr)(long)_Row._Size);
                Module1.fseek(_StreamFile, (long)_Row._Offset, 0);
                UInt64 _Read = Module1.fread(_PPM, 1, (nuint)_Row._Size, _StreamFile);
                _ReadOffset = _Row._Offset + _Read;
                // the header: P6, width, height, 255, each followed by one white space
                int[] _Fields = new int[3];
                int _Position = 2;
                for (int _Field = 0; _Field < 3; ++_Field) {
                    while (_Position < (int)_Read && char.IsWhiteSpace((char)_PPM[_Position])) ++_Position;
                    while (_Position < (int)_Read && char.IsDigit((char)_PPM[_Position]))
                        _Fields[_Field] = _Fields[_Field] * 10 + _PPM[_Position++] - '0';
                }
                ++_Position;
                if (_Read != _Row._Size || _PPM[0] != 'P' || _PPM[1] != '6' || _Fields[0] <= 0 || _Fields[1] <= 0 || _Position > (int)_Read) {
                    Module1.delete(_PPM);
                    setError("Error: picture " + _Index + " of " + _FileLocation + " is not a PPM");
                    return null;
                }
                // the pixels move to the start of the buffer, which convertPPMintoImage frees
                UInt64 _PixelSize = _Read - (UInt64)_Position;
                Buffer.MemoryCopy(_PPM + _Position, _PPM, _Row._Size, _PixelSize);
                _DisplayDuration = (Int16)_Row._Duration;
                return convertPPMintoImage(_PPM, _PixelSize, _Fields[0], _Fields[1]);
            } catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return null;
            }
        }
    }
}
