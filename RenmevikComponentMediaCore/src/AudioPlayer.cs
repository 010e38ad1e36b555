/*
 * Wraps one IAudioElement as an IAudioPlayer and keeps its own loaded URL, play state, wanted
 * volume and mute flag. Preload and Play compare the requested URL with the stored one by string
 * form, and they swap the element's Source only when the two differ. Play restarts the element
 * when the URL is the same. Every state change goes through the AudioPlayerState setter, which
 * raises AudioPlayerStateChanged. Muting writes 0 to the element's volume while the wanted level
 * stays in m_volume.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// Helper class. This wraps the IAudioElement interface
	/// </summary>
	public class AudioPlayer : DisposableObject, IAudioPlayer
	{
		// Diposal
		//--------
		public AudioPlayer(IAudioElement audioElement)
		{
			m_audioElement = audioElement;
			m_state = AudioPlayerState.Stop;

			//Attach media events
			m_audioElement.MediaFailed += m_audioElement_MediaFailed;
			m_audioElement.MediaEnded += m_audioElement_MediaEnded;
			// The element starts silent. m_volume is also 0 and the player is not muted here, so
			// no sound is heard until Volume is set to a non-zero level.
			m_audioElement.Volume = 0;
		}

		protected override void DisposeDerived()
		{
			if (m_audioElement != null)
			{
				// Detach media events
				m_audioElement.MediaFailed -= m_audioElement_MediaFailed;
				m_audioElement.MediaEnded -= m_audioElement_MediaEnded;

				m_audioElement.Dispose();
				m_audioElement = null;
			}
		}

		// IAudioPlayer
		//--------

		/// <summary>
		/// Setup audio file
		///
		/// If audio is already preloaded, does nothing
		/// </summary>
		/// <param name="audioUrl"></param>
		public void Preload(Uri audioUrl)
		{
			// The source is reloaded when nothing is loaded yet, when null is passed (which sets
			// Source to null) or when the string forms differ. The same URL leaves the element's
			// Source untouched.
			if (m_audioUrl == null || audioUrl == null || audioUrl.ToString() != m_audioUrl.ToString())
			{
				m_audioUrl = audioUrl;
				m_audioElement.AutoPlay = false;
				m_audioElement.Source = m_audioUrl;
			}

			// The state is set to Stop and the event is raised even when the URL was unchanged and
			// the state was already Stop.
			AudioPlayerState = AudioPlayerState.Stop;
		}

		/// <summary>
		/// Play sound associated with audio file
		///
		/// If a different file is currently associator, will stop and replace
		/// </summary>
		/// <param name="audioURL"></param>
		public void Play(Uri audioUrl)
		{
			if (audioUrl == null)
				throw new MediaComponentException("AudioPlayer.Play: audioUrl is null");

			// A new URL is loaded with AutoPlay on, so the element starts by itself. The same URL
			// is restarted with Stop followed by Play.
			if (m_audioUrl == null || audioUrl.ToString() != m_audioUrl.ToString())
			{
				m_audioUrl = audioUrl;
				m_audioElement.AutoPlay = true;
				m_audioElement.Source = m_audioUrl;
			}
			else
			{
				m_audioElement.Stop();
				m_audioElement.Play();
			}

			AudioPlayerState = AudioPlayerState.Playing;
		}

		public void Stop()
		{
			m_audioElement.Stop();
			AudioPlayerState = AudioPlayerState.Stop;
		}

		public double Volume
		{
			get
			{
				return m_volume;
			}

			set
			{
				m_volume = value;

				// The level is always stored, but it reaches the element only while unmuted, so
				// unmuting later restores it.
				if (!IsMute && m_audioElement != null)
					m_audioElement.Volume = value;
			}
		}

		public bool IsMute
		{
			get
			{
				return m_bMute;
			}

			set
			{
				if (value != m_bMute)
				{
					if (m_bMute)
					{
						// unmute audio
						m_bMute = false;

						if (m_audioElement != null)
							m_audioElement.Volume = m_volume;
					}
					else
					{
						// mute audio
						m_bMute = true;

						if (m_audioElement != null)
							m_audioElement.Volume = 0;
					}
				}
			}
		}

		public long Position
		{
			get
			{
				if (m_audioElement == null)
					return 0;

				return m_audioElement.Position;
			}
		}

		public long Duration
		{
			get
			{
				if (m_audioElement == null)
					return 0;

				return m_audioElement.Duration;
			}
		}

		public Uri AudioUrl
		{
			get
			{
				return m_audioUrl;
			}
		}

		public AudioPlayerState AudioPlayerState
		{
			get
			{
				// After DisposeDerived the element is null, so the state reads Error whatever
				// m_state holds.
				if (m_audioElement == null)
					return AudioPlayerState.Error;

				return m_state;
			}

			private set
			{
				m_state = value;
				RaiseEvent(AudioPlayerStateChanged);
			}
		}

		public void ToggleVolumeOnOff()
		{
			IsMute = !IsMute;
		}

		// IAudioPlayerEvents
		//------------------

		public event AudioExceptionEventHandler MediaFailed;
		public event AudioEventHandler MediaEnded;
		public event AudioEventHandler AudioPlayerStateChanged;


		void RaiseEvent(AudioEventHandler handler)
		{
			if (handler != null)
				handler(this, new AudioEventArgs());
		}

		//
		// IAudioElementEvents
		private void m_audioElement_MediaFailed(object sender, AudioExceptionEventArgs e)
		{
			if (MediaFailed != null)
				MediaFailed(sender, e);
		}

		private void m_audioElement_MediaEnded(object sender, AudioEventArgs e)
		{
			// The state goes to Stop before MediaEnded is forwarded, so handlers read the stopped
			// state.
			AudioPlayerState = AudioPlayerState.Stop;

			if (MediaEnded != null)
				MediaEnded(sender, e);
		}

		/// <summary>
		/// Data
		/// </summary>
		private IAudioElement m_audioElement;
		private Uri m_audioUrl;

		protected double m_volume;
		protected bool m_bMute;

		private AudioPlayerState m_state;
	}
}
