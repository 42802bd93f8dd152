using System;

partial class H264_Decoder: ErrorLog
{
	/// <summary>
	/// create h264 decoder
	/// </summary>
	/// <param name="_CodecID">codec id</param>
	/// <returns>h264 decoder</returns>
	public unsafe DecoderH264* createDecoder(CodecID _CodecID)
	{
		// The decoder block is allocated with av_malloc at a fixed size of 168 bytes, so its
		// layout must fit in that size.
		DecoderH264* _Decoder;

		try
		{
			// allocate memory
			_Decoder = (DecoderH264*)Module1.av_malloc(168);

			// register all H264 codecs...
			Module1.av_register_all();
			// Registration runs on every create call, not just the first one.
			Module1.avcodec_register_all();

			// find the video decoder
			_Decoder->_AVCodec = Module1.avcodec_find_decoder(CodecID.CODEC_ID_H264);
			
			// parser to parse bitstream
			_Decoder->_AVCodecParser = Module1.av_parser_init((int)CodecID.CODEC_ID_H264);

			_Decoder->_AVFormatContext = Module1.avformat_alloc_context();

			// initially null
			_Decoder->_AVCodecContext = null;
			// These start as null so destroyDecoder can tell which parts were set up before a
			// failure.
			_Decoder->_AVFrame = null;

			// The checks run in order and stop at the first failure. The SDP step runs before the
			// codec context is configured.
			bool _Ok = true;

			// codec not found
			if(_Decoder->_AVCodec == null)
				_Ok = false;

			// parser not found
			else if(_Decoder->_AVCodecParser == null)
				_Ok = false;

			// set SDP params. 
			else if(setSDPparams(_Decoder) < 0)
				_Ok = false;

			// config codec context
			else if(setCodecContext(_Decoder) < 0)
				_Ok = false;

			// return decoder
			if(_Ok)
				return _Decoder;

			// free all
			destroyDecoder(_Decoder);

			// On failure the partial decoder is released first, so the caller only ever gets a
			// complete decoder or null.
			return null;
		}
		catch(Exception e)
		{
			setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
		}

		return null;
	}

	/// <summary>
	/// destroy h264 decoder
	/// </summary>
	/// <param name="_Decoder">h264 decoder</param>
	public static unsafe void destroyDecoder(DecoderH264* _Decoder)
	{
		try
		{
			// Null is accepted and ignored. The block itself is freed last, so a decoder is
			// destroyed once.
			if(_Decoder == null)
				return;

			// free codec parser
			if(_Decoder->_AVCodecParser != null)
			{
				Module1.av_parser_close(_Decoder->_AVCodecParser);
				_Decoder->_AVCodecParser = null;
			}

			// last : free codec context
			if(_Decoder->_AVCodecContext != null)
			{
				Module1.avcodec_close(_Decoder->_AVCodecContext);
				Module1.av_free(_Decoder->_AVCodecContext);
				_Decoder->_AVCodecContext = null;
			}

			// the format context, the frame and the block from createDecoder
			Module1.avformat_free_context(_Decoder->_AVFormatContext);
			Module1.av_frame_free(&_Decoder->_AVFrame);
			Module1.av_free(_Decoder);
		}
		catch(Exception e)
		{
			setError("Error:" + e.StackTrace.Trim() + " Message : " + e.Message.Trim());
		}			
	}
}
