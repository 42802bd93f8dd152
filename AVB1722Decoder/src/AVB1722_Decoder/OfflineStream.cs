/*
 * Handles an offline capture made of a stream file opened through native C runtime calls and a
 * tab-separated text index, named after the stream path with ".xls" added, that holds one row per
 * image. A constructor given a path enables the instance. readFile calls openStreamFile and, only
 * when that succeeds, parses the index into a list of ExcelContext rows, counting them as images.
 * writeIntoExcel creates the index on its first use and then appends one row per call.
 * closeStreamFile clears the state, closes the index and then the stream file. Exceptions are
 * caught and passed to setError, and each method returns false, null, zero or nothing instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace AVB1722_Decoder {
    unsafe partial class OfflineStream : ErrorLog, IDisposable {
        /// <summary>
        /// One index row: image number, time, duration (capped when written), image size and its
        /// offset in the stream file.
        /// </summary>
        public class ExcelContext {
            public UInt64 _Count;
            public UInt64 _Time;
            public UInt64 _Duration;
            public UInt64 _Size;
            public UInt64 _Offset;
        }
        protected String _FileLocation;
        protected String _XLSFileLocation;
        /// <summary>
        /// Set only when the constructor gets a path and cleared by closeStreamFile; while false,
        /// getImagesNumber returns 0, readFile does nothing and convertPPMintoImage returns null.
        /// </summary>
        protected bool _StartStop;
        /// <summary>
        /// True after createExcelFile succeeds and false again after closeExcelFile, so
        /// writeIntoExcel creates the index once per open period.
        /// </summary>
        protected bool _ExcelFileOpened;
        protected UInt64 _WriteOffset;
        protected UInt64 _ReadOffset;
        /// <summary>
        /// Native file handle; closeStreamFile clears state and closes files only when this is
        /// non-null.
        /// </summary>
        protected _iobuf* _StreamFile;
        protected StreamWriter _SW;
        protected StreamReader _SR;
        private static String _XLSHeader = "ImageNr\tTime\tDuration\tPacketCount\tPacketNr\tSize\tHUVS Pos\t";
        /// <summary>
        /// Static, so every instance shares it, and closeStreamFile zeroes all its fields.
        /// </summary>
        private static ExcelContext _ExcelContext = new ExcelContext();
        private List<ExcelContext> _ExcelContextList;
        private static int _Count = 0;
        /// <summary>
        /// Rows parsed from the index; zero makes getImagesNumber run readFile again.
        /// </summary>
        private UInt64 _ImageCounter;
        private UInt64 _InternalClock;
        /// <summary>
        /// With a null path only _StartStop is cleared and the instance stays inert; a path such as
        /// "cap.bin" gives the index "cap.bin.xls".
        /// </summary>
        public OfflineStream(String _FileLocation) {
            if (_FileLocation == null) 
                _StartStop = false;
            else {
                this._FileLocation = _FileLocation;
                this._XLSFileLocation = _FileLocation + ".xls";
                _StartStop = true;
                _ExcelFileOpened = false;
                _ReadOffset = 0;
                _WriteOffset = 0;
                _ImageCounter = 0;
                _InternalClock = 0;
            }
        }
        public void Dispose() { }
        public void saveStream() {
            openStreamFile();
        }
        public void readOfflineStream() {
            readFile();
        }
        /// <summary>
        /// The index is read lazily, so an index with no rows is read again on every call.
        /// </summary>
        public int getImagesNumber() {
            try {
                if (!_StartStop) return 0;
                if (_ImageCounter == 0) readFile();
                return (int)_ImageCounter;
            }catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool closeStreamFile() {
            try {
                int status;
                if (_StreamFile != null) {
                    _ExcelContext._Count = 0;
                    _ExcelContext._Size = 0;
                    _ExcelContext._Duration = 0;
                    _ExcelContext._Offset = 0;
                    _ExcelContext._Time = 0;
                    _FileLocation = null;
                    _XLSFileLocation = null;
                    _ImageCounter = 0;
                    _InternalClock = 0;
                    _StartStop = false;
                    closeExcelFile();
                    status = Module1.fclose(_StreamFile);
                    _StreamFile = null;
                    if (status == 0) return true;
                    else return false;
                }
                return true;
            } catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return false;
            }
        }
        protected void readFile() {
            try {
                if (!_StartStop) return;
                // The index is parsed only after the stream file has opened.
                if (openStreamFile()) {                     
                    _ExcelContextList = readExcelFile();
                }
            }
            catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
        }
        /// <summary>
        /// The native buffer is released with Module1.delete once its bytes are copied, so the
        /// caller must not use it after this call.
        /// </summary>
        protected unsafe Image convertPPMintoImage(byte* _PPMBuffer, UInt64 _Size,int _Width,int _Height) {
            try {
                if (!_StartStop) return null;
                UInt64 i = 0;
                Bitmap _Frame = new Bitmap(_Width, _Height);
                Rectangle rec = new Rectangle(0, 0, _Width, _Height);
                BitmapData locbit = _Frame.LockBits(rec, ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                byte* buff = (byte*)locbit.Scan0;
                // The PPM's rows are 3 * _Width bytes; each lands at its stride, which is rounded
                // up to 4 bytes. For example, 2x2 pixels give rows of 6 bytes at a stride of 8.
                UInt64 _Row = (UInt64)_Width * 3;
                // Copying stops at the shorter of _Size and the full image, and a trailing partial
                // pixel is dropped: for 2x2 with _Size 10, the limit is 10, so pixels at i = 0, 3
                // and 6 are copied, and at i = 9 the test 11 < 10 fails.
                UInt64 _Limit = Math.Min(_Size, _Row * (UInt64)_Height);
                  while (i + 2 < _Limit) {
                    byte* _Pixel = buff + (long)(i / _Row) * locbit.Stride + (long)(i % _Row);
                    // PPM stores R, G, B, while Format24bppRgb lays bytes out in memory as B, G,
                    // R, so the order is reversed.
                    _Pixel[0] = _PPMBuffer[i + 2];
                    _Pixel[1] = _PPMBuffer[i + 1];
                    _Pixel[2] = _PPMBuffer[i];
                    i += 3;
                }
                Module1.delete(_PPMBuffer);
                _Frame.UnlockBits(locbit);
                 
                return _Frame;
            } catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return null;
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        protected bool createExcelFile() {
            try {
                // After closeStreamFile this path is null, so no index can be created.
                if (_XLSFileLocation == null)
                    return false;
                // Overwrites any earlier index and writes it as UTF-16, which must match the
                // encoding readExcelFile uses.
                _SW = new StreamWriter(_XLSFileLocation, false, Encoding.Unicode);
                if (_SW == null)
                    return false;
                DateTime dateTime = DateTime.Now;
                // The timestamp line and the header are the two lines readExcelFile skips before
                // parsing rows.
                _SW.WriteLine(dateTime.ToString());
                _SW.WriteLine(_XLSHeader);
                return true;
            }
            catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return false;
            }
        }
        /// <summary>
        /// If createExcelFile fails, every later call tries to create it again and no row is
        /// written.
        /// </summary>
        protected void writeIntoExcel(ExcelContext _XLSContext) {
            try {
                if (!_ExcelFileOpened)
                    _ExcelFileOpened = createExcelFile();
                if ((_SW != null) && (_XLSContext != null) && _ExcelFileOpened) {
                    UInt64 _ReValue;
                    UInt64 _Duration = _XLSContext._Duration;
                    // Durations above 10000 are written as 1000: 12000 becomes 1000, while 9000 is
                    // kept.
                    if (_Duration > 10000)
                       _ReValue = 1000;
                    else
                       _ReValue = _Duration;
                    // Writes seven tab-separated fields, the count that readExcelFile requires.
                    // Columns 3 and 4 are always 0 and are not read back.
                    _SW.WriteLine(string.Format("{0:D8}\t{1:D8}\t{2:D8}\t{3:D8}\t{4:D8}\t{5:D8}\t{6:D16}", 
                    _XLSContext._Count, _XLSContext._Time, _ReValue, 0, 0, _XLSContext._Size,_XLSContext._Offset));
                }
            }
                catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                    return;
            }
        }
        /// <summary>
        /// Resets _ImageCounter, skips the timestamp and header lines, then turns each remaining
        /// line into one ExcelContext.
        /// </summary>
        protected List<ExcelContext> readExcelFile() {
            try {
                if (File.Exists(_XLSFileLocation)) {
                    String[] _ExcelContextParam = new String[7];
                    _ImageCounter = 0;
                    _SR = new StreamReader(_XLSFileLocation, Encoding.Unicode);
                    if (_SR != null) {
                        List<ExcelContext> _ExcelContextList = new List<ExcelContext>();
                        _SR.ReadLine();
                        _SR.ReadLine();
                        while (_SR.Peek() >= 0) {
                            ExcelContext _XLSContext = new ExcelContext();
                            _ExcelContextParam = _SR.ReadLine().Split('\t');
                            // A line that does not split into exactly seven fields, a blank one
                            // included, makes the whole read return null, with _ImageCounter
                            // keeping the rows counted so far.
                            if (_ExcelContextParam.Length != 7)
                                return null;
                            // Fields are parsed as signed longs and cast to ulong; a parse failure
                            // is caught below and also yields null.
                            _XLSContext._Count = (ulong)long.Parse(_ExcelContextParam[0]);
                            _XLSContext._Time = (ulong)long.Parse(_ExcelContextParam[1]);
                            _XLSContext._Duration = (ulong)long.Parse(_ExcelContextParam[2]);
                            _XLSContext._Size = (ulong)long.Parse(_ExcelContextParam[5]);
                            _XLSContext._Offset = (ulong)long.Parse(_ExcelContextParam[6]);
                            _ExcelContextList.Add(_XLSContext);
                            _ImageCounter++;
                        }
                        return _ExcelContextList;
                    }
                }
                return null;
            }
            catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
                return null;
            }
            finally {
                // the index is closed whatever the read gave, so it can be written again
                if (_SR != null) _SR.Close();
            }
        }
        /// <summary>
        /// Clearing the flag makes the next writeIntoExcel call create the index again, overwriting
        /// it.
        /// </summary>
        protected void closeExcelFile() {
            try {
                if (_SW != null) {
                    _SW.Close();
                    _ExcelFileOpened = false;
                }
            }
            catch (Exception e) {
                setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            }
        }

    }
}
