using System;
using System.Threading;

using AM = Android.Media;

using AJNI = Java.Nio;

using Java.Interop;


namespace Renmevik.Component.MonoDroidMedia
{
	/// <summary>
	/// An audio playback buffer that can be used to feed to an instance of AM.AudioTrack
	/// Writes to an internal CircularBuffer, that can be concurrently read from.
	/// </summary>
	public class AudioBuffer
	{
		int m_inputSampleRate;
		int m_inputChannelCount;
		private int m_outputSampleRate;
		private int m_outputChannelCount;

		private object m_lockObject = new object();

		/// <summary>
		/// Write and read positions count every byte ever moved, so their difference is the amount
		/// still buffered.
		/// </summary>
		private long m_circularBufferWritePosition ;
		private long m_circularBufferReadPosition ;
		/// <summary>
		/// Fractional input position used when rates or channel counts differ, so rounding does not
		/// drift over many reads.
		/// </summary>
		private double m_exactCircularBufferReadPosition;
		private long m_readPosition;

		private CircularBuffer m_circularBuffer;

		private byte[] m_tempWriteBuffer;
		private byte[] m_tempReadBuffer;

		private bool m_isFinished;
		private bool m_isEndOfStream;

		public AudioBuffer(int size, // bytes
			int inputSampleRate, int inputChannelCount,
			int outputSampleRate, int outputChannelCount)
		{
			m_circularBuffer = new CircularBuffer(size);
			m_tempWriteBuffer = new byte[0];

			m_inputSampleRate = inputSampleRate;
			m_inputChannelCount = inputChannelCount;

			m_outputSampleRate = outputSampleRate;
			m_outputChannelCount = outputChannelCount;

			m_circularBufferWritePosition = 0;
			m_readPosition = 0;
			m_circularBufferReadPosition = 0;
			m_exactCircularBufferReadPosition = 0;
		}


		public void SetFinished()
		{
			lock (m_lockObject)
			{
				m_isFinished = true;
			}
		}

		// called when we have reached the end of the input (ie, the decoder thread is exiting),
		// no more calls to write will be made, but there may be reads pending
		public void SetEndOfStream()
		{
			lock (m_lockObject)
			{
				m_isEndOfStream = true;
			}
		}

		/// <summary>
		/// The source buffer is duplicated so its position and limit are left untouched for the
		/// caller.
		/// </summary>
		public void Write(AJNI.ByteBuffer srcBuffer, int offsetInSrcBuffer, int size)
		{
			lock (m_lockObject)
			{
				if (size <= 0)
				{
					return;
				}

				// Writing after end of stream is an error, since readers may already have padded
				// the tail with zeros.
				if (m_isEndOfStream)
				{
					throw new Exception("AudioBuffer.Write: m_isEndOfStream == true");
				}

				if (size > m_tempWriteBuffer.Length)
				{
				m_tempWriteBuffer = new byte[size];
				}

				var d = srcBuffer.Duplicate();
				d.Rewind();
				if (offsetInSrcBuffer > 0)
				{
					d.Position(offsetInSrcBuffer);
				}
				d.Get(m_tempWriteBuffer, 0, size);

				m_circularBuffer.Write(m_tempWriteBuffer, 0, size);
				m_circularBufferWritePosition += size;
			}
		}

		// try to write the bytes to the circular buffer, retrying every retryIntervalMs
		// until they are written, unless retryIntervalMs < 0 or we are finishing up
		public bool TryWrite(AJNI.ByteBuffer srcBuffer, int offsetInSrcBuffer, int size, int retryIntervalMs)
		{
			if (size <= 0)
			{
				return true;
			}

			if (m_isEndOfStream)
			{
				throw new Exception("AudioBuffer.TryWrite: m_isEndOfStream == true");
			}

			// The copy into the shared temp buffer happens outside the lock, so only one thread
			// may call TryWrite at a time.
			if (size > m_tempWriteBuffer.Length)
			{
				m_tempWriteBuffer = new byte[size];
			}

			var d = srcBuffer.Duplicate();
			d.Rewind();
			if (offsetInSrcBuffer > 0)
			{
				d.Position(offsetInSrcBuffer);
			}
			d.Get(m_tempWriteBuffer, 0, size);

			while (true)
			{
				lock (m_lockObject)
				{
					var wasWritten = m_circularBuffer.TryWrite(m_tempWriteBuffer, 0, size);
					if (wasWritten)
					{
						m_circularBufferWritePosition += size;
						return true;
					}
				}

				// A negative interval makes this a single attempt; zero retries without sleeping.
				if (retryIntervalMs < 0)
				{
					return false;
				}
				// Once finished, a full buffer is given up on instead of waiting for readers.
				if (m_isFinished)
				{
					return false;
				}
				if (retryIntervalMs > 0)
				{
					Thread.Sleep(retryIntervalMs);
				}
			}

		}

		public void Read(byte[] destBuffer, int count, out bool hasReadToEndOfStream)
		{
			lock (m_lockObject)
			{
				ReadPrivate(destBuffer, count, false, out hasReadToEndOfStream);
			}
		}

		public bool TryRead(byte[] destBuffer, int count,
			// retry interval, or return straight away if -1
			int retryIntervalMs,
			out bool hasReadToEndOfStream, out bool hasErrorOccurred, BoolHandler errorOccurredHandler)
		{
			while (true)
			{
				lock (m_lockObject)
				{
					var wasRead = ReadPrivate(destBuffer, count, true, out hasReadToEndOfStream);
					// The handler is polled on every attempt; an error ends the wait and is
					// reported as success with the flag set.
					hasErrorOccurred = errorOccurredHandler();
					if (wasRead || hasErrorOccurred)
					{
						return true;
					}
				}
				if (retryIntervalMs < 0)
				{
					return false;
				}
				if (retryIntervalMs > 0)
				{
					Thread.Sleep(retryIntervalMs);
				}
			}
		}

		private bool ReadPrivate(byte[] destBuffer, int count,
			bool tryRead,
			out bool hasReadToEndOfStream)
		{
			// if the rendering and output channel & sample rates match the input channel and sample rate,
			// then
			//  - we can blast across the bytes in a straight memory copy,
			// otherwise
			//  - we have to do some munging, which means stuffing bytes into another buffer
			if (m_inputSampleRate == m_outputSampleRate && m_inputChannelCount == m_outputChannelCount)
			{
				bool hasReadEndOfStream = false; // will be set to true if we are the end of input, and we have to pad the remaining count bytes with zero's

				if (m_isEndOfStream)
				{
					// we don't has an plentiful supply of bytes any longer
					int bytesWrittenDifference = (int)(m_circularBufferWritePosition - m_circularBufferReadPosition);

					if(bytesWrittenDifference < 0)
					{
						try
						{
							throw new Exception();
						}
						catch (Exception)
						{
						}
						bytesWrittenDifference = 0;
					}

					// At end of stream, a short tail is read and the rest of the destination is
					// zero-filled, e.g. 300 bytes left for a 1024-byte read gives 300 real bytes
					// and 724 zeros.
					if (bytesWrittenDifference <= count)
					{
						// read all the remaining bytes
						for (int i = bytesWrittenDifference; i < count; i++)
						{
							destBuffer[i] = 0;
						}
						count = bytesWrittenDifference;
						hasReadEndOfStream = true;
					}
				}

				if (tryRead)
				{
					var wasRead = m_circularBuffer.TryRead(destBuffer, 0, count, 0);
					if (!wasRead)
					{
						hasReadToEndOfStream = false;
						return false;
					}
				}
				else
				{
					m_circularBuffer.Read(destBuffer, 0, count, 0);
				}

				m_circularBufferReadPosition += count;
				m_readPosition += count;

				hasReadToEndOfStream = hasReadEndOfStream;
			}
			else
			{
				// calculate a step value, as we use will aggregate around the bytes
				// containing the sample data and pad them out as required to make a complete write
				int samplesPerBucket = 2 * m_inputChannelCount; // 16 bit assumption
				// Input bytes per output byte; e.g. 44100 Hz stereo in and 22050 Hz stereo out
				// gives 2.0, so 1024 output bytes need 2048 input bytes.
				double inputToOutputRatio = ((double)(m_inputSampleRate * m_inputChannelCount)) /
					((double)(m_outputSampleRate * m_outputChannelCount));
				double numInputSamplesForExactOutputSamples = count * inputToOutputRatio;

				int innerCount = (int)numInputSamplesForExactOutputSamples;

				// Rounded down to a whole 16-bit frame so reads never split a sample across
				// channels.
				innerCount = innerCount - (innerCount % samplesPerBucket);

				if (m_tempReadBuffer == null || innerCount > m_tempReadBuffer.Length)
				{
					m_tempReadBuffer = new byte[innerCount];
				}

				long offsetInCircularReadBuffer = 0;

				// Skips whole frames until the byte position catches up with the exact fractional
				// position.
				while (m_exactCircularBufferReadPosition > m_circularBufferReadPosition + offsetInCircularReadBuffer)
				{
					offsetInCircularReadBuffer += samplesPerBucket;
				}

				int actualNumBytesRead = (int)offsetInCircularReadBuffer + innerCount;

				bool hasReadEndOfStream = false; // will be set to true if we are at the end of input, and we have to pad the remaining count bytes with zero's

				if (m_isEndOfStream)
				{
					int bytesWrittenDifference = (int)(m_circularBufferWritePosition - m_circularBufferReadPosition);

					if(bytesWrittenDifference < 0)
					{
						try
						{
							throw new Exception();
						}
						catch (Exception)
						{
						}
						bytesWrittenDifference = 0;
					}

					if (bytesWrittenDifference <= actualNumBytesRead)
					{
						// read all the remaining bytes
						for (int i = 0; i < count; i++)
						{
							destBuffer[i] = 0;
						}
						actualNumBytesRead = bytesWrittenDifference;
						innerCount = bytesWrittenDifference;
						offsetInCircularReadBuffer = 0;
						hasReadEndOfStream = true;
					}
				}

				if (tryRead)
				{
					var wasRead = m_circularBuffer.TryRead(m_tempReadBuffer, 0, innerCount, (int)offsetInCircularReadBuffer);
					if (!wasRead)
					{
						hasReadToEndOfStream = false;
						return false;
					}
				}
				else
				{
					m_circularBuffer.Read(m_tempReadBuffer, 0, innerCount, (int)offsetInCircularReadBuffer);
				}

				m_circularBufferReadPosition += actualNumBytesRead;

				m_exactCircularBufferReadPosition += numInputSamplesForExactOutputSamples;
				m_readPosition += count;

				// zero pad all bytes
				for (int i = 0; i < count; i++)
				{
					destBuffer[i] = 0;
				}

				hasReadToEndOfStream = hasReadEndOfStream;
			}
			return true;
		}
	}
}
