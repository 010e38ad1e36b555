using System;

using Renmevik.Common;

using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// A class exposing the network capabilities to stream media:
	/// 1) host a service that a remote client can connect to (network host)
	/// 2) publish the media on the Internet, for a streaming server to pickup up and relay the audio and video to client (incoming RTSP service)
	/// 
	/// This class was added internally for research purpose. It is under heavy change based on the underlying API availability.
	/// It should not be referred to form user code yet and these APIs are subject to removal without prior notice
	/// </summary>
	public class NetworkMediaStreamer : DisposableObject, INetworkMediaStreamer
	{
		#region Constructor
		/// <summary>
		/// General constructor intended for reuse
		/// </summary>
		internal NetworkMediaStreamer(IPlatformCaptureComponentFactory platformCaptureComponentFactory, ICaptureDocument captureDocument)
		{
			// If the factory or an event subscription throws, the partial object is disposed
			// before rethrowing so the caller never holds a half-built streamer.
			try
			{
				m_networkMediaStreamer = platformCaptureComponentFactory.CreateNetworkMediaStreamer(captureDocument);
				m_networkMediaStreamer.StateChanged += OnNetworkMediaStreamerStateChanged;
				m_networkMediaStreamer.ErrorReported += OnNetworkMediaStreamerErrorReported;
			}
			catch
			{
				// Cleared first so DisposeDerived does not detach from or dispose the inner
				// streamer that failed to set up.
				m_networkMediaStreamer = null;
				Dispose();
				throw;
			}
		}

		#endregion

		#region Events
		public event NetworkStreamerReportErrorHandler ErrorReported;
		public event NetworkStreamerStateChangedHandler StateChanged;
		#endregion Events

		#region Properties

		/// <summary>
		/// The endpoint on the which the server is listening for requesting client.
		/// This must be of the form scheme://hostname/document path
		/// </summary>
		public string EndPoint
		{
			get
			{
				// After disposal the inner streamer is null, so the getters return null,
				// NotConnected or 0 instead of throwing.
				if (m_networkMediaStreamer != null)
				{
					return m_networkMediaStreamer.EndPoint;
				}

				return null;
			}
		}

		public IClock MasterClock
		{
			get
			{
				// Time reference for the media streaming back to the network client
				if (m_networkMediaStreamer != null)
				{
					return m_networkMediaStreamer.MasterClock;
				}

				return null;
			}
		}

		public void StartStreaming(VideoOrientationEnum orientation)
		{
			if (m_networkMediaStreamer == null)
			{
				// Start and stop throw once disposed, unlike the property getters.
				throw new InvalidOperationException();
			}
			m_networkMediaStreamer.StartStreaming(orientation);
		}

		public void StopStreaming()
		{
			if (m_networkMediaStreamer == null)
			{
				throw new InvalidOperationException();
			}
			m_networkMediaStreamer.StopStreaming();
		}

		public NetworkStreamerState State
		{
			get
			{
				if (m_networkMediaStreamer != null)
				{
					return m_networkMediaStreamer.State;
				}
				return NetworkStreamerState.NotConnected;
			}
		}

		public long StreamDuration
		{
			get
			{
				if (m_networkMediaStreamer != null)
				{
					return m_networkMediaStreamer.StreamDuration;
				}
				return 0;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void DisposeDerived()
		{
			// Handlers are removed before disposing so no event from the inner streamer reaches
			// this object after it is released.
			if(m_networkMediaStreamer != null)
			{
				m_networkMediaStreamer.StateChanged -= OnNetworkMediaStreamerStateChanged;
				m_networkMediaStreamer.ErrorReported -= OnNetworkMediaStreamerErrorReported;
				m_networkMediaStreamer.Dispose();
				m_networkMediaStreamer = null;
			}
		}

		#endregion

		#region Event Handlers

		private void OnNetworkMediaStreamerErrorReported(object sender, Exception ex)
		{
			// Events are re-raised with this wrapper as sender, not the inner streamer.
			ErrorReported?.Invoke(this, ex);
		}

		private void OnNetworkMediaStreamerStateChanged(object sender, NetworkStreamerState newState)
		{
			StateChanged?.Invoke(this, newState);
		}

		#endregion

		#region Private members
		private INetworkMediaStreamer m_networkMediaStreamer;
		#endregion

	}
}
