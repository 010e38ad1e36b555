using System.Collections.Generic;
using System.Linq;
using Android.Media;
using Java.Nio;
using Renmevik.Component.MonoDroidMedia;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class MediaSampleQueueTests
	{
		static MediaSample Sample(MediaType type, int track, long timeUs, byte fill)
		{
			byte[] payload = Enumerable.Repeat(fill, 10).ToArray();
			var info = new MediaCodec.BufferInfo();
			info.Set(0, payload.Length, timeUs, MediaCodecBufferFlags.EndOfStream);
			var sample = new MediaSample();
			sample.Update(type, track, ByteBuffer.Wrap(payload), info);
			return sample;
		}

		[Fact]
		public void SmartQueueInterleavesTwoTracksWithinTheAllowedOffset()
		{
			const long maxOffsetUs = 100000;
			var queue = new MediaSampleSmartQueue(2, maxOffsetUs, 50000);
			// Video every 40 ms, audio every 20 ms, both over 400 ms, all enqueued before reading.
			for (long t = 0; t <= 400000; t += 40000)
				queue.EnqueueMediaSample(Sample(MediaType.Video, 0, t, 1), t == 400000);
			for (long t = 0; t <= 400000; t += 20000)
				queue.EnqueueMediaSample(Sample(MediaType.Audio, 1, t, 2), t == 400000);

			var output = new List<MediaSample>();
			for (int cycle = 0; cycle < 1000 && !queue.IsAllDequeued; cycle++)
			{
				MediaSample sample = queue.DequeueMediaSample();
				if (sample != null)
					output.Add(sample);
			}

			Assert.True(queue.IsAllDequeued);
			Assert.Equal(11, output.Count(s => s.TrackIndex == 0));
			Assert.Equal(21, output.Count(s => s.TrackIndex == 1));
			// Each track keeps its order, and neither runs ahead of the other by more than the offset.
			long[] last = { -1, -1 };
			foreach (MediaSample s in output)
			{
				Assert.True(s.SampleTimeUs > last[s.TrackIndex]);
				last[s.TrackIndex] = s.SampleTimeUs;
				if (last[1 - s.TrackIndex] >= 0 && last[1 - s.TrackIndex] < 400000)
					Assert.InRange(s.SampleTimeUs - last[1 - s.TrackIndex], long.MinValue, maxOffsetUs);
			}
			// The payload went through the sample's ByteBuffer; the stored copy drops end of stream.
			MediaSample audio = output.First(s => s.TrackIndex == 1);
			Assert.Equal(Enumerable.Repeat((byte)2, 10), Enumerable.Range(0, 10).Select(i => (byte)audio.Buffer.Get()));
			Assert.Equal((MediaCodecBufferFlags)0, audio.BufferInfo.Flags & MediaCodecBufferFlags.EndOfStream);
		}

		[Fact]
		public void QueueRejectsASampleOfAnotherMediaType()
		{
			var queue = new MediaSampleQueue();
			queue.Enqueue(Sample(MediaType.Video, 0, 0, 1));
			Assert.ThrowsAny<System.Exception>(() => queue.Enqueue(Sample(MediaType.Audio, 0, 1, 1)));
		}

		[Fact]
		public void CircularBufferWrapsAroundAndRefusesWhatDoesNotFit()
		{
			var buffer = new CircularBuffer(10);
			byte[] data = Enumerable.Range(1, 8).Select(i => (byte)i).ToArray();
			Assert.True(buffer.TryWrite(data, 0, 8));
			byte[] read = new byte[5];
			// Skips one byte, reads the next five.
			Assert.True(buffer.TryRead(read, 0, 5, 1));
			Assert.Equal(new byte[] { 2, 3, 4, 5, 6 }, read);

			// 2 bytes left; 7 more wrap past the end of the array; a further 2 do not fit.
			Assert.True(buffer.TryWrite(new byte[] { 9, 10, 11, 12, 13, 14, 15 }, 0, 7));
			Assert.False(buffer.TryWrite(new byte[] { 0, 0 }, 0, 2));
			Assert.Equal(9, buffer.Count);
			byte[] all = new byte[9];
			Assert.False(buffer.TryRead(all, 0, 9, 1));
			Assert.True(buffer.TryRead(all, 0, 9, 0));
			Assert.Equal(new byte[] { 7, 8, 9, 10, 11, 12, 13, 14, 15 }, all);
			Assert.Equal(0, buffer.Count);
		}
	}
}
