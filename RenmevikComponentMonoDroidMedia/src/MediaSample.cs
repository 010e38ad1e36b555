/*
 * Carries one media sample: its type, track, timestamp, a MediaCodec.BufferInfo, and the payload
 * held twice, as a managed byte array and as a Java ByteBuffer with the same bytes. Instances are
 * reused: the Update overloads overwrite type, track, time and size, and keep the existing arrays
 * when large enough, reallocating with spare room otherwise. Both Update paths clear the
 * end-of-stream flag on the stored BufferInfo. SampleTimeUs is in microseconds, while the second
 * Update receives reference time at ten units per microsecond.
 */
using System;
using System.Linq;
using Android.Media;
using Java.Nio;
using Renmevik.Common;

namespace Renmevik.Component.MonoDroidMedia
{
	public class MediaSample
	{
		public static int g_NextId = 0;

		public int Id = g_NextId++;
		public MediaType MediaType;
		public int TrackIndex;
		public long SampleTimeUs;
		public long SampleDuration;
		public MediaCodec.BufferInfo BufferInfo;
		public ByteBuffer Buffer;
		public byte[] Buf;

		public MediaSample()
		{
		}

		public MediaSample(MediaType mediaType, int trackIndex, MediaCodec.BufferInfo bufferInfo, ByteBuffer buffer)
		{
			this.MediaType = mediaType;
			this.TrackIndex = trackIndex;
			// Keeps the caller's BufferInfo and ByteBuffer objects themselves, leaving Buf null,
			// so CopyTo returns 0 for such a sample.
			this.SampleTimeUs = bufferInfo.PresentationTimeUs;
			this.BufferInfo = bufferInfo;
			this.Buffer = buffer;
		}

		public void Update(MediaType mediaType, int trackIndex, ByteBuffer sourceBuffer, MediaCodec.BufferInfo bufferInfo)
		{
			this.MediaType = mediaType;
			this.TrackIndex = trackIndex;
			this.SampleTimeUs = bufferInfo.PresentationTimeUs;
			this.SampleDuration = 0;
			
			// BufferInfo case.

			if (BufferInfo == null)
				BufferInfo = new MediaCodec.BufferInfo(); // Gotta reuse this content

			// Copies the values rather than the reference, so the caller's BufferInfo can be
			// reused once this returns.
			BufferInfo.Set(bufferInfo.Offset, bufferInfo.Size, bufferInfo.PresentationTimeUs, bufferInfo.Flags);
			BufferInfo.Flags &= ~MediaCodecBufferFlags.EndOfStream;

			// Reallocate buffer of appropriate size

			if (Buf == null || Buf.Length < bufferInfo.Size)
			{
				// Allocates 1.3 times the needed size with a floor of 100000 bytes for video and
				// 1000 otherwise; e.g. a 200000-byte video frame gets 260000 bytes, a 50-byte
				// audio frame gets 1000.
				int minBufferSize = (int)MediaType == (int)MediaType.Video ? 100000 : 1000;
				int newLen = System.Math.Max((int)(bufferInfo.Size * 1.3), minBufferSize);
				Buf = new byte[newLen];
				Buffer = ByteBuffer.Allocate(newLen);
			}

			// Copy data

			sourceBuffer.Get(Buf, 0, bufferInfo.Size);

			// Populate ByteBuffer

			Buffer.Rewind();
			// Limiting to the payload size hides leftover bytes from an earlier, larger sample.
			Buffer.Limit(bufferInfo.Size);
			Buffer.Put(Buf, 0, bufferInfo.Size);
			// Rewinding after Put puts the position back at 0 for the reader while the limit stays
			// at the size.
			Buffer.Rewind();
		}

		public void Update(MediaType mediaType, int trackIndex, byte[] buf, int bufLen, long presentationTime, long duration, MediaCodecBufferFlags flags)
		{
			// Integer division truncates: reference time 1234567 becomes 123456 us.
			long sampleTimeUs = presentationTime / 10;

			this.MediaType = mediaType;
			this.TrackIndex = trackIndex;
			this.SampleTimeUs = sampleTimeUs;
			// Duration stays in reference-time units, unlike SampleTimeUs.
			this.SampleDuration = duration;

			// BufferInfo case.

			if (BufferInfo == null)
				BufferInfo = new MediaCodec.BufferInfo(); // Gotta reuse this content

			BufferInfo.Set(0, bufLen, sampleTimeUs, flags);
			BufferInfo.Flags &= ~MediaCodecBufferFlags.EndOfStream;	// decoder gets confused otherwise

			// Reallocate buffer if needed

			if (Buf == null || Buf.Length < bufLen)
			{
				int minBufferSize = (int)MediaType == (int)MediaType.Video ? 100000 : 1000;
				int newLen = System.Math.Max((int)(bufLen * 1.3), minBufferSize);
				Buf = new byte[newLen];
				Buffer = ByteBuffer.Allocate(newLen);
			}

			// Copy data

			System.Array.Copy(buf, 0, Buf, 0, bufLen);

			// Populate ByteBuffer

			Buffer.Rewind();
			Buffer.Limit(bufLen);
			Buffer.Put(Buf, 0, bufLen);
			Buffer.Rewind();
		}

		/// <summary>
		/// Copies from the start of Buf, cut to dest's length, and returns how many bytes were
		/// copied.
		/// </summary>
		public int CopyTo(byte[] dest)
		{
			if (Buf == null || BufferInfo == null)
				return 0;
				
			int len = BufferInfo.Size;
			if (dest.Length < len)
				len = dest.Length;

			System.Array.Copy(Buf, 0, dest, 0, len);
			return len;
		}

		public override string ToString()
		{
			// SampleTimeUs is multiplied by 10 because TimeConversion takes reference time.
			return string.Format("{0} {1} {2:F3} size={3} buf={4} pos={5} limit={6} flags={7} dur={8}", 
				Id, 
				MediaType, 
				TimeConversion.ReferenceTimeToSeconds(SampleTimeUs * 10), 
				BufferInfo.Size, Buf?.Length, Buffer?.Position(), Buffer?.Limit(), BufferInfo.Flags,
				Renmevik.Common.TimeConversion.ReferenceTimeToSeconds(SampleDuration));
		}
	}
}
