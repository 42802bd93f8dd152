using System;
using System.Threading;
using AVB1722_Decoder;

partial class H264_PacketParser : WinPcap_Controller
{
	/// <summary>
	/// thread struct
	/// </summary>
	public class ParsedPacketQueue
	{
		/// <summary>
		/// the packet
		/// </summary>
		public unsafe AVPacket* _Packet;

		/// <summary>
		/// delay 
		/// </summary>
		public int _Delay;

		public unsafe ParsedPacketQueue()
		{
			_Packet = (AVPacket*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(AVPacket));
			_Packet->_Data = null;
			_Packet->_Size = 0;
		}

		/// <summary>
		/// clear
		/// </summary>
		public unsafe void Clear()
		{
			// Frees the packet data and empties the slot, so a second Clear frees nothing.
			Module1.delete(_Packet->_Data);

			_Packet->_Data = null;
			_Packet->_Size = 0;
		}
	}

    /// <summary>
    /// 运行状态
    /// </summary>
    static bool _StartStop = false;    
	/// <summary>
	/// 读解析结果指针
	/// </summary>
    int _Packets_ReadIndex = 0;
	/// <summary>
	/// 虚拟局域网
	/// </summary>
	int _VLAN = 0;
	/// <summary>
	/// 延迟
	/// </summary>
	int _Delay = 0;
	/// <summary>
	/// 帧率
	/// </summary>
	int _FPS = 0;
	/// <summary>
	/// 解码端
	/// </summary>
	private unsafe DecoderH264* _Decoder;
	/// <summary>
	/// 设备
	/// </summary>
	Device _Device;

	/// <summary>
	/// 解析数据报
	/// </summary>
    public static ParsedPacketQueue[] _ParsedPacketQueue = new ParsedPacketQueue[419];
	/// <summary>
	/// 解析写入指针
	/// </summary>
    public static int _ParsedWriteIndex = 0;
	/// <summary>
	/// 解析总写数量
	/// </summary>
    public static long _WParsedCount = 0;
	/// <summary>
	/// 解析总读数量
	/// </summary>
    public static long _RParsedCount = 0; 
	/// <summary>
	/// 内存被清空
	/// </summary>
	public static bool _MemoryCleaned = true;

	/// <summary>
	/// construct a h264 packet parser
	/// </summary>
	/// <param name="_Device">device name</param>
	/// <param name="_Decoder">h264 decoder</param>
	public unsafe H264_PacketParser(Device _Device,
		DecoderH264* _Decoder)
	{
        // Any early return leaves _StartStop unchanged, so getParsedPacket keeps returning false
        // if this parser never started.
        try
        {
			_Packets_ReadIndex = 0;           

			_VLAN = 0;

			if(_Device == null || _Decoder == null)
				return;

            //open
            if (openAdapter(_Device) == false)
                return;

            // init stop
            _StartStop = true;

			// decoder
			this._Decoder = _Decoder;

			// initial FPS
			_FPS = 0;

			// parse packet
			parsePacket();
        }
        catch (Exception e)
        {
            setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
        }
	}

	public H264_PacketParser()
	{
	}

    /// <summary>
    /// 关闭捕获接口
    /// </summary>
    private void CloseAdapter()
    {
        // close ethernet adapter
        closeAdapter();
    }

	/// <summary>
	/// Parsing runs on its own thread and this call returns at once.
	/// </summary>
	public void parsePacket()
	{
		Thread _Parser;

		_Parser = new Thread(new ThreadStart(parsePacketThread));
		_Parser.Start();
	}

	/// <summary>
	/// 获取缓冲中已解析数据
	/// </summary>
	/// <param name="_RIndex">当前读指针，同时输出下一指针给调用</param>
	/// <param name="_Packet">数据包地址</param>
	/// <param name="_Delay">延迟</param>
	/// <returns>成功或失败</returns>
	public unsafe bool getParsedPacket(int* _RIndex,
									AVPacket** _Packet,
									int* _Delay)
	{
		try
		{
			if (_StartStop == false)
				return false;

			// File input: every written slot is read in order and the read index wraps after 418,
			// the last slot of the 419-entry ring.
			if (_IsFile == true && _StartStop == true)
			{
				if (_RParsedCount < _WParsedCount && _StartStop == true)
				{
					*_Packet = _ParsedPacketQueue[*_RIndex]._Packet;
					*_Delay = _ParsedPacketQueue[*_RIndex]._Delay;

					if (*_RIndex == 418)
						*_RIndex = 0;
					else
						*_RIndex = *_RIndex + 1;

					// read count
					++_RParsedCount;

					return true;
				}
			}
			else
			{
				// Live input skips to the newest slot, dropping any backlog, and counts every written
				// picture as read. With the write index at 5 it reads slot 4, at 0 slot 418.
				if (_RParsedCount < _WParsedCount && _StartStop == true)
				{
					if (_ParsedWriteIndex > 0)
					{
						*_RIndex = _ParsedWriteIndex - 1;
					}
					else
					{
						*_RIndex = 418;
					}
					_RParsedCount = _WParsedCount;

					*_Packet = _ParsedPacketQueue[*_RIndex]._Packet;
					*_Delay = _ParsedPacketQueue[*_RIndex]._Delay;

					return true;
				}
			}		
		}
		catch(Exception e)
		{
			setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
			return false;
		}

		return false;
	}

	/// <summary>
	/// 清除已读
	/// </summary>
	/// <param name="_RIndex"></param>
	public unsafe void cleanParsedPacket(int* _RIndex)
	{
		try
		{
			// Only clears while unread data remains and the parser is running; the index wraps at
			// 418 as in getParsedPacket.
			if (_RParsedCount < _WParsedCount && *_RIndex >= 0 && _StartStop == true)
			{
				_ParsedPacketQueue[*_RIndex].Clear();

				if (*_RIndex == 418)
					*_RIndex = 0;
				else
					*_RIndex = *_RIndex + 1;
			}
		}
		catch(Exception e)
		{
			setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
		}
	}

	/// <summary>
	/// Returns the frame count since the last call and resets it, so the caller's polling interval
	/// sets the rate.
	/// </summary>
	public unsafe void getFps(int* _FPS)
	{
		*_FPS = this._FPS;

		this._FPS = 0;
	}
	#region Stop Function

	/// <summary>
	/// 停止解析
	/// </summary>
	public void stopParser()
	{
        try
        {
            // stop
            _StartStop = false;
            // Gives the worker thread a short time to see the stop flag before the adapter closes
            // and the counters reset.
            Module1._sleep(10);

            // close
            closeAdapter();

            _ParsedWriteIndex = 0;
            _WParsedCount = 0;
            _RParsedCount = 0;
        }
        catch (Exception e)
        {
            setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
        }
	}

	#endregion
	#region memory

	/// <summary>
	/// allocate memory for buffer
	/// </summary>
	private void allocateMemory()
	{
        try
        {
			// Creates one slot per ring entry; the count must match the 418 wrap used for the
			// indexes.
			for (int _i = 0; _i < _ParsedPacketQueue.Length; ++_i)
				_ParsedPacketQueue[_i] = new ParsedPacketQueue();
        }
        catch (Exception e)
        {
            setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
        }
	}

	/// <summary>
	/// destroy allocated memory
	/// </summary>
	private void destroyAllocatedMemory()
	{   
		int _i;

        try
        {
			for (int _idx = 0; _idx < _ParsedPacketQueue.Length; ++_idx)
			{
				_ParsedPacketQueue[_idx].Clear();
			}

			for (_i = 0; _i < _PacketQueue.Length; ++_i)
			{
				_PacketQueue[_i].Clear();
			}
        }
        catch (Exception e)
        {
            setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
			// On failure the flag is set to false; it is never set back to true here.
			_MemoryCleaned = false;

			return;
        }
	}
	#endregion

	unsafe int H264ParsePacket(RTPDemuxContext *_DemuxContext,
							AVPacket *_Packet,
							byte* _Buffer,
							int _Len)
	{
		int _Result = 0;

		try
		{
			// The fixed RTP header is 12 bytes, so anything shorter is rejected.
			if(_Len < 12)
				return -1;

			// flags

			// v = version
			if ((_Buffer[0] & 0xc0) != (0x2 << 6) && _StartStop == true)
				return -1;	

			// pt 
			byte* _PT = _Buffer + 1;

			// Payload values 200 to 204 are rejected here.
			if (_PT[0] >= 200 &&
				_PT[0] <= 204 &&
				_StartStop == true)
				return -1;	

			byte _C = _PT[0];
			// The low 7 bits are the payload type; the top bit sets _x, which is not used further
			// on.
			int _Payload = _C & 0x7F;

			// x flag
			int _x = 0;
			if ((_C & 0x80) != 0 && _StartStop == true)
				_x = 2;

			int _Sequence;
			uint _Ssrc, _Timestamp;

			{
				AVStream* _IAVStream;

				// sequence number
				_Sequence = Module1.ntohs(*(ushort*)(_Buffer + 2));

				// Timestamp
				_Timestamp = Module1.ntohl(*(uint*)(_Buffer + 4));

				// ssrc - source identification
				_Ssrc = Module1.ntohl(*(uint*)(_Buffer + 8));

				// record timestamp
				_DemuxContext->_Timestamp = (int)_Timestamp;

				// payload type not match
				if(_DemuxContext->_PayloadType != _Payload && _StartStop == true)
					return -1;

				_IAVStream = _DemuxContext->_AVStream;

				// record sequence number
				_DemuxContext->_Sequence = (ushort)_Sequence;

				// Moves past the fixed 12-byte header, the CSRC entries and, with X set, the header
				// extension (RFC 3550); a packet too short for them is rejected below.
				int _HeaderLength = 12 + 4 * (_Buffer[0] & 0x0F);
				if ((_Buffer[0] & 0x10) != 0)
					_HeaderLength += 4 + (_Len >= _HeaderLength + 4 ? 4 * Module1.ntohs(*(ushort*)(_Buffer + _HeaderLength + 2)) : 0);
				_Len -= _HeaderLength;
				_Buffer += _HeaderLength;

				// packet length don't count
				if(((uint)(_Len - 1)) < 1500 && _StartStop == true)
					_Result = H264PacketHandler(_DemuxContext,
												_Packet,
												_Buffer,
												(ushort)_Sequence,
												_Len);
			}

			return _Result;
		}
		catch(Exception e)
		{
			setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
            return -1;
		}
	}

	/// <summary>
	/// override dispose
	/// </summary>
	/// <param name="_Disposing">dispose</param>
	protected override void Dispose(bool _Disposing)
	{
		if(_Disposing)
		{
			try
			{
				// close
				closeAdapter();
			}
			finally
			{
				// Base disposal runs even if closing the adapter throws.
				base.Dispose(true);
			}
		}
		else
			base.Dispose(false);
	}
}
