/*
 * Decodes compressed audio or video packets into uncompressed frames with a Media Foundation
 * decoder transform, and optionally passes them through a second converter transform to reach a
 * desired format. The constructor clones the media types and calls createDecoder, which finds and
 * activates a decoder, configures its input and output types and calls updateOutputType to size
 * the output buffer and choose a converter. Callers push packets through Write and pull results
 * through Read, which handles stream changes and buffer growth and hands decoder output to convert
 * when a converter exists. Drain sets the shared draining flag, which makes Write ignore input and
 * makes Read and convert send end-of-streaming once the transforms run dry.
 */
using System;
using VAST.Common;
using VAST.Media;
using VAST.Platform;

namespace VAST.MediaFoundation
{
	/// <summary>
	/// Instances hold COM references to one decoder transform and at most one converter transform;
	/// Dispose releases both and is also reached from the finalizer.
	/// </summary>
	public class Decoder : IDecoder
	{
		/// <summary>
		/// A null desiredOutputMediaType means no converter is ever created and packets come out in
		/// the decoder's own format. Failures inside createDecoder's try block are logged, not
		/// thrown, so IsUsable must be checked after construction.
		/// </summary>
		public Decoder(MediaType inputMediaType, 
		               MediaType desiredOutputMediaType = null)
		{
			this.inputMediaType = inputMediaType.Clone();
			if (desiredOutputMediaType != null)
				this.desiredOutputMediaType = desiredOutputMediaType.Clone();
			createDecoder();
		}
		
		// Finalizer
		~Decoder()
		{
			// Dispose does not suppress finalization, so this can run after an explicit Dispose;
			// the disposed flag then makes it return at once.
			Dispose();
		}
		
		// IDisposable implementation
		public void Dispose()
		{
			// Only the first call does any work; every later call returns here.
			if (disposed)
				return;
			disposed = true;

			// Cleanup decoder
			if (decoder != null)
			{
				decoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
				try
				{
					// Exceptions from the release are swallowed so cleanup still reaches the
					// converter below.
					System.Runtime.InteropServices.Marshal.ReleaseComObject(decoder);
				}
				catch {}
				decoder = null;
			}
			
			// Cleanup converter
			if (converter != null)
			{
				converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
				try
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(converter);
				}
				catch {}
				converter = null;
			}
		}
		
		// IDecoder implementation
		public bool IsUsable { get; private set; }
		
		/// <summary>
		/// Format of the packets Read returns. It is replaced on every updateOutputType call and
		/// stays null if no decoder was found.
		/// </summary>
		public MediaType OutputMediaType { get; private set; }

		/// <summary>
		/// updateOutputType sets this to true each time it runs, including during construction;
		/// nothing in this class clears it.
		/// </summary>
		public bool OutputMediaTypeDirty { get; set; }

		/// <summary>
		/// Packets are ignored after Dispose or Drain, and when null or empty. A non-zero
		/// ProcessInput result is only logged, and the packet is not kept for a retry.
		/// </summary>
		public void Write(PacketBuffer packet)
		{
			if (disposed || draining || packet == null || packet.ActualSize == 0)
				return;
			
			IMFMediaBuffer mfMediaBuffer = null;
			IMFSample mfInputSample = null;

			try
			{
				// Create media buffer
				NativeMethods.MFCreateMemoryBuffer(packet.ActualSize, out mfMediaBuffer);
				IntPtr dataBuffer;
				int maxSize;
				int currentSize;
				// The buffer is created empty, so the bytes are copied in while it is locked, and
				// its current length is set afterwards to ActualSize so the decoder sees the data.
				mfMediaBuffer.Lock(out dataBuffer, out maxSize, out currentSize);
				System.Runtime.InteropServices.Marshal.Copy(packet.Buffer, 0, dataBuffer, packet.ActualSize);
				mfMediaBuffer.Unlock();
				mfMediaBuffer.SetCurrentLength(packet.ActualSize);

				// Create sample containing the media buffer
				NativeMethods.MFCreateSample(out mfInputSample);
				mfInputSample.AddBuffer(mfMediaBuffer);
				// Pts and FrameDuration are passed unchanged, so they must already be in Media
				// Foundation's 100-nanosecond units.
				mfInputSample.SetSampleTime(packet.Pts);
				Int64 sampleDuration = inputMediaType.FrameDuration;
				mfInputSample.SetSampleDuration(sampleDuration);

				// Send data to the decoder
				int result = decoder.ProcessInput(0, mfInputSample, 0);
				if (result != 0)
					Log.ErrorFormat("ProcessInput error 0x{0:X}", result);
			}
			catch (Exception e)
			{
				Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
			}
			finally
			{
				// Only this method's references are released here; the decoder keeps its own
				// reference if it holds on to the sample.
				if (mfMediaBuffer != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfMediaBuffer);
				
				if (mfInputSample != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfInputSample);
			}
		}

		/// <summary>
		/// Returns one decoded and possibly converted packet. It returns null when disposed, when
		/// the decoder needs more input, after a logged failure, or while the converter has no
		/// output yet.
		/// </summary>
		public PacketBuffer Read()
		{
			if (disposed)
				return null;
			
			IMFMediaBuffer mfOutputMediaBuffer = null;
			IMFSample mfOutputSample = null;
			IMFMediaBuffer mfDecoderOutputMediaBuffer = null;
			PacketBuffer outputPacket = null;
			IMFMediaType mfDecoderOutputMediaType = null;
			IMFMediaType mfConverterOutputMediaType = null;

			try
			{
				// There is one output stream, and this code supplies the output sample itself
				// through pSample.
				MFT_OUTPUT_DATA_BUFFER[] outputDataBuffers = new MFT_OUTPUT_DATA_BUFFER[1];
				_MFT_PROCESS_OUTPUT_STATUS processOutputStatus;
				// repeat is set only after the sample and buffer of the current pass have been
				// released, so each pass allocates fresh ones.
				bool repeat = false;
				
				do
				{
					repeat = false;
					
					// Create sample and buffer
					NativeMethods.MFCreateSample(out mfOutputSample);
					// outputBufferSize comes from updateOutputType. For example, 1920x1080 video
					// with no desired type gives 1920*1080*4 = 8,294,400 bytes.
					NativeMethods.MFCreateMemoryBuffer(outputBufferSize, out mfOutputMediaBuffer);
					mfOutputSample.AddBuffer(mfOutputMediaBuffer);
					outputDataBuffers[0].pSample = mfOutputSample;
					
					int result = decoder.ProcessOutput(0, 1, outputDataBuffers, out processOutputStatus);

					if (result == 0) // S_OK
					{
						// Nothing to do, sample and buffer already prepared
					}
					else if (result == MF_E_TRANSFORM_NEED_MORE_INPUT)
					{
						// Once a drained decoder has nothing left, END_STREAMING is sent. Later
						// Read calls still query it and return null.
						if (draining)
							decoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
						// If we have a converter then we need to pass an empty, but non-null sample through it
						// to flush the converter's latency
						return (converter == null) ? null : convert(null);
					}
					else if (result == MF_E_TRANSFORM_STREAM_CHANGE)
					{
						// Get the currently selected desired output type and apply it
						decoder.GetOutputAvailableType(0, 0, out mfDecoderOutputMediaType);
						// After a format change, the first available output type is accepted.
						// updateOutputType then rebuilds OutputMediaType, recomputes
						// outputBufferSize and may replace the converter. The ref arguments leave
						// the MF types it obtains in this method's locals, so the finally block
						// below releases them.
						decoder.SetOutputType(0, mfDecoderOutputMediaType, 0);
						
						// Update our knowledge about the decoder output type
						updateOutputType(ref mfDecoderOutputMediaType, ref mfConverterOutputMediaType);

						// There might be more data after the stream change so get the
						// current length of the output media buffer. If no data returned
						// then release objects and try again
						outputDataBuffers[0].pSample.GetBufferByIndex(0, out mfDecoderOutputMediaBuffer);
						// If the stream-change call also produced data, the loop ends with a
						// non-zero size and this sample is returned as normal output.
						int size = 0;
						mfDecoderOutputMediaBuffer.GetCurrentLength(out size);
						if (size == 0)
						{
							// Everything is nulled after release so the next pass starts clean and
							// the finally block does not release it again.
							System.Runtime.InteropServices.Marshal.ReleaseComObject(mfDecoderOutputMediaBuffer);
							mfDecoderOutputMediaBuffer = null;
							System.Runtime.InteropServices.Marshal.ReleaseComObject(mfOutputMediaBuffer);
							mfOutputMediaBuffer = null;
							mfOutputSample.RemoveAllBuffers();
							System.Runtime.InteropServices.Marshal.ReleaseComObject(mfOutputSample);
							mfOutputSample = null;
							repeat = true;
						}
					}
					else if (result == MF_E_BUFFERTOOSMALL)
					{
						// Output buffer too small - increase it
						outputBufferSize *= 2;
						// The doubled size stays in the field, so later Read and convert calls
						// start from it. For example, 8,294,400 grows to 16,588,800 bytes.
						Log.DebugFormat("Increase output buffer to {0}", outputBufferSize);

						// Release the media buffer and sample
						System.Runtime.InteropServices.Marshal.ReleaseComObject(mfOutputMediaBuffer);
						mfOutputMediaBuffer = null;
						mfOutputSample.RemoveAllBuffers();
						System.Runtime.InteropServices.Marshal.ReleaseComObject(mfOutputSample);
						mfOutputSample = null;
						
						repeat = true;
					}
					else
					{
						// Any other HRESULT ends this call. It is logged as an unsigned hex code.
						Log.ErrorFormat("ProcessOutput failed 0x{0:X}", (uint)result);
						// If we have a converter then we need to pass an empty, but non-null sample through it
						// to flush the converter's latency
						return (converter == null) ? null : convert(null);
					}
				} while (repeat);

				// convert does not release the sample it receives; the finally block here does
				// that after convert returns.
				if (converter != null)
				{
					// Pass the output of the decoder to the converter
					return convert(mfOutputSample);
				}
				else
				{
					// Wrap output sample in a PacketBuffer
					outputPacket = mfOutputSample.FromIMFSample();
					// Every decoded packet is flagged as a key frame and clean point.
					outputPacket.KeyFrame = outputPacket.CleanPoint = true;
				}
			}
			catch (Exception e)
			{
				Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
			}
			finally
			{
				// Buffers are detached from the sample before it is released, matching the cleanup
				// used throughout this class.
				if (mfOutputMediaBuffer != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfOutputMediaBuffer);
				
				if (mfOutputSample != null)
				{
					mfOutputSample.RemoveAllBuffers();
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfOutputSample);
				}
				
				if (mfDecoderOutputMediaBuffer != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfDecoderOutputMediaBuffer);
				
				if (mfDecoderOutputMediaType != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfDecoderOutputMediaType);
				
				if (mfConverterOutputMediaType != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfConverterOutputMediaType);
			}
			
			// Reached with null when an exception was caught.
			return outputPacket;
		}

		/// <summary>
		/// draining is set before the messages are sent, and nothing in this class clears it, so
		/// Write ignores all packets from now on. Read then returns the frames still inside the
		/// decoder until it reports that it needs more input.
		/// </summary>
		public void Drain()
		{
			draining = true;
			decoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_OF_STREAM, IntPtr.Zero);
			decoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_DRAIN, IntPtr.Zero);
		}

		/// <summary>
		/// Leaves IsUsable false, and decoder null, when no decoder matches. It also leaves
		/// IsUsable false when any step throws, because the exception is logged here. The order is:
		/// enumerate, activate the first match, set low latency, set input type, set output type,
		/// update the output description, then start streaming.
		/// </summary>
		private void createDecoder()
		{
			// Media Foundation is started before any MF object is created.
			NativeMethods.MFStartup(MF_VERSION, MFSTARTUP_FULL);

			IMFMediaType mfInputMediaType = null;
			IMFMediaType mfDecoderOutputMediaType = null;
			IMFMediaType mfConverterOutputMediaType = null;
			IntPtr pClsIds = IntPtr.Zero;
			
			try
			{
				// The content type selects the transform category and the list of output subtypes
				// to try. Any other content type throws, and the catch below logs it.
				Guid categoryGuid = Guid.Empty;
				Guid[] supportedSubtypeGuids = null;
				MFT_REGISTER_TYPE_INFO registerTypeInfo = new MFT_REGISTER_TYPE_INFO();

				switch (inputMediaType.ContentType)
				{
					case ContentType.Audio:
						categoryGuid = TransformCategories.AudioDecoder;
						registerTypeInfo.guidMajorType = MediaTypes.MFMediaType_Audio;
						supportedSubtypeGuids = SupportedAudioSubtypes;
						break;
						
					case ContentType.Video:
						categoryGuid = TransformCategories.VideoDecoder;
						registerTypeInfo.guidMajorType = MediaTypes.MFMediaType_Video;
						supportedSubtypeGuids = SupportedVideoSubtypes;
						break;
						
					default:
						throw new Exception("Unsupported content type");
				}
				
				// Get decoders that support this input type
				NativeMethods.MFCreateMediaType(out mfInputMediaType);
				// The input type's major type and subtype form the input filter for the
				// enumeration.
				inputMediaType.ToIMFMediaType(mfInputMediaType);
				IMFMediaType inputType = mfInputMediaType;
				MFT_REGISTER_TYPE_INFO inputTypeInfo = new MFT_REGISTER_TYPE_INFO();
				inputType.GetMajorType(out inputTypeInfo.guidMajorType);
				inputType.GetGUID(Attributes.MF_MT_SUBTYPE, out inputTypeInfo.guidSubtype);

				Int32 numClsIds = 0;
				// Output subtypes are tried in array order, and the search stops at the first one
				// with any match. registerTypeInfo.guidSubtype keeps that subtype, and it becomes
				// the decoder's output subtype later. For example, if no decoder offers YV12 but
				// some offer NV12, the first pass finds none and the second stops.
				foreach (Guid subtypeGuid in supportedSubtypeGuids)
				{
					registerTypeInfo.guidSubtype = subtypeGuid;
					NativeMethods.MFTEnumEx(categoryGuid, _MFT_ENUM_FLAG.MFT_ENUM_FLAG_ALL, inputTypeInfo, registerTypeInfo, out pClsIds, out numClsIds);
					if (numClsIds > 0)
					{
						Log.DebugFormat("Found {0} decoders for subtype {1}", numClsIds, registerTypeInfo.guidSubtype.ToString());
						break;
					}
					else
						Log.DebugFormat("No decoders found for subtype {0}", registerTypeInfo.guidSubtype.ToString());
				}

				// Look for decoder with the closest desired output type and create it
				if (numClsIds > 0)
				{
					// The returned array holds IMFActivate pointers. Entry i is read at offset i
					// times the pointer size, for example 16 bytes for i = 2 in a 64-bit process.
					// Only entry 0 is activated, but every entry is released.
					for (Int32 i = 0; i < numClsIds; i++)
					{
						// Get the next decoder CLSID and instantiate it
						IntPtr pClsId = System.Runtime.InteropServices.Marshal.ReadIntPtr(new IntPtr(pClsIds.ToInt64() + (i * System.Runtime.InteropServices.Marshal.SizeOf(pClsIds))));
						IMFActivate transform = (IMFActivate)System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pClsId);
						
						if (i == 0)
						{
							// Instantiate the first/best matching decoder
							object activatedObject;
							transform.ActivateObject(typeof(IMFTransform).GUID, out activatedObject);
							decoder = (IMFTransform)activatedObject;
						}

						System.Runtime.InteropServices.Marshal.ReleaseComObject(transform);
					}
				}
				else
					return;
				
				// Configure the decoder to operate in low latency mode
				try
				{
					// Low latency is optional: a missing ICodecAPI or a failed call is only
					// logged, and setup continues.
					ICodecAPI codecApi = decoder as ICodecAPI;
					if (codecApi == null)
						Log.DebugFormat("Decoder doesn't support ICodecAPI");
					else
					{
						// Check for support
						int result = codecApi.IsSupported(CodecAPIAttributes.CODECAPI_AVLowLatencyMode);
						if (result != 0)
							Log.DebugFormat("IsSupported(CODECAPI_AVLowLatencyMode) error 0x{0:X}", (uint)result);
						
						// Set the value, applies to all streams
						int varSize = 16;
						// This builds a 16-byte PROPVARIANT. It is zeroed first, then the VARTYPE
						// goes at offset 0 and the 32-bit value at offset 8.
						IntPtr pVar = System.Runtime.InteropServices.Marshal.AllocHGlobal(varSize);
						for (int i = 0; i < varSize; i++)
							System.Runtime.InteropServices.Marshal.WriteByte(pVar, i, 0);
						System.Runtime.InteropServices.Marshal.WriteInt16(pVar, 0, (Int16)System.Runtime.InteropServices.VarEnum.VT_UI4); // VARTYPE
						System.Runtime.InteropServices.Marshal.WriteInt32(pVar, 8, 1); // 1 = enabled
						result = codecApi.SetValue(CodecAPIAttributes.CODECAPI_AVLowLatencyMode, pVar);
						if (result == 0)
							Log.DebugFormat("Successfully set low latency decoding mode");
						else
							Log.DebugFormat("SetValue(CODECAPI_AVLowLatencyMode) error 0x{0:X}", (uint)result);
						System.Runtime.InteropServices.Marshal.FreeHGlobal(pVar);
					}
				}
				catch (Exception e)
				{
					Log.ErrorFormat("Failed configuring ICodecAPI: {0}\n{1}", e.Message, e.StackTrace);
				}
				
				// Configure the decoder with the input media type
				decoder.SetInputType(0, mfInputMediaType, 0);

				// Create and configure the decoder output media type - it must match the decoder input type
				// but with the data format of an uncompressed type (e.g. NV12 or PCM)
				decoderOutputMediaType = inputMediaType.Clone();
				// The output type starts as a copy of the input type. Fields that describe
				// compressed data are cleared, and the codec is set to 16-bit PCM for audio or
				// NV12 for video.
				decoderOutputMediaType.CodecPrivateData = null;
				decoderOutputMediaType.Bitrate = 0;
				decoderOutputMediaType.FixedSizeSamples = true;
				switch (inputMediaType.ContentType)
				{
					case ContentType.Audio:
						decoderOutputMediaType.CodecId = Codec.PCM;
						decoderOutputMediaType.BitsPerSample = 16;
						break;
						
					case ContentType.Video:
						decoderOutputMediaType.CodecId = Codec.Uncompressed;
						decoderOutputMediaType.PixelFormat = PixelFormat.NV12;
						break;
				}
				NativeMethods.MFCreateMediaType(out mfDecoderOutputMediaType);
				decoderOutputMediaType.ToIMFMediaType(mfDecoderOutputMediaType);
				// The subtype is overwritten with the one found during enumeration, so that
				// search, not CodecId or PixelFormat, decides the requested output subtype.
				mfDecoderOutputMediaType.SetGUID(Attributes.MF_MT_SUBTYPE, registerTypeInfo.guidSubtype);
				decoder.SetOutputType(0, mfDecoderOutputMediaType, 0);
				// The requested type is released and replaced by the type the decoder reports as
				// current, since that is what it will actually produce.
				System.Runtime.InteropServices.Marshal.ReleaseComObject(mfDecoderOutputMediaType);
				mfDecoderOutputMediaType = null;

				// Update our knowledge about the decoder output type
				decoder.GetOutputCurrentType(0, out mfDecoderOutputMediaType);
				// This first call decides the buffer size and the converter before any data flows.
				updateOutputType(ref mfDecoderOutputMediaType, ref mfConverterOutputMediaType);

				// Ready for streaming
				decoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_FLUSH, IntPtr.Zero);
				// Begin-streaming and start-of-stream follow the flush. IsUsable becomes true only
				// when every step above completed without an exception.
				decoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_BEGIN_STREAMING, IntPtr.Zero);
				decoder.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_START_OF_STREAM, IntPtr.Zero);
				IsUsable = true;
			}
			catch (Exception e)
			{
				Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
			}
			finally
			{
				// pClsIds is freed with FreeCoTaskMem because MFTEnumEx allocates that array with
				// the COM task allocator.
				if (mfInputMediaType != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfInputMediaType);
				
				if (mfDecoderOutputMediaType != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfDecoderOutputMediaType);
				
				if (mfConverterOutputMediaType != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mfConverterOutputMediaType);
				
				if (pClsIds != IntPtr.Zero)
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pClsIds);
			}
		}
		
		/// <summary>
		/// Rebuilds decoderOutputMediaType from the decoder's MF type, then sizes the output buffer
		/// and decides whether a converter is needed. It also rebuilds OutputMediaType. Called from
		/// createDecoder and on every stream change. mfConverterOutputMediaType is reassigned
		/// through ref, so the caller's finally releases the last type it holds.
		/// </summary>
		private void updateOutputType(ref IMFMediaType mfDecoderOutputMediaType,
		                              ref IMFMediaType mfConverterOutputMediaType)
		{
			decoderOutputMediaType = new MediaType();
			decoderOutputMediaType.FromIMFMediaType(mfDecoderOutputMediaType);

			// Check if we need to add a converter
			bool converterNeeded = false;
			switch (decoderOutputMediaType.ContentType)
			{
				// The buffer holds one second of 16-bit samples at the larger rate and channel
				// count. For example, 48000 Hz stereo with a desired 44100 Hz mono gives 48000*2*2
				// = 192,000 bytes. When the rate or channel count is zero, the product is zero and
				// the fallback size is used. A converter is needed only when a desired field is
				// set (not zero or None) and differs from the decoder's value.
				case ContentType.Audio:
					// Prepare output buffer size
					if (desiredOutputMediaType != null)
						outputBufferSize = Math.Max(decoderOutputMediaType.SampleRate, desiredOutputMediaType.SampleRate) *
							               Math.Max(decoderOutputMediaType.Channels, desiredOutputMediaType.Channels) * 2;
					else
						outputBufferSize = decoderOutputMediaType.SampleRate * decoderOutputMediaType.Channels * 2;
					if (outputBufferSize == 0)
						outputBufferSize = 102400;

					// Decide if we need a converter
					converterNeeded = ((desiredOutputMediaType != null) &&
					                   ((desiredOutputMediaType.SampleFormat != SampleFormat.None && desiredOutputMediaType.SampleFormat != decoderOutputMediaType.SampleFormat) ||
					                   (desiredOutputMediaType.SampleRate != 0 && desiredOutputMediaType.SampleRate != decoderOutputMediaType.SampleRate) ||
					                   (desiredOutputMediaType.Channels != 0 && desiredOutputMediaType.Channels != decoderOutputMediaType.Channels)));
					break;
					
				// Four bytes per pixel at the larger size are reserved. For example, decoder
				// 1280x720 and desired 1920x1080 give 1920*1080*4 = 8,294,400 bytes. A desired
				// type whose fields are all zero or None adds no converter.
				case ContentType.Video:
					// Prepare output buffer size
					if (desiredOutputMediaType != null)
						outputBufferSize = Math.Max(decoderOutputMediaType.Width, desiredOutputMediaType.Width) *
							               Math.Max(decoderOutputMediaType.Height, desiredOutputMediaType.Height) * 4;
					else
						outputBufferSize = decoderOutputMediaType.Width * decoderOutputMediaType.Height * 4;
					if (outputBufferSize == 0)
						outputBufferSize = 1048576;

					// Decide if we need a converter
					converterNeeded = ((desiredOutputMediaType != null) &&
					                   ((desiredOutputMediaType.PixelFormat != PixelFormat.None && desiredOutputMediaType.PixelFormat != decoderOutputMediaType.PixelFormat) ||
					                   (desiredOutputMediaType.Width != 0 && desiredOutputMediaType.Width != decoderOutputMediaType.Width) ||
					                   (desiredOutputMediaType.Height != 0 && desiredOutputMediaType.Height != decoderOutputMediaType.Height)));
					break;
			}
			
			// Set final output type to the decoder output type
			OutputMediaType = decoderOutputMediaType.Clone();
			// OutputMediaType starts as a copy of the decoder output. Below, only the fields the
			// converter changes are overridden.
			OutputMediaTypeDirty = true;

			// The decoder output already matches, so any converter for an earlier format is released
			if (!converterNeeded && converter != null)
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(converter);
				converter = null;
			}

			if (converterNeeded)
			{
				// Try to release previous converter
				if (converter != null)
				{
					// The old converter is replaced rather than reused, so the new one is
					// configured from scratch for the new decoder type.
					System.Runtime.InteropServices.Marshal.ReleaseComObject(converter);
					converter = null;
				}

				switch (decoderOutputMediaType.ContentType)
				{
					// Only the desired audio fields that are set override the decoder values; the
					// resampler handles any mix of rate, channel and sample-format changes.
					case ContentType.Audio:
						// Set that parameter from desiredOutputMediaType if not None
						if (desiredOutputMediaType.SampleFormat != SampleFormat.None)
							OutputMediaType.SampleFormat = desiredOutputMediaType.SampleFormat;
						
						// Set that parameter from desiredOutputMediaType if not 0
						if (desiredOutputMediaType.SampleRate != 0)
							OutputMediaType.SampleRate = desiredOutputMediaType.SampleRate;
						
						// Set that parameter from desiredOutputMediaType if not 0
						if (desiredOutputMediaType.Channels != 0)
							OutputMediaType.Channels = desiredOutputMediaType.Channels;
						
						converter = (IMFTransform)(object)new Transforms.CResamplerMediaObject();
						break;
						
					case ContentType.Video:
						// Set pixel format to desiredOutputMediaType pixel format if not None
						if (desiredOutputMediaType.PixelFormat != PixelFormat.None)
							OutputMediaType.PixelFormat = desiredOutputMediaType.PixelFormat;
						
						// A size change always uses the video processor transform. A
						// pixel-format-only change uses it on the "UWP" platform and
						// CColorConvertDMO elsewhere.
						if (desiredOutputMediaType.Width != 0 && desiredOutputMediaType.Width != decoderOutputMediaType.Width ||
						    desiredOutputMediaType.Height != 0 && desiredOutputMediaType.Height != decoderOutputMediaType.Height)
						{
							// Set width/height to desiredOutputMediaType values if not 0
							if (desiredOutputMediaType.Width != 0)
								OutputMediaType.Width = desiredOutputMediaType.Width;
							if (desiredOutputMediaType.Height != 0)
								OutputMediaType.Height = desiredOutputMediaType.Height;

							// Use VPMFT converter
							converter = (IMFTransform)(object)new Transforms.VideoProcessorMFT();
						}
						else if (Resolver.Current.GetPlatformId() == "UWP")
						{
							// Use VPMFT converter
							converter = (IMFTransform)(object)new Transforms.VideoProcessorMFT();
						}
						else
						{
							// Otherwise use CColorConvertDMO
							converter = (IMFTransform)(object)new Transforms.CColorConvertDMO();
						}
						break;
				}
				
				// Define the converter output type
				NativeMethods.MFCreateMediaType(out mfConverterOutputMediaType);
				// The converter's input is the decoder's current MF type, and its output is built
				// from OutputMediaType. The input is set before the output.
				OutputMediaType.ToIMFMediaType(mfConverterOutputMediaType);
				converter.SetInputType(0, mfDecoderOutputMediaType, 0);
				converter.SetOutputType(0, mfConverterOutputMediaType, 0);

				// Update OutputMediaType object, but keep actual desired Subtype
				System.Runtime.InteropServices.Marshal.ReleaseComObject(mfConverterOutputMediaType);
				// After the type is read back, OutputMediaType reflects what the converter
				// actually accepted.
				mfConverterOutputMediaType = null;
				converter.GetOutputCurrentType(0, out mfConverterOutputMediaType);
				OutputMediaType.FromIMFMediaType(mfConverterOutputMediaType);

				// The converter is started with the same message order as the decoder. The
				// first-sample flag is then reset for it.
				converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_FLUSH, IntPtr.Zero);
				converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_BEGIN_STREAMING, IntPtr.Zero);
				converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_START_OF_STREAM, IntPtr.Zero);
				
				// Reset the first converter sample flag whenever the converter is reset
				firstConverterSample = true;
			}
		}
		
		/// <summary>
		/// Feeds inputSample, which may be null, to the converter and pulls at most one output
		/// packet. A null input only tries to pull pending output. The caller keeps ownership of
		/// inputSample.
		/// </summary>
		private PacketBuffer convert(IMFSample inputSample)
		{
			if (disposed || converter == null)
				return null;

			IMFSample outputSample = null;
			IMFMediaBuffer mediaBuffer = null;
			PacketBuffer outputPacket = null;

			try
			{
				bool repeat = false;
				
				do
				{
					int result = 0;
					repeat = false;

					if (inputSample != null)
					{
						// MF_E_NOTACCEPTING means the converter still holds output. repeat is set
						// so that output is pulled first and the same input is offered again
						// afterwards.
						result = converter.ProcessInput(0, inputSample, 0);
						if (result != 0)
						{
							if (result == MF_E_NOTACCEPTING)
							{
								repeat = true;
								result = 0;
							}
							else
							{
								Log.ErrorFormat("ProcessInput error 0x{0:X}", result);
								return null;
							}
						}
						// The flag clears after any input attempt, so the early return below
						// happens only for a null-input call before the converter has received any
						// sample. For example, Read hitting need-more-input before the first
						// decoded frame gets null here.
						firstConverterSample = false;
					}
					
					// These converters need two input samples to result in their first output sample
					// If we get an empty result then let the calling method know we need more input
					if (firstConverterSample)
						return null;

					// Create sample and buffer
					MFT_OUTPUT_DATA_BUFFER[] outputDataBuffers = new MFT_OUTPUT_DATA_BUFFER[1];
					// Each attempt gets a new sample sized by outputBufferSize. A too-small result
					// from the converter falls into the logged error branch and does not grow the
					// buffer.
					NativeMethods.MFCreateSample(out outputSample);
					NativeMethods.MFCreateMemoryBuffer (outputBufferSize, out mediaBuffer);
					outputSample.AddBuffer(mediaBuffer);
					outputDataBuffers[0].pSample = outputSample;
					_MFT_PROCESS_OUTPUT_STATUS processOutputStatus;
					result = converter.ProcessOutput(0, 1, outputDataBuffers, out processOutputStatus);
					
					if (result == 0)
					{
						// The loop ends after the first successful output. If the input was
						// refused earlier, it is offered again, and a second refusal is only
						// logged.
						outputPacket = outputSample.FromIMFSample();
						outputPacket.KeyFrame = outputPacket.CleanPoint = true;
						// Offer the refused input again now that pending output has been pulled
						if (repeat)
						{
							result = converter.ProcessInput(0, inputSample, 0);
							if (result != 0)
								Log.ErrorFormat("ProcessInput error 0x{0:X}", result);
						}
						break;
					}
					else
					{
						// Repeat operation if more data is expected
						if (result == MF_E_TRANSFORM_NEED_MORE_INPUT)
						{
							// While draining, a converter that needs more input gets
							// END_STREAMING. E_INVALIDARG is the only other code that is not
							// logged.
							if (draining)
								converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_NOTIFY_END_STREAMING, IntPtr.Zero);
						}
						else if (result != E_INVALIDARG)
							Log.ErrorFormat("ProcessOutput failed 0x{0:X}", (uint)result);
						
						// Release converter input sample and clear media buffer
						if (repeat)
						{
							// When input was refused and no output came out, the converter is
							// flushed to drop its pending data, and the loop offers the same input
							// again.
							if (mediaBuffer != null)
								System.Runtime.InteropServices.Marshal.ReleaseComObject(mediaBuffer);
							
							if (outputSample != null)
							{
								outputSample.RemoveAllBuffers();
								System.Runtime.InteropServices.Marshal.ReleaseComObject(outputSample);
							}

							converter.ProcessMessage(MFT_MESSAGE_TYPE.MFT_MESSAGE_COMMAND_FLUSH, IntPtr.Zero);
						}
					}
				} while (repeat);
			}
			catch (Exception e)
			{
				Log.ErrorFormat("Unexpected exception: {0}\n{1}", e.Message, e.StackTrace);
			}
			finally
			{
				// Only the output sample and buffer created here are released.
				if (mediaBuffer != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(mediaBuffer);
				
				if (outputSample != null)
				{
					outputSample.RemoveAllBuffers();
					System.Runtime.InteropServices.Marshal.ReleaseComObject(outputSample);
				}
			}
			
			// Null here means the converter produced nothing, or an exception was logged.
			return outputPacket;
		}

		/// <summary>
		/// Version passed to MFStartup, together with the full-startup flag below.
		/// </summary>
		private const int MF_VERSION = 0x00020070;
		private const int MFSTARTUP_FULL = 0;
		/// <summary>
		/// HRESULT codes compared with the int results of transform calls; unchecked lets values
		/// with the high bit set fit into int.
		/// </summary>
		private const int MF_E_TRANSFORM_NEED_MORE_INPUT = unchecked((int)0xC00D6D72);
		private const int MF_E_TRANSFORM_STREAM_CHANGE = unchecked((int)0xC00D6D61);
		private const int MF_E_BUFFERTOOSMALL = unchecked((int)0xC00D36B1);
		private const int MF_E_NOTACCEPTING = unchecked((int)0xC00D36B5);
		private const int E_INVALIDARG = unchecked((int)0x80070057);

		private MediaType inputMediaType;
		private MediaType desiredOutputMediaType;
		/// <summary>
		/// Size in bytes of each output buffer. It is set by updateOutputType and doubled by Read
		/// when the decoder reports the buffer too small.
		/// </summary>
		private int outputBufferSize;
		private IMFTransform decoder;
		private IMFTransform converter;
		private bool disposed;
		private bool draining;
		/// <summary>
		/// True until the converter receives its first sample, and reset to true whenever a new
		/// converter is set up.
		/// </summary>
		private bool firstConverterSample = true;
		/// <summary>
		/// Format the decoder currently produces, rebuilt on each stream change; it is the
		/// converter's input format.
		/// </summary>
		private MediaType decoderOutputMediaType;
		/// <summary>
		/// Ordered list of preferred decoder output subtypes: the first entry with any matching
		/// decoder wins, and its GUID becomes the decoder's output subtype.
		/// </summary>
		private static readonly Guid[] SupportedVideoSubtypes = new Guid[] {
			VideoSubtypes.MFVideoFormat_YV12,
			VideoSubtypes.MFVideoFormat_NV12,
			VideoSubtypes.MFVideoFormat_YUY2,
			VideoSubtypes.MFVideoFormat_RGB32,
			VideoSubtypes.MFVideoFormat_I420,
			VideoSubtypes.MFVideoFormat_IYUV,
			VideoSubtypes.MFVideoFormat_RGB24,
			VideoSubtypes.MFVideoFormat_ARGB32,
			VideoSubtypes.MFVideoFormat_AYUV,
			VideoSubtypes.MFVideoFormat_YVYU,
			VideoSubtypes.MFVideoFormat_YVU9,
			VideoSubtypes.MFVideoFormat_UYVY,
			VideoSubtypes.MFVideoFormat_NV11,
			VideoSubtypes.MFVideoFormat_Y210,
			VideoSubtypes.MFVideoFormat_Y216,
			VideoSubtypes.MFVideoFormat_Y410,
			VideoSubtypes.MFVideoFormat_Y416,
			VideoSubtypes.MFVideoFormat_Y41P,
			VideoSubtypes.MFVideoFormat_Y41T,
			VideoSubtypes.MFVideoFormat_Y42T,
			VideoSubtypes.MFVideoFormat_P210,
			VideoSubtypes.MFVideoFormat_P216,
			VideoSubtypes.MFVideoFormat_P010,
			VideoSubtypes.MFVideoFormat_P016,
			VideoSubtypes.MFVideoFormat_v210,
			VideoSubtypes.MFVideoFormat_v216,
			VideoSubtypes.MFVideoFormat_v410
		};
		/// <summary>
		/// PCM is tried before Float, so a decoder offering PCM output is chosen first.
		/// </summary>
		private static readonly Guid[] SupportedAudioSubtypes = new Guid[] {
			AudioSubtypes.MFAudioFormat_PCM,
			AudioSubtypes.MFAudioFormat_Float
		};
	}
}
