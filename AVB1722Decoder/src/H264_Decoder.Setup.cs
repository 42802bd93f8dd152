using System;

partial class H264_Decoder
{
	/// <summary>
	/// The stream's settings as its SDP gives them: RTP payload type and picture size. The player's
	/// window takes this size; decoded pictures of another size are scaled to it.
	/// </summary>
	public static int _SDPPayloadType = 96;
	public static int _SDPWidth = 640;
	public static int _SDPHeight = 480;

	/// <summary>
	/// set the SDP params into the decoder
	/// </summary>
	private unsafe int setSDPparams(DecoderH264* _Decoder)
	{
		if (_SDPWidth <= 0 || _SDPHeight <= 0)
			return -1;

		_Decoder->_PayloadType = _SDPPayloadType;
		_Decoder->_Width = _SDPWidth;
		_Decoder->_Height = _SDPHeight;
		return 0;
	}

	/// <summary>
	/// open the codec context and the frame the player decodes into
	/// </summary>
	private unsafe int setCodecContext(DecoderH264* _Decoder)
	{
		void* _Context = Module1.avcodec_alloc_context3(_Decoder->_AVCodec);
		if (_Context == null)
			return -1;

		_Decoder->_AVCodecContext = _Context;
		if (Module1.avcodec_open2(_Context, _Decoder->_AVCodec, null) < 0)
			return -1;

		_Decoder->_AVFrame = Module1.av_frame_alloc();
		return _Decoder->_AVFrame == null ? -1 : 0;
	}
}
