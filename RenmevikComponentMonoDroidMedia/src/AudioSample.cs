/*
 * Holds one block of audio bytes with its timeline position and duration. Init refills every field
 * so one instance can be reused, and a null buffer marks end of stream.
 */
namespace Renmevik.Component.MonoDroidMedia
{
	public class AudioSample
	{
		public long Position;
		public long Duration;
		public byte[] AudioBuffer;
		public int ByteOffset;
		public int ByteLength;

		public AudioSample()
		{
		}

		public void Init(long position, long duration, byte[] audioBuffer, int offset, int length)
		{
			Position = position;
			Duration = duration;
			AudioBuffer = audioBuffer;
			ByteOffset = offset;
			ByteLength = length;
		}

		public int RemainingBytes
		{
			get
			{
				// Computed as ByteLength minus ByteOffset; for example, length 100 and offset 40
				// give 60.
				return ByteLength - ByteOffset;
			}

		}

		public bool IsEndOfStream
		{
			get
			{
				return (AudioBuffer == null);
			}

		}
	}
}
