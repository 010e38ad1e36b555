/*
 * Passes each asynchronous MediaCodec callback (errors, free input buffers, ready output buffers,
 * format changes) straight to a listener interface, keeping the codec's callback object apart from
 * the code that handles buffers. Destroy clears the listener, and every override checks it for
 * null, so callbacks arriving afterwards are ignored.
 */
using Android.Media;
using Android.OS;
using Java.Nio;

namespace Renmevik.Component.MonoDroidMedia
{
	public class MediaCodecCallback : MediaCodec.Callback
	{
		IMediaCodecCallbackListener m_listener;

		public MediaCodecCallback(IMediaCodecCallbackListener listener)
		{
			m_listener = listener;
		}

		public void Destroy()
		{
			m_listener = null; 
		}

		public override void OnError(MediaCodec codec, MediaCodec.CodecException e)
		{
			if (m_listener != null)
				m_listener.OnError(codec, e);
		}

		public override void OnInputBufferAvailable(MediaCodec codec, int index)
		{
			if (m_listener != null)
				m_listener.OnInputBufferAvailable(codec, index);			
		}

		public override void OnOutputBufferAvailable(MediaCodec codec, int index, MediaCodec.BufferInfo info)
		{
			if (m_listener != null)
				m_listener.OnOutputBufferAvailable(codec, index, info);
		}

		public override void OnOutputFormatChanged(MediaCodec codec, MediaFormat format)
		{
			if (m_listener != null)
				m_listener.OnOutputFormatChanged(codec, format);
		}
	}
}
