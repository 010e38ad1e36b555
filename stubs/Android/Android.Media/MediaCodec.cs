// Stand-in for the Android host API (Android.Media.MediaCodec): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using Java.Nio;
using System.Collections.Generic;
using System;

namespace Android.Media;

/// <summary>
/// A codec that does no coding: each input buffer queued comes out as an output buffer with the
/// same bytes, time and flags (a video encoder's sync frames marked), after one format change giving the configured format.
/// </summary>
public class MediaCodec : Java.Lang.Object
{
	const int BufferCount = 4;
	readonly Queue<int> m_freeInputs = new Queue<int>();
	readonly Queue<(int Index, BufferInfo Info)> m_outputs = new Queue<(int, BufferInfo)>();
	ByteBuffer[] m_inputBuffers, m_outputBuffers;
	bool m_formatReported, m_started;
	Android.Views.Surface m_surface;
	readonly Dictionary<int, long> m_outputTimes = new Dictionary<int, long>();
	Callback m_callback;
	long m_nextKeyFrameUs = long.MinValue;
	MediaCodec(string name, bool encoder) { Name = name; IsEncoder = encoder; }
	public string Name { get; }
	public bool IsEncoder { get; }
	public MediaFormat InputFormat { get; private set; }
	public MediaFormat OutputFormat { get; private set; }
	public MediaCodecInfo CodecInfo => new MediaCodecInfo(Name, IsEncoder);
	public static MediaCodec CreateDecoderByType(string type) => new MediaCodec("host.decoder." + type, false);
	public static MediaCodec CreateEncoderByType(string type) => new MediaCodec("host.encoder." + type, true);
	public static MediaCodec CreateByCodecName(string name) => new MediaCodec(name, name.Contains("encoder"));
	public void Configure(MediaFormat format, Android.Views.Surface surface, Android.Media.MediaCrypto crypto, [GeneratedEnum] MediaCodecConfigFlags flags)
	{
		m_surface = surface;
		InputFormat = format ?? new MediaFormat();
		OutputFormat = InputFormat.Copy();
		int size = InputFormat.GetInteger(MediaFormat.KeyMaxInputSize, 0);
		if (size <= 0) size = Math.Max(1 << 20, InputFormat.GetInteger(MediaFormat.KeyWidth, 0) * InputFormat.GetInteger(MediaFormat.KeyHeight, 0) * 3 / 2);
		m_inputBuffers = new ByteBuffer[BufferCount];
		m_outputBuffers = new ByteBuffer[BufferCount];
		for (int i = 0; i < BufferCount; i++) { m_inputBuffers[i] = ByteBuffer.Allocate(size); m_outputBuffers[i] = ByteBuffer.Allocate(size); }
	}
	public void SetCallback(Callback cb) => m_callback = cb;
	public void SetCallback(Callback cb, Android.OS.Handler handler) => m_callback = cb;
	/// <summary>A surface to draw encoder input on: each frame swapped on it (EGL) comes out as a sample.</summary>
	public Android.Views.Surface CreateInputSurface() => new Android.Views.Surface(new Android.Graphics.SurfaceTexture(0)) { InputOf = this };
	/// <summary>
	/// A frame posted on the input surface: it takes an input buffer (waiting for one, as the
	/// surface's queue does) and comes out as a one-byte sample at its time (no pixels are drawn).
	/// </summary>
	internal void QueueSurfaceFrame(long presentationTimeUs)
	{
		int index;
		try { index = DequeueInputBuffer(-1); }
		catch (Java.Lang.IllegalStateException) { return; } // stopped: the frame is dropped
		m_inputBuffers[index].Clear(); m_inputBuffers[index].Put(new byte[] { 0 });
		QueueInputBuffer(index, 0, 1, presentationTimeUs, MediaCodecBufferFlags.None);
	}
	public void Start()
	{
		if (m_inputBuffers == null) throw new Java.Lang.IllegalStateException("not configured");
		m_started = true;
		Flush();
		if (m_callback != null) for (int i = 0; i < BufferCount; i++) m_callback.OnInputBufferAvailable(this, m_freeInputs.Dequeue());
	}
	public void Flush()
	{
		m_nextKeyFrameUs = long.MinValue;
		lock (m_outputs) { m_freeInputs.Clear(); m_outputs.Clear(); for (int i = 0; i < BufferCount; i++) m_freeInputs.Enqueue(i); System.Threading.Monitor.PulseAll(m_outputs); }
	}
	public void Stop() { m_started = false; }
	public void Reset() { m_started = false; m_inputBuffers = null; }
	public void Release() { m_started = false; }
	public ByteBuffer[] GetInputBuffers() => m_inputBuffers;
	public ByteBuffer[] GetOutputBuffers() => m_outputBuffers;
	public ByteBuffer GetInputBuffer(int index) { var b = m_inputBuffers[index]; b.Clear(); return b; }
	public ByteBuffer GetOutputBuffer(int index) => m_outputBuffers[index];
	/// <summary>A free input buffer; as on Android, waits for one up to timeoutUs (a negative timeout: until one is free).</summary>
	public int DequeueInputBuffer(long timeoutUs)
	{
		if (!m_started) throw new Java.Lang.IllegalStateException("not started");
		var until = DateTime.UtcNow.AddTicks(Math.Max(0, timeoutUs) * 10);
		lock (m_outputs)
		{
			while (m_freeInputs.Count == 0 && m_started && (timeoutUs < 0 || DateTime.UtcNow < until))
				System.Threading.Monitor.Wait(m_outputs, timeoutUs < 0 ? 100 : Math.Max(1, (int)(until - DateTime.UtcNow).TotalMilliseconds));
			if (!m_started) throw new Java.Lang.IllegalStateException("not started");
			return m_freeInputs.Count > 0 ? m_freeInputs.Dequeue() : (int)MediaCodecInfoState.TryAgainLater;
		}
	}
	public void QueueInputBuffer(int index, int offset, int size, long presentationTimeUs, [GeneratedEnum] MediaCodecBufferFlags flags)
	{
		var src = m_inputBuffers[index];
		var dst = m_outputBuffers[index];
		if (size > dst.Capacity()) throw new CodecException("input larger than the buffer");
		var bytes = new byte[size];
		var d = src.Duplicate(); d.Clear(); d.Position(offset); d.Get(bytes, 0, size);
		dst.Clear(); dst.Put(bytes); dst.Flip();
		// A video encoder makes a sync frame of its first frame and then one each i-frame-interval (seconds, 0: every frame).
		if (IsEncoder && size > 0 && InputFormat.GetString(MediaFormat.KeyMime)?.StartsWith("video/") == true && presentationTimeUs >= m_nextKeyFrameUs)
		{
			flags |= MediaCodecBufferFlags.KeyFrame;
			m_nextKeyFrameUs = presentationTimeUs + InputFormat.GetInteger(MediaFormat.KeyIFrameInterval, 1) * 1000000L;
		}
		var info = new BufferInfo(); info.Set(0, size, presentationTimeUs, flags);
		lock (m_outputs) m_outputs.Enqueue((index, info));
		if (m_callback != null) Deliver();
	}
	public void SignalEndOfInputStream()
	{
		var info = new BufferInfo(); info.Set(0, 0, 0, MediaCodecBufferFlags.EndOfStream);
		lock (m_outputs) m_outputs.Enqueue((m_freeInputs.Count > 0 ? m_freeInputs.Dequeue() : 0, info));
		if (m_callback != null) Deliver();
	}
	void Deliver()
	{
		if (!m_formatReported) { m_formatReported = true; m_callback.OnOutputFormatChanged(this, OutputFormat); }
		while (true)
		{
			(int Index, BufferInfo Info) o;
			lock (m_outputs) { if (m_outputs.Count == 0) return; o = m_outputs.Dequeue(); m_outputTimes[o.Index] = o.Info.PresentationTimeUs; }
			m_callback.OnOutputBufferAvailable(this, o.Index, o.Info);
		}
	}
	public int DequeueOutputBuffer(BufferInfo info, long timeoutUs)
	{
		if (!m_formatReported) { m_formatReported = true; return (int)MediaCodecInfoState.OutputFormatChanged; }
		lock (m_outputs)
		{
			if (m_outputs.Count == 0) return (int)MediaCodecInfoState.TryAgainLater;
			var o = m_outputs.Dequeue();
			info.Set(o.Info.Offset, o.Info.Size, o.Info.PresentationTimeUs, o.Info.Flags);
			m_outputTimes[o.Index] = o.Info.PresentationTimeUs;
			return o.Index;
		}
	}
	/// <summary>Gives a buffer back; rendered to a surface over a texture, the texture is told a frame is available.</summary>
	public void ReleaseOutputBuffer(int index, bool render)
	{
		if (render && m_surface?.SurfaceTexture != null)
		{
			long us;
			lock (m_outputs) m_outputTimes.TryGetValue(index, out us);
			m_surface.SurfaceTexture.FrameRendered(us * 1000);
		}
		lock (m_outputs) { m_freeInputs.Enqueue(index); System.Threading.Monitor.PulseAll(m_outputs); }
		if (m_callback != null && m_started) m_callback.OnInputBufferAvailable(this, index);
	}
	public void ReleaseOutputBuffer(int index, long renderTimestampNs) => ReleaseOutputBuffer(index, true);
	public void SetParameters(Android.OS.Bundle @params) { }
	public sealed class BufferInfo : Java.Lang.Object
	{
		public int Offset { get; set; }
		public int Size { get; set; }
		public long PresentationTimeUs { get; set; }
		public MediaCodecBufferFlags Flags { get; set; }
		public void Set(int newOffset, int newSize, long newTimeUs, [GeneratedEnum] MediaCodecBufferFlags newFlags) { Offset = newOffset; Size = newSize; PresentationTimeUs = newTimeUs; Flags = newFlags; }
	}
	public abstract class Callback : Java.Lang.Object
	{
		public abstract void OnInputBufferAvailable(MediaCodec codec, int index);
		public abstract void OnOutputBufferAvailable(MediaCodec codec, int index, BufferInfo info);
		public abstract void OnError(MediaCodec codec, CodecException e);
		public abstract void OnOutputFormatChanged(MediaCodec codec, MediaFormat format);
	}
	public class CodecException : Java.Lang.IllegalStateException
	{
		public CodecException(string message) : base(message) { }
		public bool IsRecoverable => false;
		public bool IsTransient => false;
		public string DiagnosticInfo => Message;
	}
}
