using System;
using System.Runtime.InteropServices;
using AVB1722_Decoder;

partial class H264_PacketParser
{
	/// <summary>
	/// EtherType of IEEE 1722 frames (injSettings.GetEtherType), of an 802.1Q tag, and the length of
	/// the AVTP stream header that precedes the RTP packet.
	/// </summary>
	const int _EtherTypeAVTP = 0x88B5, _EtherTypeVLAN = 0x8100, _AVTPHeaderLength = 24;

	int _PacketReadIndex = 0;

	/// <summary>
	/// Whether the parser opened its source and still runs.
	/// </summary>
	public bool isParserStarted()
	{
		return _StartStop;
	}

	/// <summary>Whether the parser reads a live adapter, not a capture file.</summary>
	public bool isLiveInput()
	{
		return !_IsFile;
	}

	/// <summary>
	/// Takes each captured frame, reads Ethernet, an optional VLAN tag and the AVTP stream header,
	/// and hands its RTP packet to H264ParsePacket. The RTP marker ends a picture, which goes into
	/// the ring of parsed packets with its delay from the previous picture.
	/// </summary>
	unsafe void parsePacketThread()
	{
		AVPacket _Picture = new AVPacket();
		RTPDemuxContext _DemuxContext = new RTPDemuxContext();
		timeval _LastTS = new timeval();
		bool _First = true;

		System.Threading.Interlocked.Increment(ref _ParsersRunning);
		allocateMemory();
		_DemuxContext._PayloadType = _Decoder->_PayloadType;
		_PacketReadIndex = 0;

		while (_StartStop)
		{
			if (_RPacketCount >= _WPacketCount)
			{
				if (_IsFile && _WParsedCount == 0 && !_CaptureThread.IsAlive)
				{
					setError("Error: no H.264 stream in " + _LocalDevice._FileName);
					_StartStop = false;
				}
				Module1._sleep(1);
				continue;
			}
			System.Threading.Thread.MemoryBarrier();
			PacketQueue _Frame = _PacketQueue[_PacketReadIndex];
			_PacketReadIndex = (_PacketReadIndex + 1) % _PacketQueue.Length;
			++_RPacketCount;

			byte* _Data = _Frame._Data;
			int _Length = _Frame._DataLength;
			if (_Length < 14)
				continue;
			int _EtherType = (_Data[12] << 8) | _Data[13];
			int _Offset = 14;
			if (_EtherType == _EtherTypeVLAN && _Length >= 18)
			{
				_VLAN = ((_Data[14] << 8) | _Data[15]) & 0xFFF;
				_EtherType = (_Data[16] << 8) | _Data[17];
				_Offset = 18;
			}
			if (_EtherType != _EtherTypeAVTP || _Length < _Offset + _AVTPHeaderLength)
				continue;

			// stream_data_length of the AVTP header bounds the RTP packet (a short frame is padded)
			byte* _RTP = _Data + _Offset + _AVTPHeaderLength;
			int _RTPLength = Math.Min((_Data[_Offset + 20] << 8) | _Data[_Offset + 21], _Length - _Offset - _AVTPHeaderLength);

			if (H264ParsePacket(&_DemuxContext, &_Picture, _RTP, _RTPLength) < 0 || (_RTP[1] & 0x80) == 0 || _Picture._Size == 0)
				continue;

			timeval _TS = _Frame._Time, _Diff;
			int _Delay = 0;
			if (!_First && timeStampDifference(&_TS, &_LastTS, &_Diff) == 0)
				_Delay = (int)(_Diff.tv_sec * 1000 + _Diff.tv_usec / 1000);
			_First = false;
			_LastTS = _TS;

			// a file waits for the player instead of overwriting what it has not read
			while (_IsFile && _StartStop && _WParsedCount - _RParsedCount >= 418)
				Module1._sleep(1);

			ParsedPacketQueue _Slot = _ParsedPacketQueue[_ParsedWriteIndex];
			_Slot.Clear();
			_Slot._Packet->_Data = _Picture._Data;
			_Slot._Packet->_Size = _Picture._Size;
			_Slot._Delay = _Delay;
			_Picture._Data = null;
			_Picture._Size = 0;

			System.Threading.Thread.MemoryBarrier();
			_ParsedWriteIndex = _ParsedWriteIndex == 418 ? 0 : _ParsedWriteIndex + 1;
			++_WParsedCount;
			++_FPS;
		}

		Module1.delete(_Picture._Data);
		if (_CaptureThread != null)
			_CaptureThread.Join();
		destroyAllocatedMemory();
		System.Threading.Interlocked.Decrement(ref _ParsersRunning);
	}

	/// <summary>
	/// Appends the NAL units of one RTP payload (RFC 6184: single NAL unit, STAP-A, FU-A) to the
	/// picture in _Packet, each behind an Annex B start code.
	/// </summary>
	unsafe int H264PacketHandler(RTPDemuxContext* _DemuxContext,
							AVPacket* _Packet,
							byte* _Buffer,
							ushort _Sequence,
							int _Len)
	{
		int _Type = _Buffer[0] & 0x1F;

		if (_Type >= 1 && _Type <= 23)
		{
			appendNAL(_Packet, null, _Buffer, _Len);
		}
		else if (_Type == 24)
		{
			// STAP-A: 16-bit sizes, each followed by one NAL unit
			int _Position = 1;
			while (_Position + 2 <= _Len)
			{
				int _Size = (_Buffer[_Position] << 8) | _Buffer[_Position + 1];
				_Position += 2;
				if (_Size == 0 || _Position + _Size > _Len)
					return -1;
				appendNAL(_Packet, null, _Buffer + _Position, _Size);
				_Position += _Size;
			}
		}
		else if (_Type == 28)
		{
			// FU-A: the start fragment rebuilds the NAL header from the indicator and the FU header
			if (_Len < 2)
				return -1;
			if ((_Buffer[1] & 0x80) != 0)
			{
				byte _Header = (byte)((_Buffer[0] & 0xE0) | (_Buffer[1] & 0x1F));
				appendNAL(_Packet, &_Header, _Buffer + 2, _Len - 2);
			}
			else
				appendBytes(_Packet, _Buffer + 2, _Len - 2);
		}
		else
			return -1;

		return 0;
	}

	static unsafe void appendNAL(AVPacket* _Packet, byte* _Header, byte* _Data, int _Length)
	{
		byte* _StartCode = stackalloc byte[] { 0, 0, 0, 1 };
		appendBytes(_Packet, _StartCode, 4);
		if (_Header != null)
			appendBytes(_Packet, _Header, 1);
		appendBytes(_Packet, _Data, _Length);
	}

	static unsafe void appendBytes(AVPacket* _Packet, byte* _Data, int _Length)
	{
		int _Size = _Packet->_Size + _Length;
		_Packet->_Data = (byte*)(_Packet->_Data == null
			? Marshal.AllocHGlobal(_Size)
			: Marshal.ReAllocHGlobal((IntPtr)_Packet->_Data, (IntPtr)_Size));
		Buffer.MemoryCopy(_Data, _Packet->_Data + _Packet->_Size, _Length, _Length);
		_Packet->_Size = _Size;
	}
}
