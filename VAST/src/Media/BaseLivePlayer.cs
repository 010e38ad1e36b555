/*
 * Base for live players that cannot pause or seek. Public members take the semaphore sem, check
 * the state, and either record a request or start a background task from Play. That task runs the
 * subclass's startPlayback, then calls processPlayback in a loop until the state is Closed,
 * Stopped or Error, and finally stopPlayback. Stream choices made before the stream list is known
 * are kept as pre-selections. selectStreams later resolves them against playbackClient, fills
 * mediaTypes and tells the client which streams to discard. Public stream indexes count within one
 * content type, while the select fields index the full stream list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VAST.Collections;
using VAST.Common;

namespace VAST.Media {
	abstract public class BaseLivePlayer : Player, IDisposable {
		/// <summary>
		/// Requests the first stream of a type; selectStreams keeps this value in
		/// selectedVideoStream when video is chosen automatically.
		/// </summary>
		public static readonly int TRACK_AUTO = -1;

		/// <summary>
		/// Stored as a pre-selection when TRACK_NOT_SET is assigned, so "select none" can be told
		/// apart from "nothing pending"; findStreamByUserIndex turns it back into TRACK_NOT_SET.
		/// </summary>
		private static readonly int TRACK_DISCARD = -2;

		public static readonly int TRACK_NOT_SET = int.MinValue;

		protected static readonly long SmoothBufferDuration = 30000000L;

		protected static readonly long MinSmoothBufferDuration = 10000000L;

		protected static readonly long DecodingBufferDuration = 10000000L;

		protected static object staticLock = new object();

		protected static int instanceCount = 0;

		/// <summary>
		/// Serves as a non-reentrant lock, so a member holding it must not call another member that
		/// waits on it; stop and selectStreams expect the caller to hold it.
		/// </summary>
		protected Semaphore sem = new Semaphore(1, 1);

		protected DateTime created = DateTime.Now;

		protected Uri uri = null;

		protected Rect location = new Rect();

		protected PlaybackClient playbackClient = null;

		/// <summary>
		/// Holds the client created by the SourceMedia setter; it is disposed when the source is
		/// replaced or on Dispose.
		/// </summary>
		protected PlaybackClient pendingPlaybackClient = null;

		protected volatile PlayerState state = PlayerState.Stopped;

		protected Task thread;

		protected volatile bool isThreadFinished = false;

		/// <summary>
		/// Pre-selections made while mediaTypes or playbackClient is null, as per-type user
		/// indexes; TRACK_NOT_SET means none is pending.
		/// </summary>
		protected int preSelectVideoStream = TRACK_NOT_SET;

		protected int preSelectAudioStream = TRACK_NOT_SET;

		protected int preSelectSubtitleStream = TRACK_NOT_SET;

		/// <summary>
		/// Requested stream as an index into the full stream list, or TRACK_AUTO or TRACK_NOT_SET.
		/// </summary>
		protected int selectVideoStream = TRACK_AUTO;

		protected int selectAudioStream = TRACK_AUTO;

		protected int selectSubtitleStream = TRACK_NOT_SET;

		/// <summary>
		/// Streams chosen by the last selectStreams run; stop resets them.
		/// </summary>
		protected int selectedVideoStream = TRACK_NOT_SET;

		protected int selectedAudioStream = TRACK_NOT_SET;

		protected int selectedSubtitleStream = TRACK_NOT_SET;

		/// <summary>
		/// Real index of the chosen video stream, even when selectedVideoStream holds TRACK_AUTO.
		/// </summary>
		protected int actualVideoStream = TRACK_NOT_SET;

		protected string errorDescription = null;

		protected bool isDisposed = false;

		protected RenderingStrategy renderingStrategy;

		protected System.Collections.Generic.List<MediaType> mediaTypes = null;

		/// <summary>
		/// Set after every successful runtime stream change.
		/// </summary>
		protected bool decodersDirty = false;

		public event EventHandler<PlayerState> CurrentStateChanged;

		public event EventHandler MediaEnded;

		public event EventHandler<ErrorEventArgs> MediaFailed;

		public event EventHandler MediaOpened;

		public event EventHandler SeekCompleted;

		public event EventHandler<VideoSizeChangedEventArgs> VideoSizeChanged;

		public DateTime? AbsolutePlaybackTime { get; protected set; } = (DateTime?)null;


		/// <summary>
		/// Returns 0 while mediaTypes is null, which holds until selectStreams runs and again after
		/// stop.
		/// </summary>
		public int AudioStreamCount {
			get {
				var result = 0;
				sem.WaitOne();
				if (mediaTypes != null) {
					mediaTypes.ForEach(mt => {
						if (mt.ContentType == ContentType.Audio)
							result++;
					});
				}
				sem.Release();
				return result;
			}
		}
		/// <summary>
		/// Converts selectedAudioStream from a full-list index to an index among audio streams;
		/// types [Video, Audio, Audio] with selectedAudioStream 2 give 1. A negative or
		/// out-of-range value is returned unchanged.
		/// </summary>
		public int AudioStreamIndex {
			get {
				int result = selectedAudioStream, totalCount, streamIndex;
				sem.WaitOne();
				if (mediaTypes != null)
					if (selectedAudioStream >= 0 && selectedAudioStream < mediaTypes.Count) {
						totalCount = 0; streamIndex = 0;
						mediaTypes.ForEach(mt => {
							if (mt.ContentType == ContentType.Audio) {
								if (totalCount == selectedAudioStream)
									result = streamIndex;
								streamIndex++;
							}
							totalCount++;
						});
					}
				sem.Release();
				return result;
			}
			// Before the stream list exists, the value is kept as a pre-selection; otherwise the
			// change applies at once. The empty catch drops any exception, so the semaphore is
			// still released.
			set {
				sem.WaitOne();
				try {
					if (mediaTypes == null || playbackClient == null) {
						preSelectAudioStream = (value == TRACK_NOT_SET) ? TRACK_DISCARD : value;
						Log.Append(Log.Level.Debug, "Pre-selected audio stream {0}", preSelectAudioStream);
					} else
						doSelectAudioStream(value);
				}
				catch {
				}
				sem.Release();
			}
		}

		public bool CanPause {
			get {
				return false;
			}
		}

		public bool CanDownload {
			get {
				return false;
			}
		}

		public bool CanSeek {
			get {
				return false;
			}
		}

		public PlayerState CurrentState {
			get {
				sem.WaitOne();
				var result = state;
				sem.Release();
				return result;
			}
			// Does not take sem, so it can be set while the lock is held; handlers run on a pool
			// task and may call back into the player without blocking on that lock.
			protected set {
				if (state != value) {
					state = value;
					var s = value;
					var task = Task.Run(() => {
						CurrentStateChanged?.Invoke(this, s);
						// Reads the field when the task runs, so MediaFailed is raised only if the
						// state is still Error at that time.
						if (state == PlayerState.Error)
							MediaFailed?.Invoke(this, new ErrorEventArgs() { ErrorDescription = errorDescription });
					});
				}
			}
		}

		public Uri Source {
			get {
				sem.WaitOne();
				var result = uri;
				sem.Release();
				return result;
			}
			// Allowed only while Closed, Stopped or Error; otherwise it throws and leaves uri
			// unchanged.
			set {
				sem.WaitOne();
				try {
					if (state != PlayerState.Closed && state != PlayerState.Stopped && state != PlayerState.Error)
						throw new Exception("Value can't be changed after playback started");
					uri = value;
					CurrentState = PlayerState.Stopped;
				}
				finally {
					sem.Release();
				}
			}
		}

		public IMediaSource SourceMedia {
			get {
				sem.WaitOne();
				IMediaSource result = null;
				// A pending client set through SourceMedia takes precedence over the active one.
				if (pendingPlaybackClient != null && pendingPlaybackClient is MediaSourcePlaybackClient)
					result = ((MediaSourcePlaybackClient)pendingPlaybackClient).MediaSource;
				else
				if (playbackClient != null && playbackClient is MediaSourcePlaybackClient)
					result = ((MediaSourcePlaybackClient)playbackClient).MediaSource;
				sem.Release();
				return result;
			}
			set {
				sem.WaitOne();
				try {
					if (state != PlayerState.Closed && state != PlayerState.Stopped && state != PlayerState.Error)
						throw new Exception("Value can't be changed after playback started");
					if (pendingPlaybackClient != null) {
						pendingPlaybackClient.Dispose();
						pendingPlaybackClient = null;
					}
					if (value == null)
						uri = null;
					else {
						Log.Append(Log.Level.Debug, "Source changed to new PlaybackClient");
						// Placeholder URI so that Play's null check passes when playing from an
						// IMediaSource.
						uri = new Uri("vast://PlaybackClient");
						pendingPlaybackClient = new MediaSourcePlaybackClient(value);
					}
					CurrentState = PlayerState.Stopped;
				}
				finally {
					sem.Release();
				}
			}
		}

		public int VideoStreamCount {
			get {
				var result = 0;
				sem.WaitOne();
				if (mediaTypes != null) {
					mediaTypes.ForEach(mt => {
						if (mt.ContentType == ContentType.Video)
							result++;
						});
				}
				sem.Release();
				return result;
			}
		}
		/// <summary>
		/// Uses actualVideoStream rather than selectedVideoStream, which may hold TRACK_AUTO, so an
		/// automatic choice still reports its index among video streams.
		/// </summary>
		public int VideoStreamIndex {
			get {
				int result = actualVideoStream, totalCount, streamIndex;
				sem.WaitOne();
				if (mediaTypes != null)
					if (actualVideoStream >= 0 && actualVideoStream < mediaTypes.Count) {
						totalCount = 0; streamIndex = 0;
						mediaTypes.ForEach(mt => {
							if (mt.ContentType == ContentType.Video) {
								if (totalCount == actualVideoStream)
									result = streamIndex;
								streamIndex++;
							}
							totalCount++;
						});
					}
				sem.Release();
				return result;
			}
			set {
				sem.WaitOne();
				try {
					if (mediaTypes == null || playbackClient == null) {
						preSelectVideoStream = (value == TRACK_NOT_SET) ? TRACK_DISCARD : value;
						Log.Append(Log.Level.Debug, "Pre-selected video stream {0}", preSelectVideoStream);
					} else
						doSelectVideoStream(value);
				}
				catch {
				}
				sem.Release();
			}
		}

		/// <summary>
		/// streamIndex counts audio streams only. Returns null for a negative or absent index, or
		/// when mediaTypes is null, because the ForEach then throws and the empty catch leaves
		/// result null.
		/// </summary>
		public MediaType GetAudioMediaType( int streamIndex ) {
			int streamCount;
			sem.WaitOne();
			MediaType result = null;
			try {
				if( streamIndex >= 0 ) {
					streamCount = 0;
					mediaTypes.ForEach( mt => {
						if( mt.ContentType == ContentType.Audio ) {
							if( streamCount == streamIndex )
								result = mt;
							streamCount++;
						}
                    } );
                }
			}
			catch {
            }
			finally {
				sem.Release();
			}
			return result;
		}
		public MediaType GetVideoMediaType( int streamIndex ) {
			int streamCount;
			sem.WaitOne();
			MediaType result = null;
			try {
				if( streamIndex >= 0 ) {
					streamCount = 0;
					mediaTypes.ForEach( mt => {
						if( mt.ContentType == ContentType.Video ) {
							if( streamCount == streamIndex )
								result = mt;
							streamCount++;
						}
					} );
				}
			}
			catch {
			}
			finally {
				sem.Release();
			}
			return result;
		}

		/// <summary>
		/// Live playback cannot pause, and CanPause reports false to match.
		/// </summary>
		public void Pause() {
			throw new InvalidOperationException();
		}

		public void Play() {
			sem.WaitOne();
			try {
				// Does nothing unless the state is Stopped, so a second Play during playback is
				// ignored.
				if (state == PlayerState.Stopped) {
					if (uri == null)
						throw new ArgumentNullException("URI is not set");
					if (location == null)
						throw new ArgumentNullException("Location is not set");

					var u = new Uri(uri.ToString());
					var sl = u.ParseQuery();
					// The renderingStrategy query value "smooth", in any case, selects Smooth; any
					// other value, or no value, gives LowLatency.
					if (sl.ContainsKey("renderingStrategy")) {
						u = u.RemoveQueryParameter("renderingStrategy");
						switch (sl["renderingStrategy"].ToLower()) {
							case "smooth":
								renderingStrategy = RenderingStrategy.Smooth;
								break;
							default:
								renderingStrategy = RenderingStrategy.LowLatency;
								break;
						}
					}
					else
						renderingStrategy = RenderingStrategy.LowLatency;

					onBeforePlay();
					// Reset before the task starts so that stop waits for this run and not for an
					// earlier finished one.
					isThreadFinished = false;
					CurrentState = PlayerState.Opening;
					thread = Task.Run(() => {
						playbackThread();
					});
				}
			}
			finally {
				sem.Release();
			}
		}

		public void Stop() {
			sem.WaitOne();
			try {
				stop();
			}
			finally {
				sem.Release();
			}
		}

		protected void playbackThread() {
			// On a failed license check the field is set directly, so no CurrentStateChanged event
			// is raised.
			if (!License.Check("Media", License.Functions.Client, License.Functions.Playback)) {
				state = PlayerState.Error;
				isThreadFinished = true;
				return;
			}
			try {
				// A false result ends the run before the loop, and stopPlayback is still called.
				if (!startPlayback()) {
					stopPlayback();
					isThreadFinished = true;
					return;
				}
			}
			catch (Exception e) {
				Log.ErrorFormat("Playback start exception: {0}", e.ToString());
				stopPlayback();
				isThreadFinished = true;
				return;
			}
			while (state != PlayerState.Closed && state != PlayerState.Stopped && state != PlayerState.Error) {
				bool nothingToDo = true;
				try {
					// processPlayback clears nothingToDo when it did work, so the 10 ms wait
					// happens only on idle passes; exceptions are logged and the loop continues.
					processPlayback(ref nothingToDo);
				}
				catch (Exception e) {
					Log.ErrorFormat("Main loop exception: {0}", e.ToString());
				}
				if (nothingToDo) {
					Task.Delay(10).Wait();
				}
			}
			try {
				stopPlayback();
			}
			catch (Exception e) {
				Log.ErrorFormat("Playback stop exception: {0}", e.ToString());
			}
			// Set on every exit path, because stop polls it.
			isThreadFinished = true;
		}

		/// <summary>
		/// Called with sem held and relies on the PlayerState order: states below Closing become
		/// Stopped, which ends the loop, while Closing and later states stay. It polls every 1 ms
		/// and re-asserts Stopped in case the task changed the state, so the playback task must
		/// finish without waiting on sem.
		/// </summary>
		protected void stop() {
			if (state < PlayerState.Closing)
				state = PlayerState.Stopped;
			if (thread != null) {
				while (!isThreadFinished) {
					if (state < PlayerState.Closing)
						state = PlayerState.Stopped;
					Task.Delay(1).Wait();
				}
				thread.Dispose();
				thread = null;
			}
			// Clearing mediaTypes sends later stream setters back to pre-selection mode until
			// selectStreams runs again.
			actualVideoStream = TRACK_NOT_SET;
			selectedVideoStream = TRACK_NOT_SET;
			selectedAudioStream = TRACK_NOT_SET;
			mediaTypes = null;
			try {
				onAfterStop();
			}
			catch (Exception e) {
				Log.ErrorFormat("onAfterStop exception: {0}", e.ToString());
			}
		}

		/// <summary>
		/// Maps a per-type user index to an index in mediaTypes; types [Audio, Video, Audio] with
		/// audio index 1 give 2, and an absent index gives TRACK_NOT_SET. Negative values pass
		/// through, except TRACK_DISCARD, which becomes TRACK_NOT_SET.
		/// </summary>
		private int findStreamByUserIndex(int streamIndex, ContentType contentType) {
			if (streamIndex >= 0) {
				int totalCount = 0, count = 0, realIndex = -1;
				mediaTypes.ForEach(mt => {
					if (mt.ContentType == contentType) {
						if (count == streamIndex)
							realIndex = totalCount;
						count++;
					}
					totalCount++;
				});
				streamIndex = realIndex >= 0 ? realIndex : TRACK_NOT_SET;
			} else
				if (streamIndex == TRACK_DISCARD)
				streamIndex = TRACK_NOT_SET;
			return streamIndex;
		}
		private void doSelectAudioStream(int streamIndex) {
			preSelectAudioStream = TRACK_NOT_SET;
			streamIndex = findStreamByUserIndex(streamIndex, ContentType.Audio);
			// Nothing to do when the stream is already requested or active.
			if (selectAudioStream == streamIndex || selectedAudioStream == streamIndex)
				return;
			// TRACK_AUTO and TRACK_NOT_SET are negative, so they pass both checks and can be
			// requested.
			if (streamIndex >= playbackClient.StreamCount) {
				Log.Append(Log.Level.Debug, "Stream {0} index is outside the range", streamIndex);
				return;
			}
			if (streamIndex >= 0 && playbackClient.GetStreamMediaType(streamIndex).ContentType != ContentType.Audio) {
				Log.Append(Log.Level.Debug, "Stream {0} not matching media type", streamIndex);
				return;
			}
			Log.Append(Log.Level.Debug, "Changing audio stream to {0}", streamIndex);
			selectAudioStream = streamIndex;
			selectStreams();
			decodersDirty = true;
		}
		private void doSelectVideoStream(int streamIndex) {
			preSelectVideoStream = TRACK_NOT_SET;
			streamIndex = findStreamByUserIndex(streamIndex, ContentType.Video);
			// Also compares actualVideoStream, because selectedVideoStream may hold TRACK_AUTO
			// instead of the real index.
			if (selectVideoStream == streamIndex || selectedVideoStream == streamIndex || actualVideoStream == streamIndex)
				return;
			if (streamIndex >= playbackClient.StreamCount) {
				Log.Append(Log.Level.Debug, "Stream {0} index is outside the range", streamIndex);
				return;
			}
			if (streamIndex >= 0 && playbackClient.GetStreamMediaType(streamIndex).ContentType != ContentType.Video) {
				Log.Append(Log.Level.Debug, "Stream {0} not matching media type", streamIndex);
				return;
			}
			Log.Append(Log.Level.Debug, "Changing video stream to {0}", streamIndex);
			selectVideoStream = streamIndex;
			selectStreams();
			decodersDirty = true;
		}
		/// <summary>
		/// Rebuilds mediaTypes from playbackClient, resolves pending pre-selections, picks at most
		/// one stream of each type and tells the client which streams to drop. A negative
		/// desiredVideoStream means selectVideoStream is used.
		/// </summary>
		protected void selectStreams(int desiredVideoStream = -1) {
			mediaTypes = new List<MediaType>();
			for (int i = 0; i < playbackClient.StreamCount; i++) {
				var mt = playbackClient.GetStreamMediaType(i);
				mediaTypes.Add(mt);
			}
			if (preSelectAudioStream != TRACK_NOT_SET) {
				selectAudioStream = findStreamByUserIndex(preSelectAudioStream, ContentType.Audio);
				// A pre-selected index with no matching stream falls back to the first stream of
				// the type, unless it was TRACK_DISCARD.
				if (selectAudioStream == TRACK_NOT_SET)
					if (preSelectAudioStream == TRACK_AUTO || preSelectAudioStream >= 0)
						selectAudioStream = findStreamByUserIndex(0, ContentType.Audio);
				preSelectAudioStream = TRACK_NOT_SET;
			}
			if (preSelectSubtitleStream != TRACK_NOT_SET) {
				selectSubtitleStream = findStreamByUserIndex(preSelectSubtitleStream, ContentType.Text);
				if (selectSubtitleStream == TRACK_NOT_SET)
					if (preSelectSubtitleStream == TRACK_AUTO || preSelectSubtitleStream >= 0)
						selectSubtitleStream = findStreamByUserIndex(0, ContentType.Text);
				preSelectSubtitleStream = TRACK_NOT_SET;
			}
			desiredVideoStream = desiredVideoStream < 0 ? selectVideoStream : desiredVideoStream;
			if (preSelectVideoStream != TRACK_NOT_SET) {
				desiredVideoStream = findStreamByUserIndex(preSelectVideoStream, ContentType.Video);
				if (desiredVideoStream == TRACK_NOT_SET) {
					if (preSelectVideoStream == TRACK_AUTO || preSelectVideoStream >= 0)
						desiredVideoStream = findStreamByUserIndex(0, ContentType.Video);
				}
				// Only a real index is stored; otherwise selectVideoStream keeps its value, while
				// desiredVideoStream still decides this run.
				if (desiredVideoStream >= 0)
					selectVideoStream = desiredVideoStream;
				preSelectVideoStream = TRACK_NOT_SET;
			}

			selectedAudioStream = TRACK_NOT_SET;
			selectedVideoStream = TRACK_NOT_SET;
			selectedSubtitleStream = TRACK_NOT_SET;
			actualVideoStream = TRACK_NOT_SET;

			// Holds one flag per stream, true for streams the client should drop. With [Video,
			// Audio, Audio, Text], audio and video on TRACK_AUTO and no subtitle, the result is
			// video 0 as TRACK_AUTO, audio 1, and flags [false, false, true, true].
			var discardStreams = new System.Collections.Generic.List<bool>();
			int firstAudioStream = -1, firstVideoStream = -1, firstTextStream = -1;
			for (int i = 0; i < playbackClient.StreamCount; i++) {
				var mt = mediaTypes[i];
				var discard = true;
				switch( mt.ContentType ) {
					case ContentType.Audio:
						if (firstAudioStream < 0)
							firstAudioStream = i;
						// With audio on TRACK_AUTO the first audio stream is kept, and later ones
						// are dropped because selectedAudioStream is already set.
						if (selectedAudioStream == TRACK_NOT_SET) {
							if (selectAudioStream >= 0) {
								if (selectAudioStream == i)
									discard = false;
							}
							else
							if (selectAudioStream == TRACK_AUTO)
								discard = false;
						}
						if (!discard)
							selectedAudioStream = i;
						break;
					case ContentType.Video:
						if (firstVideoStream < 0)
							firstVideoStream = i;
						var vs = i;
						if (selectedVideoStream == TRACK_NOT_SET) {
							if (desiredVideoStream >= 0) {
								if (desiredVideoStream == i) {
									discard = false;
									// When the stored request is TRACK_AUTO, selectedVideoStream
									// records TRACK_AUTO even though a specific stream was picked.
									if (selectVideoStream == TRACK_AUTO)
										vs = TRACK_AUTO;
								}
							}
							else
							if (desiredVideoStream == TRACK_AUTO) {
								discard = false;
								vs = TRACK_AUTO;
							}
						}
						if (!discard) {
							selectedVideoStream = vs;
							actualVideoStream = i;
						}
						break;
					case ContentType.Text:
						if (firstTextStream < 0)
							firstTextStream = i;
						if (selectedSubtitleStream == TRACK_NOT_SET) {
							// Subtitles have no automatic choice, so only an explicit index keeps
							// a text stream.
							if (selectSubtitleStream >= 0) {
								if (selectSubtitleStream == i)
									discard = false;
							}
						}
						if (!discard)
							selectedSubtitleStream = i;
						break;
				}
				discardStreams.Add(discard);
            }

			// An explicit request that matched no stream of the right type falls back to the first
			// stream of that type; for video, the choice is then marked TRACK_AUTO.
			if (selectedVideoStream == TRACK_NOT_SET && desiredVideoStream >= 0 && firstVideoStream >= 0) {
				selectedVideoStream = TRACK_AUTO;
				actualVideoStream = firstVideoStream;
				discardStreams[actualVideoStream] = false;
			}
			if (selectedAudioStream == TRACK_NOT_SET && selectAudioStream >= 0 && firstAudioStream >= 0) {
				selectedAudioStream = firstAudioStream;
				discardStreams[selectedAudioStream] = false;
			}
			if (selectedSubtitleStream == TRACK_NOT_SET && selectSubtitleStream >= 0 && firstTextStream >= 0) {
				selectedSubtitleStream = firstTextStream;
				discardStreams[selectedSubtitleStream] = false;
			}

			playbackClient.DiscardStream(discardStreams);
		}

		/// <summary>
		/// Unlike the CurrentState setter, these helpers raise their events on the calling thread.
		/// </summary>
		protected void onOpened() {
			MediaOpened?.Invoke(this, null);
		}
		protected void onVideoSizeChanged(int width, int height) {
			VideoSizeChanged?.Invoke(this, new VideoSizeChangedEventArgs() { Width = width, Height = height });
		}
		protected void onSeekCompleted() {
			SeekCompleted?.Invoke(this, null);
		}
		protected void onMediaEnded() {
			MediaEnded?.Invoke(this, null);
		}

		protected enum RenderingStrategy {
			LowLatency,
			Smooth
		}

		/// <summary>
		/// The finalizer goes through Dispose, so it waits on sem like any other caller.
		/// </summary>
		~BaseLivePlayer() {
			Dispose();
		}

		/// <summary>
		/// stop runs first, so the playback task has ended before close is called.
		/// </summary>
		public void Dispose() {
			Log.Debug("Disposing player...");
			sem.WaitOne();
			try {
				stop();
				close();
				if (pendingPlaybackClient != null) {
					pendingPlaybackClient.Dispose();
					pendingPlaybackClient = null;
				}
				isDisposed = true;
			}
			finally {
				sem.Release();
			}
		}

		/// <summary>
		/// Called by Dispose after stop, with sem held.
		/// </summary>
		abstract protected void close();

		/// <summary>
		/// Called by stop after the task has ended and the selections are cleared, with sem held;
		/// its exceptions are logged.
		/// </summary>
		abstract protected void onAfterStop();

		/// <summary>
		/// Called under sem in Play, before the state becomes Opening and before the task starts.
		/// </summary>
		abstract protected void onBeforePlay();

		/// <summary>
		/// Runs one loop pass on the playback task and should set nothingToDo to false after doing
		/// work.
		/// </summary>
		abstract protected void processPlayback(ref bool nothingToDo);

		/// <summary>
		/// Runs on the playback task; returning false ends playback.
		/// </summary>
		abstract protected bool startPlayback();

		/// <summary>
		/// Runs once at the end of each run on the playback task, including after a failed start.
		/// </summary>
		abstract protected void stopPlayback();
	}
}
