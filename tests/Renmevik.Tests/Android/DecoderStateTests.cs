/*
 * Feeds one sample through DecoderState and a video decoder. The sample is held as a temporary
 * buffer until an input slot is taken from the codec. It is then copied in and queued, and the
 * output buffer that comes back is recorded and read, and its bytes are compared with the payload.
 */
using System.Linq;
using Android.Media;
using Java.Nio;
using Renmevik.Component.MonoDroidMedia;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class DecoderStateTests
	{
		[Fact]
		public void ASampleWaitsForAnInputSlotThenComesOutOfTheDecoderInOrder()
		{
			MediaCodec codec = MediaCodec.CreateDecoderByType("video/avc");
			codec.Configure(new MediaFormat(), null, null, 0);
			var state = new DecoderState(codec);
			state.Start();

			byte[] payload = { 1, 2, 3, 4, 5 };
			state.AddTempBuffer(400000, ByteBuffer.Wrap(payload), payload.Length, Renmevik.Component.MonoDroidMedia.MediaExtractorSampleFlags.Sync);
			// No input slot taken from the decoder yet: the sample waits.
			Assert.False(state.DequeueTempBufferAndInputBufferIndex(out TempBuffer tempBuffer, out int inputIndex));
			Assert.Equal(1, state.TempBufferCount);

			// Taking an input slot from the codec is what lets the waiting sample be paired with
			// an index.
			state.DequeueInputBuffer(0);
			Assert.True(state.DequeueTempBufferAndInputBufferIndex(out tempBuffer, out inputIndex));
			tempBuffer.CopyTo(state.m_inputBuffers[inputIndex]);
			codec.QueueInputBuffer(inputIndex, 0, tempBuffer.m_size, 40000, MediaCodecBufferFlags.None);
			state.ReleaseTempBuffer(tempBuffer);
			Assert.Equal(0, state.TempBufferCount);

			MediaCodec.BufferInfo info = state.GetBufferInfo();
			int outputIndex = codec.DequeueOutputBuffer(info, 0);
			if (outputIndex < 0)	// the first answer reports the output format
				outputIndex = codec.DequeueOutputBuffer(info, 0);
			state.AddOutputBuffer(outputIndex, info);

			OutputBufferState output = state.PeekOutputBuffer();
			byte[] decoded = new byte[output.m_bufferInfo.Size];
			// Duplicate gives an independent position, so reading the bytes leaves the recorded
			// buffer's own position untouched.
			state.m_outputBuffers[output.m_bufferIndex].Duplicate().Get(decoded, 0, decoded.Length);
			Assert.Equal(payload, decoded);
			// Output buffers go back oldest first.
			Assert.ThrowsAny<System.Exception>(() => state.ReleaseOutputBuffer(outputIndex + 1, false));
			state.ReleaseOutputBuffer(outputIndex, false);
			Assert.Equal(0, state.OutputBufferCount);
		}
	}
}
