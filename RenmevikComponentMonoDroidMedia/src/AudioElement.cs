/*
 * Plays short sounds through one Android MediaPlayer created in the constructor. Setting Source
 * resets the player, points it at the new URI and starts asynchronous preparation, while Play,
 * Pause, Stop and Volume forward straight to the player. Position and Duration convert the
 * player's millisecond readings through the shared time conversion helper, and disposal releases
 * the player.
 */
using System;
using Android.Content;
using Android.Media;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// Implementation to play audio (as sound effects) on Android.
    /// </summary>
    public class AudioElement : DisposableObject, IAudioElement
    {
        #region Fields
        private MediaPlayer m_mediaPlayer;
        private Uri m_source;
        private double m_volume = 0.5;
        #endregion

        public AudioElement()
        {
            m_mediaPlayer = new MediaPlayer();
        }

        protected override void DisposeDerived()
        {
            if (m_mediaPlayer != null)
            {
                // Nulling the field afterwards makes a second disposal skip this block.
                m_mediaPlayer.Dispose();
                m_mediaPlayer = null;
            }
        }

        public event AudioExceptionEventHandler MediaFailed;

        public event AudioEventHandler MediaEnded;
        

        public void Play()
        {
            m_mediaPlayer.Start();
        }

        public void Pause()
        {
            m_mediaPlayer.Pause();
        }

        public void Stop()
        {
            m_mediaPlayer.Stop();
        }
        public Uri Source
        {
            get
            {
                return m_source;
            }
            set
            {
                // Assigning the URI already set leaves the player as it is, and a null source is
                // only stored.
                if (value == m_source)
                {
                    return;
                }

                m_source = value;
                if (m_source != null)
                {
                    // The player must be back in its idle state before SetDataSource will take a
                    // new source.
                    m_mediaPlayer.Reset();

                    var scheme = m_source.Scheme;
                    // Web URIs pass the full absolute URI, while any other scheme passes only the
                    // path part, so a file URI becomes a plain local path.
                    if (scheme == "http" || scheme == "https")
                    {
                        m_mediaPlayer.SetDataSource(m_source.AbsoluteUri);
                    }
                    else
                    {
                        m_mediaPlayer.SetDataSource(m_source.AbsolutePath);
                    }


                    // Preparation finishes asynchronously, so the player may not be ready when the
                    // setter returns.
                    m_mediaPlayer.PrepareAsync();
                }
            }
        }

        public bool AutoPlay { get; set; }

        public double Volume
        {
            get
            {
                return m_volume;
            }
            set
            {
                m_volume = value;
                m_mediaPlayer.SetVolume((float)m_volume, (float)m_volume);
            }
        }


        public long Position
        {
            get
            {
                var ms = m_mediaPlayer.CurrentPosition;	// In milliseconds
                // Dividing by 1000.0 keeps the fraction: 1500 ms becomes 1.5 s, not the 1 s that
                // integer division would give.
                var position = Common.TimeConversion.SecondsToReferenceTime(ms / 1000.0);
                return position;
            }
        }

        /// <summary>
        /// The duration in 100 nanosecond units
        /// </summary>
        public long Duration
        {
            get
            {
                var ms = m_mediaPlayer.Duration;	// In milliseconds
                var duration = Common.TimeConversion.SecondsToReferenceTime(ms / 1000.0);
                return duration;
            }
        }
    }
}
