/*
 * Reads a media file through the Media Foundation source reader and pushes its samples to event
 * handlers. Open creates a reader, probes how many streams the file has, records their native
 * media types and raises NewStream for each. Start launches a pool task that creates its own
 * reader and loops, copying each sample into a packet and raising NewSample. The loop runs until
 * end of stream, a read failure or Stop. Stop clears the running flag and waits for that task to
 * set finished, then releases the reader; AddRef and Release share lifetime, and the object's own
 * monitor guards state changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using VAST.Common;
using VAST.Media;

namespace VAST.MediaFoundation
{
	public class FileSource : IMediaSource
	{
		#region Private Data members
		/// <summary>
		/// Native media types in reader stream order, so a sample's stream index selects its entry
		/// here.
		/// </summary>
		private List<MediaType> streams = new List<MediaType>();
		private DateTime started = DateTime.Now;

		/// <summary>
		/// Dispose refuses while this is above zero, and Stop does nothing while it is above one.
		/// </summary>
		private int refCount = 0;
		private string uri = null;
		private volatile bool disposed = false;
		/// <summary>
		/// Volatile because the push task reads it without the lock on each loop pass.
		/// </summary>
		private volatile MediaState state = MediaState.NotReady;

		/// <summary>
		/// Set by Open for probing; whichever of the push task, Stop or Dispose releases it also
		/// nulls it, so later callers skip it.
		/// </summary>
		private IMFSourceReader reader;
		/// <summary>
		/// Cleared by Stop; the push loop ends after its current read returns.
		/// </summary>
		private volatile bool running = false;
		/// <summary>
		/// Set by the push task as its last step, also when it fails to create its reader; Stop
		/// polls it.
		/// </summary>
		private volatile bool finished = false;

		private Task thread;
		#endregion

		#region Construction/destruction
		public FileSource()
		{
			UniqueId = Guid.NewGuid();
		}

		~FileSource()
		{
			try
			{
				// Dispose throws while references remain; an exception escaping a finalizer would
				// end the process.
				Dispose();
			}
			catch (InvalidOperationException)
			{
			}
		}

		/// <summary>
		/// Dispose pattern implementation.
		/// </summary>
		public void Dispose()
		{
			lock (this)
			{
				if (!disposed)
				{
					if (refCount > 0)
					{
						throw new InvalidOperationException("Object can't be disposed if reference count is not zero");
					}

					Stop();

					if (reader != null)
					{
						Marshal.ReleaseComObject(reader);
						reader = null;
					}
					disposed = true;
				}
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Error event
		/// </summary>
		public event EventHandler<ErrorEventArgs> Error;

		/// <summary>
		/// Event for new stream creation
		/// </summary>
		public event EventHandler<NewStreamEventArgs> NewStream;

		/// <summary>
		/// Event for new sample reception
		/// </summary>
		public event EventHandler<NewSampleEventArgs> NewSample;

		/// <summary>
		/// State change event
		/// </summary>
		public event EventHandler<MediaState> StateChanged;
		#endregion

		#region Public properties
		/// <summary>
		/// Unique source ID
		/// </summary>
		public Guid UniqueId { get; set; }

		/// <summary>
		/// Number of streams
		/// </summary>
		public int StreamCount => streams.Count;

		/// <summary>
		/// Current state
		/// </summary>
		public MediaState State
		{
			get { return state; }
			private set
			{
				if (state != value)
				{
					state = value;

					if (StateChanged != null)
					{
						var newState = value;
						// Handlers run on a pool thread with the captured value, so setters under
						// the lock never wait on them; two quick changes may reach handlers in
						// either order.
						_ = Task.Run(() =>
						{
							StateChanged?.Invoke(this, newState);
						});
					}
				}
			}
		}

		/// <summary>
		/// Is network source?
		/// </summary>
		public bool IsNetworkSource => false;

		/// <summary>
		/// Source URI
		/// </summary>
		public string Uri
		{
			get { return uri; }
			set
			{
				lock (this)
				{
					// Once Open runs the state leaves NotReady, so the URI is fixed from then on.
					if (State != MediaState.NotReady)
					{
						throw new Exception("Value can't be changed after the start");
					}

					uri = value;
				}
			}
		}

		/// <summary>
		/// Is object disposed?
		/// </summary>
		public bool IsDisposed => disposed;
		#endregion

		#region Public methods
		/// <summary>
		/// Add reference
		/// </summary>
		public void AddRef()
		{
			lock (this)
			{
				refCount++;
			}
		}

		/// <summary>
		/// Release reference
		/// </summary>
		public void Release()
		{
			lock (this)
			{
				// Reaching zero disposes; the monitor is reentrant, so Dispose's lock succeeds
				// here.
				if (--refCount == 0)
				{
					Dispose();
				}
			}
		}

		/// <summary>
		/// Open media source and read characteristics
		/// </summary>
		public void Open()
		{
			lock (this)
			{
				// Open acts only from NotReady; later calls return without reopening.
				if (State != MediaState.NotReady)
				{
					return;
				}

				if (string.IsNullOrWhiteSpace(uri))
				{
					throw new ArgumentException("URI is not set");
				}

				Log.DebugFormat("Opening file source {0}...", uri);

				// NewStream handlers run synchronously inside this call while the lock is held.
				createReader();
				State = MediaState.Opened;
			}
		}

		/// <summary>
		/// Start reading streams
		/// </summary>
		public void Start()
		{
			lock (this)
			{
				// Relies on MediaState order: Started and any state declared after it count as
				// already started.
				if (State >= MediaState.Started)
				{
					return;
				}

				Log.DebugFormat("Starting reading...");

				if (reader == null)
				{
					throw new Exception("File not ready");
				}
				if (streams == null || streams.Count == 0)
				{
					throw new ArgumentException("No media streams specified");
				}

				running = true;
				finished = false;
				thread = Task.Run(() => { pushThread(); });

				State = MediaState.Started;

				Log.DebugFormat("Reading started");
			}
		}

		/// <summary>
		/// Stop reading streams
		/// </summary>
		public void Stop()
		{
			lock (this)
			{
				// With more than one reference held, Stop returns and the source keeps running for
				// the other holders.
				if (refCount > 1)
				{
					return;

				}

				Log.DebugFormat("Stopping reading...");

				running = false;

				if (thread != null)
				{
					// This waits for the push task to set `finished`. The lock is released while
					// waiting, and no wait is made when called from the push task itself.
					var pushTask = thread;
					while (!finished && Task.CurrentId != pushTask.Id)
					{
						System.Threading.Monitor.Wait(this, 1);
					}

					thread = null;
				}

				if (reader != null)
				{
					Marshal.ReleaseComObject(reader);
					reader = null;
				}

				State = MediaState.Stopped;

				Log.DebugFormat("Reading stopped");
			}
		}

		/// <summary>
		/// Get stream media type
		/// </summary>
		/// <param name="streamIndex">Stream index</param>
		/// <returns></returns>
		public MediaType GetMediaType(int streamIndex)
		{
			// Indexes at or past the stream count give null; a copy keeps callers from changing
			// the stored type.
			if (streamIndex >= streams.Count)
			{
				return null;
			}

			return streams[streamIndex].Clone();
		}

		/// <summary>
		/// Discard streams
		/// </summary>
		/// <param name="values">Dictionary of stream index/discarding flag elements</param>
		public void Discard(Dictionary<int, bool> values)
		{
			throw new NotSupportedException("Discarding streams is not supported");
		}

		/// <summary>
		/// Set desired output format
		/// </summary>
		/// <param name="streamIndex">Stream index</param>
		/// <param name="mediaType">Media type</param>
		public void SetDesiredOutputType(int streamIndex, MediaType mediaType)
		{
			throw new NotSupportedException("Setting desired output type is not supported");
		}
		#endregion

		#region Private methods
		private void pushThread()
		{
			Log.DebugFormat("Push thread started");
			// The probing reader from Open is released; this task creates, owns and finally
			// releases its own reader.
			if (reader != null)
			{
				Marshal.ReleaseComObject(reader);
				reader = null;
			}

			IMFSourceReader pReader = null;

			try
			{
				NativeMethods.MFCreateSourceReaderFromURL(uri, null, out pReader);
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("Failed to create thread reader: {0}\n{1}", ex.Message, ex.StackTrace);
				finished = true;
				raiseError("Failed to create file reader", true);
				return;
			}

			// open loop
			while (running && state != MediaState.Error)
			{
				int streamIndex = 0;
				var flags = MF_SOURCE_READER_FLAG.None;
				long timestamp = 0;
				IMFSample pSample = null;
				bool isEof = false;

				try
				{
					// Blocks until any selected stream has a sample; timestamp is in
					// 100-nanosecond units.
					pReader.ReadSample(MFGlobal.MF_SOURCE_READER_ANY_STREAM, 0, out streamIndex, out flags, out timestamp, out pSample);

					if (flags.HasFlag(MF_SOURCE_READER_FLAG.MF_SOURCE_READERF_ENDOFSTREAM))
					{
						Log.DebugFormat("EOS, exiting");
						isEof = true;
					}
				}
				catch (Exception ex)
				{
					Log.DebugFormat("Read exception {0}, exiting",ex.ToString());
					// A read failure is handled like end of stream.
					isEof = true;
				}

				// ReadSample may return no sample for some flags; those and indexes outside the
				// probed list are skipped but still released below.
				if (isEof == false && pSample != null && streamIndex < streams.Count)
				{
					var mediaType = streams[streamIndex];
					IMFMediaBuffer pBuffer = null;
					PacketBuffer packet = null;

					try
					{
						pSample.ConvertToContiguousBuffer(out pBuffer);

						// Lock buffer and copy
						IntPtr pBuf;
						int maxLen, curLen;
						// Only curLen, the valid length, is copied: a 4096-byte buffer holding
						// 1500 bytes yields a 1500-byte packet.
						pBuffer.Lock(out pBuf, out maxLen, out curLen);

						packet = MediaGlobal.LockBuffer(curLen);
						Marshal.Copy(pBuf, packet.Buffer, 0, curLen);
						pBuffer.Unlock();

						packet.ActualSize = curLen;
						// The reader gives one time per sample, so decode and presentation times
						// are set equal.
						packet.Dts = packet.Pts = timestamp;
						packet.StreamIndex = streamIndex;

						if (mediaType.ContentType == ContentType.Video)
						{
							int isKeyFrame = 0;
							// Any nonzero clean-point value marks a video key frame; other content
							// is always marked key.
							pSample.GetUINT32(Attributes.MFSampleExtension_CleanPoint, out isKeyFrame);
							packet.KeyFrame = packet.CleanPoint = (isKeyFrame != 0);
						}
						else
						{
							packet.KeyFrame = packet.CleanPoint = true;
						}

					}
					catch (Exception ex)
					{
						// An exception after ActualSize was set still lets the packet be delivered
						// below with the fields filled so far.
						Log.ErrorFormat("Unexpected exception: {0}\n{1}", ex.Message, ex.StackTrace);
					}
					finally
					{
						if (pBuffer != null)
						{
							Marshal.ReleaseComObject(pBuffer);
						}
					}

					try
					{
						if (packet != null && packet.ActualSize > 0)
						{
							// Handlers run synchronously on the push task, so slow handlers slow
							// reading.
							NewSample?.Invoke(this, new NewSampleEventArgs()
							{
								Sample = packet
							});
						}
					}
					catch (Exception ex)
					{
						Log.ErrorFormat("Unexpected exception: {0}\n{1}", ex.Message, ex.StackTrace);
					}
					finally
					{
						// Released once handlers return, whether or not they threw.
						packet?.Release();
					}
				}

				if (pSample != null)
				{
					// Every sample is emptied and released each pass, skipped ones included.
					pSample.RemoveAllBuffers();
					Marshal.ReleaseComObject(pSample);
					pSample = null;
				}

				if (isEof == true)
				{
					// End of stream sets Stopped on its own; Stop still clears the task and reader
					// fields.
					State = MediaState.Stopped;
					break;
				}
			}

			if (pReader != null)
			{
				Marshal.ReleaseComObject(pReader);
			}
			Log.DebugFormat("Push thread finished");
			finished = true;
		}

		private void createReader()
		{
			NativeMethods.MFCreateSourceReaderFromURL(uri, null, out reader);

			int i = 0;
			while (true)
			{
				// This is the best way I could find to determine real number of streams in the file.
				try
				{
					// Indexes are selected from zero until the reader throws: a file with video
					// and audio accepts 0 and 1 and fails at 2, giving two entries.
					reader.SetStreamSelection(i, true);
				}
				catch
				{
					break;
				}

				MediaType mediaType = new MediaType();
				IMFMediaType pType = null;
				try
				{
					reader.GetNativeMediaType(i, 0, out pType);
					// If the native type can't be read or converted, an unfilled MediaType is
					// still added so positions stay aligned with stream indexes.
					mediaType.FromIMFMediaType(pType);
				}
				catch (Exception ex)
				{
					Log.DebugFormat("Unexpected exception {0}", ex.ToString());
				}
				finally
				{
					if (pType != null)
					{
						Marshal.ReleaseComObject(pType);
					}
				}

				streams.Add(mediaType);

				i++;
			}

			if (NewStream != null)
			{
				int index = 0;
				foreach (var mediaType in streams)
				{
					// Each stream is announced with its index and the total, e.g. StreamIndex 0
					// and 1 with StreamCount 2.
					NewStream.Invoke(this, new NewStreamEventArgs()
					{
						MediaType = mediaType,
						StreamIndex = index++,
						StreamCount = streams.Count
					});
				}
			}
		}

		private void raiseError(string errorDescription, bool isCritical)
		{
			if (Error != null)
			{
				// Handlers run on a pool thread, so the push task does not wait on them.
				_ = Task.Run(() =>
				{
					Error?.Invoke(this, new ErrorEventArgs()
					{
						ErrorDescription = errorDescription,
						IsCritical = isCritical
					});
				});
			}
		}
		#endregion
	}
}
