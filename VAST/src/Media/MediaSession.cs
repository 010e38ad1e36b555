/*
 * Connects a set of media sources to a set of sinks through one background loop, mainThread. The
 * loop opens every source, waits until all report Started, gives each source stream a session-wide
 * index, starts the sinks, and then forwards samples. Source callbacks only queue samples in
 * sourceSamples, and the loop drains that queue. A single-permit semaphore guards the source and
 * sink tables, the state and the buffer, and every path acquires it without blocking.
 * StartBuffering runs the same loop but keeps a rolling buffer that starts at a keyframe, in
 * memory or in per-keyframe files. A later Start flushes that buffer to the sinks one keyframe
 * group at a time before switching to Running. Open and capture timeouts, or repeated sink
 * failures, move the session to Error and raise the Error event.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using VAST.Common;

namespace VAST.Media
{
	/// <summary>
	/// Sources and sinks must be added while the session is not running. Stop or Dispose must be
	/// used to end the background loop.
	/// </summary>
	public class MediaSession : IDisposable
	{
		#region Internal data structures

		/// <summary>
		/// Per-source bookkeeping. StreamIndexMap and MediaTypes are indexed by the source's own
		/// stream index and filled in the SourcesReady step; LastUpdated feeds the open and
		/// no-capture timeouts.
		/// </summary>
		protected class MediaSourceState
		{
			public MediaSourceState(IMediaSource mediaSource)
			{
				MediaSource = mediaSource;
				StreamIndexMap = new List<int>();
				MediaTypes = new List<MediaType>();
				LastUpdated = DateTime.MinValue;
			}

			public IMediaSource MediaSource { get; set; }
			public List<int> StreamIndexMap { get; set; }
			public List<MediaType> MediaTypes { get; set; }
			public DateTime LastUpdated { get; set; }
		};

		/// <summary>
		/// IsStarted is set only by onStartSink, and only started sinks receive samples.
		/// </summary>
		protected class MediaSinkState
		{
			public MediaSinkState(IMediaSink mediaSink)
			{
				MediaSink = mediaSink;
				LastUpdated = DateTime.MinValue;
			}

			public IMediaSink MediaSink { get; set; }
			public bool IsStarted { get; set; }
			public DateTime LastUpdated { get; set; }
		}

		/// <summary>
		/// NewSample compares states with "&lt;", so this declaration order is relied on. The loop
		/// moves StartingSources to SourcesReady, then to Buffering or Running; Buffering becomes
		/// Running once writeBuffer empties the queue.
		/// </summary>
		protected enum State
		{
			Stopped,
			StartingSources,
			SourcesReady,
			Buffering,
			Running,
			Error
		};

		public enum BufferingType
		{
			None,
			Memory,
			Disk
		};

		/// <summary>
		/// In memory mode Sample holds the packet. In disk mode Sample stays null and FilePath,
		/// Offset and Length locate the packet inside its keyframe file. Id comes from
		/// bufferSampleCounter and increases with each buffered sample.
		/// </summary>
		protected class BufferSample
		{
			public long Id { get; set; }
			public PacketBuffer Sample { get; set; }
			public string FilePath { get; set; }
			public long Offset { get; set; }
			public int Length { get; set; }
		};

		#endregion

		/// <summary>
		/// running is cleared by Stop and ends the loop; finished is set by mainThread as it exits,
		/// and Stop waits on it.
		/// </summary>
		private volatile bool running = false;
		/// <summary>
		/// Stays false while the session only buffers, so the loop enters Buffering; Start sets it
		/// so the buffer is flushed and trimming stops.
		/// </summary>
		protected volatile bool startCalled = false;
		private volatile bool finished = false;
		private volatile State state = State.Stopped;
		private Task thread = null;

		private Guid sessionId = Guid.NewGuid();

		private int streamIndexCounter = 0;
		private bool allSinksOpened = false;
		/// <summary>
		/// Session index of the first video stream, or else the first audio stream. Its keyframes
		/// delimit buffer groups.
		/// </summary>
		private int anchorStreamIndex = 0;
		/// <summary>
		/// Buffer length in ticks, compared against buffered timestamp spans when trimming.
		/// </summary>
		private long bufferDuration = 0;

		private BufferingType bufferingType = BufferingType.None;
		private long bufferSampleCounter = 0;
		private Queue<BufferSample> bufferingQueue = new Queue<BufferSample>();
		private long bufferLastTimestamp = 0;
		/// <summary>
		/// One entry per buffered anchor keyframe, oldest first: timestamp, Id of that keyframe's
		/// BufferSample, and file path (null in memory mode).
		/// </summary>
		private List<Tuple<long, long, string>> bufferKeyframes = new List<Tuple<long, long, string>>();
		private string sessionBufferFolder = null;
		private FileStream bufferFile = null;
		/// <summary>
		/// long.MinValue means unset; the first buffered sample's Pts becomes the base, so buffered
		/// timestamps start at zero.
		/// </summary>
		private long bufferBaseTimestamp = long.MinValue;

		/// <summary>
		/// Set when an interactive source plays at double.MaxValue. It throttles NewSample and cuts
		/// the loop delay to 1 ms.
		/// </summary>
		private volatile bool isMaximumPlaybackSpeed = false;

		/// <summary>
		/// Filled by source callbacks and drained by processSourceSamples under its own lock rather
		/// than sem. Each queued buffer carries one extra reference.
		/// </summary>
		private Queue<Tuple<object, PacketBuffer>> sourceSamples = new Queue<Tuple<object, PacketBuffer>>();
		private string errorDescription = string.Empty;

		protected readonly TimeSpan DefaultLocalSourceOpenTimeout = TimeSpan.FromSeconds(10);
		protected readonly TimeSpan DefaultNetworkSourceOpenTimeout = TimeSpan.FromSeconds(60);
		protected readonly TimeSpan DefaultLocalSinkOpenTimeout = TimeSpan.FromSeconds(1);
		protected readonly TimeSpan DefaultNetworkSinkOpenTimeout = TimeSpan.FromSeconds(60);
		protected readonly TimeSpan DefaultLocalNoCaptureTimeout = TimeSpan.FromSeconds(10);
		protected readonly TimeSpan DefaultNetworkNoCaptureTimeout = TimeSpan.FromSeconds(60);

		private int consecutiveSampleErrors = 0;
		/// <summary>
		/// Single permit. Callbacks and the loop poll it with WaitOne(0) so they can give up when
		/// the session stops instead of blocking on Stop, which holds it.
		/// </summary>
		private Semaphore sem = new Semaphore(1, 1);
		protected Hashtable sources = new Hashtable();
		private Hashtable sinks = new Hashtable();

		/// <summary>
		/// Limits checkTimeouts to one pass per second.
		/// </summary>
		private DateTime lastTimeoutChecked = DateTime.Now;

		public event EventHandler<ErrorEventArgs> Error;

		/// <summary>
		/// When null, the timeouts fall back to the network or local defaults above, chosen per
		/// source or sink.
		/// </summary>
		public TimeSpan? SourceOpenTimeout { get; set; }
		public TimeSpan? SinkOpenTimeout { get; set; }
		public TimeSpan? NoCaptureTimeout { get; set; }

		public bool IsDrained
		{
			get
			{
				lock (sourceSamples)
				{
					// Read under the same lock used for enqueueing and dequeueing.
					return (sourceSamples.Count == 0);
				}
			}
		}

		public MediaSession()
		{
			// The folder is named after the session's own Guid, so each session writes its disk
			// buffer to its own directory.
			sessionBufferFolder = Path.Combine(SpecialFolderHelper.GetPath(SpecialFolder.UserSpecificApplicationData), "buffer", sessionId.ToString());
		}

		public void Dispose()
		{
			// Stop runs first so the loop has exited and all handlers are detached before sources
			// are released and sinks disposed. Release balances the AddRef taken in AddSource.
			Stop();

			foreach (MediaSourceState state in sources.Values)
			{
				state.MediaSource.Release();
			}

			foreach (MediaSinkState state in sinks.Values)
			{
				state.MediaSink.Dispose();
			}

			sources.Clear();
			sinks.Clear();

			cleanupBuffer();
		}

		/// <summary>
		/// The Hashtable is keyed by the source object, so adding the same source twice throws from
		/// Hashtable.Add.
		/// </summary>
		public void AddSource(IMediaSource source)
		{
			sem.WaitOne();

			try
			{
				if (running) { throw new Exception("Source can't be added in running state"); }
				sources.Add(source, new MediaSourceState(source));
				source.AddRef();
				Log.DebugFormat("Added source {0}", source.GetType().ToString());
			}
			finally
			{
				sem.Release();
			}
		}

		public void AddSink(IMediaSink sink)
		{
			sem.WaitOne();

			try
			{
				if (running) { throw new Exception("Sink can't be added in running state"); }
				sinks.Add(sink, new MediaSinkState(sink));
				Log.DebugFormat("Added sink {0}", sink.GetType().ToString());
			}
			finally
			{
				sem.Release();
			}
		}

		/// <summary>
		/// Start buffering
		/// </summary>
		/// <param name="durationSec"> Duration of the buffer in seconds</param>
		/// <param name="bufferingType"> Memory or disk</param>
        public void StartBuffering(Int32 durationSec, BufferingType bufferingType)
		{
			Log.DebugFormat("Starting buffering");

			sem.WaitOne();

			try
			{
				// A call while already running is ignored, including a repeated buffering request.
				if (running) { return; }
				if (durationSec <= 0) { throw new ArgumentOutOfRangeException(); }
				if (bufferingType == BufferingType.None) { throw new ArgumentOutOfRangeException(); }

				// For example, 30 seconds becomes 30 × 10,000,000 = 300,000,000 ticks.
				bufferDuration = (long)durationSec * TimeSpan.TicksPerSecond;
				this.bufferingType = bufferingType;
				// startCalled is left as is, so unless Start was called first the loop settles in
				// Buffering.
				running = true;
				finished = false;
				thread = Task.Run(() =>
				{
					mainThread();
				});
				Log.DebugFormat("Started buffering {0} seconds in {1}", durationSec, bufferingType);
			}
			finally
			{
				sem.Release();
			}
		}

		public void Start()
		{
			Log.DebugFormat("Starting media session");

			sem.WaitOne();

			try
			{
				// Start called second time when in buffering mode
				startCalled = true;

				// Session is already running
				if (running) { return; }

				// Reached only when StartBuffering was not used first; the loop then goes straight
				// to Running once sources are ready.
				running = true;
				finished = false;
				thread = Task.Run(() =>
				{
					mainThread();
				});
				Log.DebugFormat("Media session started");
			}
			finally
			{
				sem.Release();
			}
		}

		public void Stop()
		{
			Log.DebugFormat("Stopping media session");

			sem.WaitOne();

			try
			{
				if (!running) { return; }
				running = false;

				// sem stays held while waiting. The loop's and callbacks' WaitOne(0) attempts
				// therefore fail, they see running is false and return, and finished is set
				// without deadlock.
				if (thread != null)
				{
					while(!finished)
					{
						Task.Delay(1).Wait();
					}
					thread = null;
				}

				Log.DebugFormat("Media session thread finished");

				// Sources and sinks are stopped and unhooked here as well. This covers a loop that
				// returned early from an initialization exception before its own cleanup.
				foreach (MediaSourceState state in sources.Values)
				{
					state.MediaSource.Stop();
					state.MediaSource.NewStream -= IMediaSource_NewStream;
					state.MediaSource.NewSample -= IMediaSource_NewSample;
					state.MediaSource.StateChanged -= IMediaSource_StateChanged;
					state.MediaSource.Error -= IMediaSource_Error;
					state.StreamIndexMap.Clear();
					state.MediaTypes.Clear();
				}

				Log.DebugFormat("Sources stopped");

				foreach (MediaSinkState state in sinks.Values)
				{
					state.MediaSink.Stop();
					state.MediaSink.StateChanged -= IMediaSink_StateChanged;
					state.MediaSink.Error -= IMediaSink_Error;
					state.IsStarted = false;
				}

				Log.DebugFormat("Sinks stopped");

				// Releases the reference NewSample added to each sample still waiting.
				while (sourceSamples.Count > 0) { sourceSamples.Dequeue().Item2.Release(); }

				cleanupBuffer();

				// Reset so that the next start assigns stream indices from zero and checks sink
				// opening again.
				startCalled = false;
				allSinksOpened = false;
				streamIndexCounter = 0;
				state = State.Stopped;
				Log.DebugFormat("Media session Stopped");
			}
			finally
			{
				sem.Release();
			}
		}

		/// <summary>
		/// Registers every source stream with the sink under its session index, then starts it. The
		/// argument is true while only buffering. StreamIndexMap must already be filled, which
		/// holds from SourcesReady onward.
		/// </summary>
		protected virtual void onStartSink(MediaSinkState sink)
		{
			if (!sink.IsStarted)
			{
				Log.DebugFormat("Starting sink");

				foreach (MediaSourceState sState in sources.Values)
				{
					for (int i = 0; i < sState.MediaSource.StreamCount; ++i)
					{
						sink.MediaSink.AddStream(sState.StreamIndexMap[i], sState.MediaSource.GetMediaType(i));
					}
				}

				sink.MediaSink.Start(!startCalled);
				sink.IsStarted = true;
			}
		}

		private void IMediaSource_NewStream(object sender, NewStreamEventArgs e)
		{
			Log.DebugFormat("Got new stream {0}", e.MediaType.ToString());
		}

		private void IMediaSource_NewSample(object sender, NewSampleEventArgs e)
		{
			// Samples are dropped when stopped or in Error.
			if (!running || state == State.Error) { return; }

			if (isMaximumPlaybackSpeed)
			{
				// At maximum speed this blocks the source's callback thread, polling each
				// millisecond, until fewer than 100 samples are queued. The cap applies only once
				// Running, so startup and buffering are not throttled.
				while(true)
				{
					lock (sourceSamples)
					{
						if (state < State.Running || sourceSamples.Count < 100)
						{
							sourceSamples.Enqueue(new Tuple<object, PacketBuffer>(sender, e.Sample));
							// The extra reference keeps the buffer alive after the event returns;
							// processSourceSamples releases it.
							e.Sample.AddRef();
							return;
						}
					}

					Task.Delay(1).Wait();
				}
			}

			lock (sourceSamples)
			{
				sourceSamples.Enqueue(new Tuple<object, PacketBuffer>(sender, e.Sample));
				e.Sample.AddRef();
			}
		}

		private void IMediaSource_StateChanged(object sender, MediaState e)
		{
			// Polls for the permit and gives up if the session is stopping or failed, so a
			// callback never blocks on Stop.
			while (!sem.WaitOne(0))
			{
				if (!running || state == State.Error) { return; }
				Task.Delay(10).Wait();
			}

			try
			{
				if (!running || state == State.Error) { return; }

				switch (e)
				{
					case MediaState.Opened:
						IMediaSource source = sender as IMediaSource;

						// A source that reaches Opened asynchronously is started on a pool task,
						// so this callback returns without waiting for the start.
						Task.Run(() =>
						{
							source.Start();
						});

						break;
					case MediaState.Started:
						
						// Handles sources that start after mainThread's first pass. Inside the
						// loop below, state is the loop variable; outside it, state is the session
						// field.
						if (state == State.StartingSources)
						{
							bool ready = true;

							foreach (MediaSourceState state in sources.Values)
							{
								if (state.MediaSource.State != MediaState.Started)
								{
									ready = false;
									break;
								}
							}

							if (ready)
							{
								Log.DebugFormat("All sources ready");
								if (state == State.StartingSources) { state = State.SourcesReady; }
							}
						}

						break;
				}
			}
			catch (Exception exception)
			{
				Log.ErrorFormat("State changed exception {0}\n{1}", exception.ToString(), exception.StackTrace);
			}
			finally
			{
				sem.Release();
			}
		}

		private void IMediaSource_Error(object sender, ErrorEventArgs e)
		{
			// The event is raised on a pool task so subscribers run off the source's thread;
			// errors after stopping are ignored.
			if (running)
			{
				Task.Run(() =>
				{
					Error?.Invoke(this, e);
				});
			}
		}

		private void IMediaSink_StateChanged(object sender, MediaState e)
		{
			Log.DebugFormat("Sink state changed to {0}", e);

			while (!sem.WaitOne(0))
			{
				if (!running || state == State.Error) { return; }
				Task.Delay(10).Wait();
			}

			try
			{
				// Events from sinks not in this session are ignored.
				if (!sinks.ContainsKey(sender)) { return; }
				MediaSinkState state = sinks[sender] as MediaSinkState;

				if (e == MediaState.Opened)
				{
					state.LastUpdated = DateTime.Now;
					// Sinks opened before the sources were ready are started in the SourcesReady
					// step; this starts those that open later.
					if (this.state == State.Running || this.state == State.Buffering)
					{
						onStartSink(state);
					}
				}
			}
			catch (Exception exception)
			{
				Log.ErrorFormat("Sink state change exception {0}\n{1}", exception.ToString(), exception.StackTrace);
			}
			finally
			{
				sem.Release();
			}
		}

		private void IMediaSink_Error(object sender, ErrorEventArgs e)
		{
			if (running)
			{
				Task.Run(() =>
				{
					Error?.Invoke(this, e);
				});
			}
		}

		private void mainThread()
		{
			Log.DebugFormat("Media session thread started");

			// Set before taking the permit, so callbacks arriving during initialization see
			// StartingSources.
			state = State.StartingSources;

			while (!sem.WaitOne(0))
			{
				if (!running || state == State.Error)
				{
					finished = true;
					return;
				}
				Task.Delay(10).Wait();
			}

			try
			{
				bool ready = true;
				// Handlers are attached before Open so that events raised during Open are not
				// lost.
				foreach (MediaSourceState hmSource in sources.Values)
				{
					hmSource.LastUpdated = DateTime.Now;
					hmSource.MediaSource.NewStream += IMediaSource_NewStream;
					hmSource.MediaSource.NewSample += IMediaSource_NewSample;
					hmSource.MediaSource.StateChanged += IMediaSource_StateChanged;
					hmSource.MediaSource.Error += IMediaSource_Error;
					hmSource.MediaSource.Open();
					// A source that opens synchronously is started here; one that opens later is
					// started by IMediaSource_StateChanged.
					if (hmSource.MediaSource.State == MediaState.Opened)
					{
						hmSource.MediaSource.Start();
					}
					// ready stays true only if every source reached Started during this pass;
					// otherwise the Started callback moves to SourcesReady.
					if (hmSource.MediaSource.State != MediaState.Started) { ready = false; }

					if (hmSource.MediaSource is IInteractiveMediaSource && ((IInteractiveMediaSource)hmSource.MediaSource).PlaybackRate == double.MaxValue)
					{
						isMaximumPlaybackSpeed = true;
					}
				}

				foreach (MediaSinkState hmSink in sinks.Values)
				{
					hmSink.LastUpdated = DateTime.Now;
					hmSink.MediaSink.StateChanged += IMediaSink_StateChanged;
					hmSink.MediaSink.Error += IMediaSink_Error;
					// Sinks are only opened here; each is started by onStartSink once streams are
					// known.
					hmSink.MediaSink.Open();
				}

				if (ready)
				{
					Log.DebugFormat("All sources ready");
					state = State.SourcesReady;
				}
			}
			catch (Exception e)
			{
				Log.ErrorFormat("Source initialization exception {0}\n{1}", e.ToString(), e.StackTrace);
				// Returns without unhooking sources or sinks; Stop does that.
				state = State.Error;
				Task.Run(() =>
				{
					Error?.Invoke(this, new ErrorEventArgs() { ErrorDescription = "Source initialization error: " + e.ToString(), IsCritical = true });
				});
				finished = true;
				return;
			}
			finally
			{
				sem.Release();
			}

			int delay = isMaximumPlaybackSpeed ? 1 : 10;

			while (running && state != State.Error)
			{
				switch (state)
				{
					case State.StartingSources:
						if (sem.WaitOne(0))
						{
							try
							{
								foreach (MediaSourceState sourceState in sources.Values)
								{
									// LastUpdated was set when the source was opened. For example,
									// a local source with no override fails if not all sources
									// have started within 10 seconds.
									if ((DateTime.Now - sourceState.LastUpdated) >= (SourceOpenTimeout ?? (sourceState.MediaSource.IsNetworkSource ? DefaultNetworkSourceOpenTimeout : DefaultLocalSourceOpenTimeout)))
									{
										Log.ErrorFormat("Source {0} creation timeout", sourceState.MediaSource.GetType().ToString());
										errorDescription = "Source creation timeout";
										state = State.Error;
										break;
									}
								}
							}
							catch (Exception exception)
							{
								Log.ErrorFormat("Source check exception {0}\n{1}", exception.ToString(), exception.StackTrace);
							}
							finally
							{
								sem.Release();
							}
						}
						break;
					case State.SourcesReady:
						if (sem.WaitOne(0))
						{
							try
							{
								// Session indices are handed out in Hashtable enumeration order.
								// For example, a source with video then audio, followed by an
								// audio-only source, gives 0, 1, 2 with anchor 0. With neither
								// video nor audio, anchorStreamIndex keeps its previous value.
								int vsMapped = -1;
								int asMapped = -1;

								foreach (MediaSourceState sourceState in sources.Values)
								{
									sourceState.LastUpdated = DateTime.Now;

									for (int i = 0; i < sourceState.MediaSource.StreamCount; ++i)
									{
										sourceState.StreamIndexMap.Add(streamIndexCounter);
										MediaType mediaType = sourceState.MediaSource.GetMediaType(i);
										sourceState.MediaTypes.Add(mediaType);

										if (mediaType.ContentType == ContentType.Video && vsMapped < 0) { vsMapped = streamIndexCounter; }
										else if (mediaType.ContentType == ContentType.Audio && asMapped < 0) { asMapped = streamIndexCounter; }

										++streamIndexCounter;
									}
								}

								if (vsMapped >= 0) { anchorStreamIndex = vsMapped; }
								else if (asMapped >= 0) { anchorStreamIndex = asMapped; }

								foreach (MediaSinkState sinkState in sinks.Values)
								{
									if (sinkState.MediaSink.State == MediaState.Opened)
									{
										onStartSink(sinkState);
									}
								}

								// Chooses between flushing to sinks directly and keeping a rolling
								// buffer.
								if (startCalled)
								{
									state = State.Running;
								}
								else
								{
									state = State.Buffering;
								}
								Log.DebugFormat("State changed to {0}", state);
							}
							catch (Exception e)
							{
								Log.ErrorFormat("Sink initialization exception {0}\n{1}", e.ToString(), e.StackTrace);
								errorDescription = "Sink initialization error: " + e.ToString();
								state = State.Error;
							}
							finally
							{
								sem.Release();
							}
						}
						break;
					case State.Buffering:
						checkTimeouts();
						processSourceSamples();
						// Each loop pass flushes at most one keyframe group while new samples are
						// still being buffered.
						if (startCalled) { writeBuffer(); }
						break;
					case State.Running:
						checkTimeouts();
						processSourceSamples();
						break;
				}

				if (delay > 0) { Task.Delay(delay).Wait(); }
			}

			if (state == State.Error)
			{
				// errorDescription was set by whichever check moved the session to Error.
				Task.Run(() =>
				{
					Error?.Invoke(this, new ErrorEventArgs() { ErrorDescription = errorDescription, IsCritical = true });
				});
			}

			Log.DebugFormat("Stopping sources in main thread");

			foreach (MediaSourceState state in sources.Values)
			{
				state.MediaSource.Stop();
				state.MediaSource.NewStream -= IMediaSource_NewStream;
				state.MediaSource.NewSample -= IMediaSource_NewSample;
				state.MediaSource.StateChanged -= IMediaSource_StateChanged;
				state.MediaSource.Error -= IMediaSource_Error;
				state.StreamIndexMap.Clear();
				state.MediaTypes.Clear();
			}

			Log.DebugFormat("Stopping sinks in main thread");

			foreach (MediaSinkState state in sinks.Values)
			{
				state.MediaSink.Stop();
				state.MediaSink.StateChanged -= IMediaSink_StateChanged;
				state.MediaSink.Error -= IMediaSink_Error;
				state.IsStarted = false;
			}

			Log.DebugFormat("Media session thread finished");

			finished = true;
		}

		private void writeBuffer()
		{
			// If the permit is busy, this pass is skipped and the flush retries on the next loop
			// iteration.
			if (sem.WaitOne(0))
			{
				try
				{
					// Pushes samples from the oldest keyframe up to, but not including, the sample
					// whose Id is the next keyframe's Id. For example, with keyframe Ids 0, 50 and
					// 120 this pushes Ids 0–49 and drops the first entry; with one keyframe it
					// pushes the whole queue.
					if (bufferKeyframes.Count > 0)
					{
						long nextTimestamp = -1;
						if (bufferKeyframes.Count > 1)
						{
							nextTimestamp = bufferKeyframes[1].Item2;
							Log.DebugFormat("Writing cached buffer from {0} to {1}", bufferKeyframes[0].Item1, bufferKeyframes[1].Item1);
						}
						else
						{
							Log.DebugFormat("Writing cached buffer from {0} to the end", bufferKeyframes[0].Item1);
						}

                        Int32 count = 0;

						switch (bufferingType)
						{
							case BufferingType.Memory:

								while (bufferingQueue.Count > 0 && bufferingQueue.Peek().Id != nextTimestamp)
								{
									PacketBuffer sample = bufferingQueue.Dequeue().Sample;
									foreach (MediaSinkState state in sinks.Values)
									{
										if (state.IsStarted)
										{
											try
											{
												state.MediaSink.PushMedia(sample.StreamIndex, sample);
											}
											catch (Exception e)
											{
												Log.ErrorFormat("Exception: {0}", e.ToString());
											}
										}
									}
									// Drops the queue's reference after every started sink has had
									// the sample; a failing sink is logged and the others still
									// receive it.
									sample.Release();
									++count;
								}

								bufferKeyframes.RemoveAt(0);

								break;
							case BufferingType.Disk:

								// Older groups' files were closed when the next keyframe opened a
								// new file. The newest is closed here because the read handle
								// below allows only readers alongside it.
								if (bufferKeyframes.Count == 1 && bufferFile != null)
								{
									Log.DebugFormat("Close current buffer file");
									bufferFile.Dispose();
									bufferFile = null;
								}

								using (FileStream file = new FileStream(bufferKeyframes[0].Item3, FileMode.Open, FileAccess.Read, FileShare.Read))
								{
									while (bufferingQueue.Count > 0 && bufferingQueue.Peek().Id != nextTimestamp)
									{
										BufferSample bufferSample = bufferingQueue.Dequeue();
										// Queue entries belonging to another file are skipped
										// without being pushed.
										if (bufferSample.FilePath != bufferKeyframes[0].Item3)
										{
											Log.DebugFormat("Keyframe file name {0} doesn't match sample file name {1}", bufferKeyframes[0].Item3, bufferSample.FilePath);
											continue;
										}

										// Seeks only when the recorded offset differs from where
										// the previous read ended.
										if (bufferSample.Offset != file.Position)
										{
											Log.DebugFormat("Seek to {0}, current position {1}", bufferSample.Offset, file.Position);
											file.Position = bufferSample.Offset;
										}

										// A fresh buffer of the recorded length is filled from the
										// file, pushed, then released.
										PacketBuffer sample = MediaGlobal.LockBuffer(bufferSample.Length);

										sample.ReadFrom(file);

										foreach (MediaSinkState state in sinks.Values)
										{
											if (state.IsStarted)
											{
												try
												{
													state.MediaSink.PushMedia(sample.StreamIndex, sample);
												}
												catch (Exception e)
												{
													Log.ErrorFormat("Exception: {0}", e.ToString());
												}
											}
										}
										sample.Release();
										++count;
									}
								}
								Log.DebugFormat("Deleting file {0}", bufferKeyframes[0].Item3);
								// A group's file is deleted once its samples have been pushed.
								File.Delete(bufferKeyframes[0].Item3);
								bufferKeyframes.RemoveAt(0);

								break;
						}

						Log.DebugFormat("Written {0} samples", count);
					}

					// Once the queue is empty, buffering is finished: files are removed and the
					// session switches to live forwarding.
					if (bufferingQueue.Count == 0)
					{
						cleanupBuffer();
						state = State.Running;
						Log.DebugFormat("State changed to {0}", state);
					}
				}
				catch (Exception e)
				{
					Log.ErrorFormat("Exception: {0}", e.ToString());
				}
				finally
				{
					sem.Release();
				}
			}
		}

		private void checkTimeouts()
		{
			if ((DateTime.Now - lastTimeoutChecked).TotalMilliseconds >= 1000)
			{
				if (sem.WaitOne(0))
				{
					try
					{
						// allSinksOpened latches true once every sink has started, after which
						// sinks are no longer checked.
						if (!allSinksOpened)
						{
							allSinksOpened = true;
							foreach (MediaSinkState sinkState in sinks.Values)
							{
								if (!sinkState.IsStarted)
								{
									allSinksOpened = false;
									if ((DateTime.Now - sinkState.LastUpdated) >= (SinkOpenTimeout ?? (sinkState.MediaSink.IsNetworkSink ? DefaultNetworkSinkOpenTimeout : DefaultLocalSinkOpenTimeout)))
									{
										Log.ErrorFormat("Sink {0} creation timeout", sinkState.MediaSink.GetType().ToString());
										errorDescription = "Sink creation timeout";
										state = State.Error;
										break;
									}
								}
							}
						}

						if (state != State.Error)
						{
							foreach (MediaSourceState sourceState in sources.Values)
							{
								// LastUpdated is refreshed for each processed sample. For example,
								// a local source with no override that delivers nothing for 10
								// seconds moves the session to Error.
								if ((DateTime.Now - sourceState.LastUpdated) >= (NoCaptureTimeout ?? (sourceState.MediaSource.IsNetworkSource ? DefaultNetworkNoCaptureTimeout : DefaultLocalNoCaptureTimeout)))
								{
									Log.ErrorFormat("Source {0} capture timeout", sourceState.MediaSource.GetType().ToString());
									errorDescription = "Capture timeout";
									state = State.Error;
									break;
								}
							}
						}
					}
					catch { }
					finally { sem.Release(); }
				}

				// Updated even when the permit was busy, so a skipped check waits another second.
				lastTimeoutChecked = DateTime.Now;
			}
		}

		private void cleanupBuffer()
		{
			if (bufferFile != null)
			{
				bufferFile.Dispose();
				bufferFile = null;
			}

			int count = 0;
			while (bufferingQueue.Count > 0)
			{
				// Disk-mode entries have no Sample, so only memory-mode buffers are released and
				// counted.
				if (bufferingQueue.Peek().Sample != null)
				{
					(bufferingQueue.Peek().Sample as PacketBuffer).Release();
					++count;
				}
				bufferingQueue.Dequeue();
			}
			bufferKeyframes.Clear();
			bufferLastTimestamp = 0;
			bufferBaseTimestamp = long.MinValue;
			Log.DebugFormat("Released {0} buffers", count);
			// Removes every file left in this session's buffer folder, then the folder.
			if (Directory.Exists(sessionBufferFolder))
			{
				string[] files = Directory.GetFiles(sessionBufferFolder);
				foreach (string file in files)
				{
					Log.DebugFormat("Deleting file {0}", file);
					File.Delete(file);
				}
				Log.DebugFormat("Deleting folder {0}", sessionBufferFolder);
				Directory.Delete(sessionBufferFolder);
			}
		}

		private void processSourceSamples()
		{
			while(true)
			{
				Tuple<object, PacketBuffer> item = null;

				lock (sourceSamples)
				{
					if (sourceSamples.Count > 0)
					{
						// Items are dequeued one at a time under the lock and processed outside
						// it, so sources can keep enqueueing meanwhile.
						item = sourceSamples.Dequeue();
					}
					else { break; }
				}

				processSourceSample(item.Item1, item.Item2);
				// Balances the AddRef taken in IMediaSource_NewSample.
				item.Item2.Release();
			}
		}

		private void processSourceSample(object sender, PacketBuffer sourceSample)
		{
			// Polls for the permit and returns if stopping, so Stop never waits on a sample in
			// flight.
			while (!sem.WaitOne(0))
			{
				if (!running) { return; }
				Task.Delay(1).Wait();
			}

			try
			{
				// Samples arriving before Buffering or Running, such as during SourcesReady, are
				// discarded.
				if (state != State.Running && state != State.Buffering) { return; }
				if (!sources.ContainsKey(sender)) { return; }

				MediaSourceState sendState = sources[sender] as MediaSourceState;
				sendState.LastUpdated = DateTime.Now;

				// Translates the source's own stream index into the session-wide index assigned in
				// SourcesReady.
				int mappedStreamIndex = sendState.StreamIndexMap[sourceSample.StreamIndex];

				switch (state)
				{
					case State.Buffering:
						// Buffering begins only at the first anchor keyframe, so the buffer always
						// opens with a keyframe; after that, every stream is buffered.
						if (bufferKeyframes.Count > 0 || (mappedStreamIndex == anchorStreamIndex && sourceSample.KeyFrame))
						{
							PacketBuffer stateSample = sourceSample.Clone();
							MediaType mediaType = sendState.MediaTypes[sourceSample.StreamIndex];

							// The clone carries the session index, which writeBuffer later uses as
							// the push index.
							stateSample.StreamIndex = mappedStreamIndex;

							if (bufferBaseTimestamp == long.MinValue)
							{
								bufferBaseTimestamp = stateSample.Pts;
							}

							// Relative to the base Pts, rescaled from this stream's timescale to
							// MediaType.InternalTimescale.
							long timestamp = MediaTime.Convert(stateSample.Pts - bufferBaseTimestamp, mediaType.Timescale, MediaType.InternalTimescale);

							if (timestamp >= bufferLastTimestamp) { bufferLastTimestamp = timestamp; }

							long timestampToRemove = -1;
							long bufferTimestampDifference;

							// Trimming runs only before Start, on a new anchor keyframe, with at
							// least two keyframes held. For example, with a duration of 10,
							// keyframes at 0, 4 and 8, and a new one at 14: 14 − 4 ≥ 10, so
							// everything before the keyframe at 4 is dropped.
							if (!startCalled && mappedStreamIndex == anchorStreamIndex && stateSample.KeyFrame && bufferKeyframes.Count > 1)
							{
								// If the duration of the buffer was exceeded then remove the previous keyframe and the samples after that up to the second previous keyframe
								bufferTimestampDifference = bufferKeyframes[1].Item1;
								if (bufferLastTimestamp - bufferTimestampDifference >= bufferDuration)
								{
									timestampToRemove = bufferKeyframes[1].Item2;
								}
							}

							switch (bufferingType)
							{
								case BufferingType.Memory:

									BufferSample bufferedSample = new BufferSample() { Id = bufferSampleCounter++, Sample = stateSample };

									bufferingQueue.Enqueue(bufferedSample);
									// The queue keeps its own reference; the Release after the
									// switch drops the clone's original one.
									stateSample.AddRef();

									if (mappedStreamIndex == anchorStreamIndex && stateSample.KeyFrame)
									{
										bufferKeyframes.Add(new Tuple<long, long, string>(timestamp, bufferedSample.Id, null));
									}

									if (timestampToRemove >= 0)
									{
										int count = 0;
										while (bufferingQueue.Count > 0 && bufferingQueue.Peek().Id != timestampToRemove)
										{
											// Dropped memory samples give up the queue's
											// reference.
											bufferingQueue.Dequeue().Sample.Release();
											++count;
										}
										bufferKeyframes.RemoveAt(0);
									}

									break;

								case BufferingType.Disk:

									BufferSample outputSample = new BufferSample() { Id = bufferSampleCounter++ };
									bufferingQueue.Enqueue(outputSample);

									// Each anchor keyframe starts a new file named after its Id,
									// and the previous file is closed.
									if (mappedStreamIndex == anchorStreamIndex && stateSample.KeyFrame)
									{
										if (!Directory.Exists(sessionBufferFolder))
										{
											Log.DebugFormat("Creating folder {0}", sessionBufferFolder);
											Directory.CreateDirectory(sessionBufferFolder);
										}
										string filePath = Path.Combine(sessionBufferFolder, outputSample.Id.ToString());
										bufferKeyframes.Add(new Tuple<long, long, string>(timestamp, outputSample.Id, filePath));
										if (bufferFile != null)
										{
											Log.DebugFormat("Closing previous file, size {0}", bufferFile.Position);
											bufferFile.Dispose();
										}
										bufferFile = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);
									}

									// Every sample goes into the newest keyframe's file; Offset is
									// the position before writing and Length the bytes written.
									outputSample.FilePath = bufferKeyframes[bufferKeyframes.Count - 1].Item3;
									outputSample.Offset = bufferFile.Position;
									outputSample.Length = stateSample.ActualSize;

									stateSample.WriteTo(bufferFile);

									if (timestampToRemove >= 0)
									{
										int count = 0;
										while (bufferingQueue.Count > 0 && bufferingQueue.Peek().Id != timestampToRemove)
										{
											bufferingQueue.Dequeue();
											++count;
										}
										// Dropped disk entries hold no buffer, so deleting the
										// oldest group's file frees its data.
										File.Delete(bufferKeyframes[0].Item3);
										bufferKeyframes.RemoveAt(0);
									}

									break;

								default:
									break;
							}

							stateSample.Release();
						}

						break;
					case State.Running:

						foreach (MediaSinkState sinkState in sinks.Values)
						{
							if (sinkState.IsStarted)
							{
								// Live samples go to every started sink under the session index; a
								// sink exception falls through to the error counter.
								sinkState.MediaSink.PushMedia(mappedStreamIndex, sourceSample);
							}
						}

						break;
				}

				// Any successful sample resets the count, so only 100 failures in a row put the
				// session into Error.
				consecutiveSampleErrors = 0;
			}
			catch (Exception e)
			{
				if (++consecutiveSampleErrors >= 100)
				{
					Log.ErrorFormat("Sink sample processing error");
					state = State.Error;
					errorDescription = "Sink sample processing error";
				}
				else
				{
					Log.ErrorFormat("New sample exception {0}", e.ToString());
				}
			}
			finally
			{
				sem.Release();
			}
		}
	}
}
