using System;
using System.Text;
using System.Collections.Generic;
using VAST.Common;
using VAST.Network;
using VAST.Media;
using VAST.Transport;
using System.Linq;

namespace VAST.RTSP
{
    public class RtspClientSink : INetworkSink
    {
        SortedList<int,int> input2OutputStreamIndex;
        public List<MediaType> originalStreams;
        long m_currentVideoIndex = -1;
        long m_lastVideoPushIndex = 0;
        long m_currentAudioIndex = -1;
        long m_lastAudioPushIndex = 0;
        long m_nbrOfVideoDrop = 0;
        long m_nbrOfAudioDrop = 0;
        bool m_dropNextVideoGop = false;

        /// <summary>
        /// Marked volatile because State may be read from threads other than the one that sets it.
        /// </summary>
        volatile MediaState state = MediaState.Opening;



        internal RtspClientSink()
        {
            this.UniqueId = System.Guid.NewGuid();
        }

        public void Dispose()
        {
            
        }

        public event EventHandler<ErrorEventArgs> Error;
        public event EventHandler<MediaState> StateChanged;
        public event EventHandler<UriRotatedEventArgs> UriRotated;

        internal event EventHandler ForceStart;
        internal event EventHandler ForceDisconnect;

        #region INetworkSink implementation

        public bool Accept { get; set; }

        public Guid UniqueId { get; set; }

        public string PublishingPoint { get; set; }

        public string ReceivedUri { get; set; }

        public System.Net.IPEndPoint EndPoint {get; internal set;}

        public ExtendedSocketError SocketError {get; internal set;}

        public string Uri 
        { 
            get { return ReceivedUri; }
            set { throw new NotSupportedException("Setting URI is not supported");}
        }

        public Func<string> NextUri 
        { 
            get { return null; }
            set { throw new NotSupportedException("Setting URI is not supported"); }
        }

        public MediaState State { get { return state; } }

        public bool IsNetworkSink {get{return true;}}

        public int RotationPeriod { 
		    get 
		    {
                throw new NotSupportedException("Rotation is not supported");
		    }
            set 
		    {
                throw new NotSupportedException("Rotation is not supported");
            }
        }



        #endregion

        #region IMediaSink implementation

        public List<MediaType> Streams { get; set; }

        internal RtspSession Session {get;set;}

        internal RtspMessage Response {get;set;}

        public bool CanSeek{get;set;}
        public bool CanPause{get;set;}

        public bool IsChangeable{get;set;}

        public TimeSpan Duration{get;set;}

        public List<System.Collections.Generic.SortedList<long,long>> Indices { get; set; }

        public void Open()
        {
            

       }

        /// <summary>
        /// delayedStart has no effect here. Starting only raises ForceStart when it has
        /// subscribers.
        /// </summary>
        public void Start(bool delayedStart = false)
        {
            if (ForceStart!= null)
            {
                ForceStart(this,null);
            }
        }

        /// <summary>
        /// Stopping only raises ForceDisconnect, and nothing happens without subscribers.
        /// </summary>
        public void Stop()
        {
            if (ForceDisconnect != null)
            {
                ForceDisconnect(this, null); 
            }
        }

        public void AddStream(int streamIndex, MediaType mediaType)
        {
            if (input2OutputStreamIndex==null)
            {
                input2OutputStreamIndex = new SortedList<int,int>();
            }

           

            if (Streams == null)
            {
                Streams = new List<MediaType>();
                originalStreams = new List<MediaType>();

            }

            // SortedList.Add throws on a duplicate input stream index. The output index is the
            // position in Streams, and originalStreams is kept parallel to it.
            input2OutputStreamIndex.Add(streamIndex, Streams.Count);
            originalStreams.Add(mediaType);
            var mt = mediaType.Clone();
            // Clients see the internal timescale. The source timescale stays in originalStreams,
            // where PushMedia reads it for conversion.
            mt.Timescale = MediaType.InternalTimescale;
            Streams.Add(mt);


        }

        public void PushMedia(int streamIndex, PacketBuffer sample)
        {
            // Samples whose input index was never added are ignored.
            int outputStreamIndex = 0;
            //if we have fewer output streams than input streams we need to map out incoming streamIndex to our output streamIndex
            if (Session != null && input2OutputStreamIndex.TryGetValue(streamIndex, out outputStreamIndex))
            {
                var mediaType = originalStreams[outputStreamIndex];

                // The sample is forwarded as is only when it already carries the output index and
                // the internal timescale. Otherwise a clone is remapped and rescaled.
                if (sample.StreamIndex == outputStreamIndex && mediaType.Timescale == MediaType.InternalTimescale) Session.OnSample(sample);
 
                //unfortunely not special timescale also requires special handling
                else
                {
                    // A null clone means allocation failed, and the sample is skipped rather than
                    // sent unconverted.
                    var copiedSample = sample.Clone();
                    if (copiedSample == null)
                    {
                        Log.WarnFormat("Unable to allocate packet buffer in RtspClientSink.PushMedia");
                        return;
                    }
                    copiedSample.StreamIndex = outputStreamIndex;
                    copiedSample.Dts = MediaTime.Convert(sample.Dts, mediaType.Timescale, MediaType.InternalTimescale);
                    copiedSample.Pts = MediaTime.Convert(sample.Pts, mediaType.Timescale, MediaType.InternalTimescale);
                    Session.OnSample(copiedSample);
                    // Only the clone is released here. The caller keeps ownership of the original
                    // sample.
                    copiedSample.Release();
                }
                
            }

        }

        /// <summary>
        /// a heuristic that will decide wether we should send a sample received from the server to the client sink
        /// by evaluating the transport queue of the TransportStat for the sample's media type
        /// The heuristic is based on the number of undropped video samples written and the current transport queue length
        /// </summary>
        protected bool ShouldPushMedia(int streamIndex, PacketBuffer sample)
        {
            //the parameters to the heuristic
            const float QUADRATIC_DROP_THRESHOLD_COEFFICIENT = 0.0033333334f; //the second degree of the quadratic function we use to estimate
            const float LINEAR_DROP_COEFFICIENT = 0.033333335f; // the first degree of the quadratic function we use to estimate
            const float VERTICAL_SHIFT = 1.0f;
            const int MAX_VIDEO_PACKETS_WITH_PUSH = 80; // once we reach this point, it doesn't matter how many non-dropped we have already sent, we will drop every non-key-frame until we get under this limit
            
            if (Session == null || sample == null) return false;


            //get the verbose media type for this index
            int outputStreamIndex = 0;

            if(!input2OutputStreamIndex.TryGetValue(streamIndex, out outputStreamIndex)) return false;
            var mediaType = originalStreams[outputStreamIndex];

            //keep an index of video and audio samples received from the server
            ContentType mediaContentType = mediaType.ContentType;
            // The counters start at -1, so the first sample of each kind gets index 0. Content
            // other than audio and video is never counted or filtered.
            if (mediaContentType == ContentType.Audio) m_currentAudioIndex++;
            else if (mediaContentType == ContentType.Video) m_currentVideoIndex++;
            else return true; //this sample does not contain video, so pass it on to the subscribers

            if (mediaContentType == ContentType.Audio)
            {
                m_lastAudioPushIndex = m_currentAudioIndex;
                return true; //audio has no references, so pass it on to the subscribers
            }


            var currentSampleIsKeyFrame = mediaContentType == ContentType.Video && sample.KeyFrame;

            //do some logging
            if (m_currentVideoIndex % 1500 == 0 && mediaContentType == ContentType.Video) Log.InfoFormat("Bandwidth control strategy for client {0} - Dropped {1} video samples out of {2}", EndPoint, m_nbrOfVideoDrop, m_currentVideoIndex);

            //if we're in the process of dropping a GOP, do that first, we don't need any fancy calculations to do that
            if (mediaContentType == ContentType.Video && m_dropNextVideoGop == true && currentSampleIsKeyFrame == false)
            {
                Log.DebugFormat("Bandwidth control strategy for client {0} - Dropping sample as part of dropping GOP", EndPoint);
                m_nbrOfVideoDrop++;
                return false;
            }
            //if we've reached the end of the GOP, stop dropping the next one
            else if (m_dropNextVideoGop == true && currentSampleIsKeyFrame)
            {
                m_dropNextVideoGop = false;
            }

            //get the transport stat for this type of media
            var transportStat = Session.GetMediaTransportStatFor(mediaContentType);
            // Without a transport stat there is nothing to measure, so every sample passes.
            if (transportStat == null) // no transport stat, so unable to do bandwidth control, pass the sample on
            {
                if (mediaContentType == ContentType.Audio)
                    m_lastAudioPushIndex = m_currentAudioIndex;
                else if (mediaContentType == ContentType.Video)
                    m_lastVideoPushIndex = m_currentVideoIndex;

                return true; 
            }

            //get the length of the network send queue
            int transportSendQueueLength = transportStat.SendQueueLength;

            //estimate the share of video samples in the transport queue length
            float transportSendQueueLengthMultiplier = ((m_currentVideoIndex - m_nbrOfVideoDrop) == 0) ? 1 : (float)(m_currentVideoIndex - m_nbrOfVideoDrop) / (float)((m_currentVideoIndex + m_currentAudioIndex) - m_nbrOfVideoDrop - m_nbrOfAudioDrop);
            // Scales the queue length by the share of video among samples that were not dropped.
            // With 300 video and 600 audio samples and no drops, the share is 300/900, so a queue
            // of 150 counts as 50. The first video sample has index 0, so the numerator is 0 and
            // the whole queue counts.
            int fictionalTransportQueueLength = (int)(transportSendQueueLength * transportSendQueueLengthMultiplier);


            int frameFrequency = 1;
            // Above 80 the interval becomes int.MaxValue, so the sampling filter never passes. A
            // key frame reaching this point then starts a GOP drop.
            if (fictionalTransportQueueLength > MAX_VIDEO_PACKETS_WITH_PUSH)
            {
                //We need to drop everything until we get out of the queue-size where we would rather target a specific loss-percentage
                frameFrequency = int.MaxValue;
            }
            else
            {
                float estimatedNumberOfGops1 = QUADRATIC_DROP_THRESHOLD_COEFFICIENT*(fictionalTransportQueueLength * fictionalTransportQueueLength);
                float estimatedNumberOfGops2 = LINEAR_DROP_COEFFICIENT* fictionalTransportQueueLength;
                float estimatedNumberOfGops3 = VERTICAL_SHIFT;

                // The quadratic 0.00333·q² + 0.0333·q + 1 gives the push interval. q = 0 gives 1,
                // so every sample passes. q = 30 gives about 3 + 1 + 1 = 5, so one video sample in
                // five is pushed.
                frameFrequency = (int)(estimatedNumberOfGops1 + estimatedNumberOfGops2 + estimatedNumberOfGops3);
            }


            Log.DebugFormat("Bandwidth control strategy for client {0}. Transport queue of {1} video elements (out of {2}) ==> Sampling rate {3}", EndPoint, fictionalTransportQueueLength, transportSendQueueLength, frameFrequency);

            //keep track of the number of "updates" since last reset of our counter
            if (mediaContentType == ContentType.Audio && (m_currentAudioIndex - m_lastAudioPushIndex) >= frameFrequency)
            {
                m_lastAudioPushIndex = m_currentAudioIndex;
                return true; //we've made it through the sampling filter
            }
            else if (mediaContentType == ContentType.Video && (m_currentVideoIndex - m_lastVideoPushIndex) >= frameFrequency)
            {
                m_lastVideoPushIndex = m_currentVideoIndex;
                return true; //we've made it through the sampling filter
            }

            //if this was a key frame and we have moderate bandwidth constraints it could make sense to push through regardless
            //otherwise, we may drop a whole GOP (since those subsamples had dependecies to this frame)
            if (currentSampleIsKeyFrame && frameFrequency != int.MaxValue)
            {
                m_lastVideoPushIndex = m_currentVideoIndex;
                return true;
            }
            else if (currentSampleIsKeyFrame && frameFrequency == int.MaxValue)
            {
                Log.WarnFormat("Severe network congestion for client {0}. Transport queue of {1}. Will drop entire next GOP", EndPoint, transportSendQueueLength);
                // The key frame that sets this flag is itself dropped below, so the GOP it opens
                // is lost as well.
                m_dropNextVideoGop = true;
            }

            // Counts every dropped video sample, key frames included. This feeds the share
            // computed above.
            m_nbrOfVideoDrop++;

            Log.DebugFormat("Bandwidth control strategy for client {0}. Dropping sample of type {1} due to a sampling rate of {2}", EndPoint, mediaContentType, frameFrequency);

            return false;
        }


        /// <summary>
        /// Logs the queue length of the transport stat object associated with the current index and media type
        /// </summary>
        protected void LogTransportStats(int streamIndex, PacketBuffer sample)
        {
            if (Session == null || sample == null) return;

            int outputStreamIndex = 0;
            if (!input2OutputStreamIndex.TryGetValue(streamIndex, out outputStreamIndex)) return;

            var mediaType = originalStreams[outputStreamIndex];

            ContentType mediaContentType = mediaType.ContentType;

            var currentSampleIsKeyFrame = mediaContentType == ContentType.Video && sample.KeyFrame;


            var transportStat = Session.GetMediaTransportStatFor(mediaContentType);
            if (transportStat == null) return;

            // The byte size is shown in KB and the speeds are divided by 1e6.
            Log.InfoFormat("Transport queue of {0} elements ({1} KB) for {2} (Avg = {3:0.00} MBytes/sec.  Last = {4:0.00} Mbytes/sec.)",
                transportStat.SendQueueLength, transportStat.SendQueueSize / 1024, mediaContentType, transportStat.AverageSendSpeed / 1.0e6, transportStat.LastSendSpeed / 1.0e6);
        }

        public TransportStat GetMediaTransportStatFor(ContentType contentType)
        {
            return Session?.GetMediaTransportStatFor(contentType);
        }

        #endregion




        /// <summary>
        /// StateChanged fires only while the state is ordered before Disconnected, so repeated
        /// disconnects raise it once.
        /// </summary>
        internal void OnDisconnect()
        {
            //If the source has not already disconnected
            if (state < MediaState.Closed)
            {
                state = MediaState.Closed;
                if (StateChanged != null) StateChanged(this,state);

            }
        }

        internal void OnError(string errorDescription)
        {

            // Every error from this sink is reported as critical.
            if (Error != null) Error(this, new ErrorEventArgs() { ErrorDescription = errorDescription, IsCritical = true });
        }


        void invokeUriRotated()
        {
            if (UriRotated != null)
                UriRotated(this, null);
        }
    }
}
