/*
 * Builds video composers, document players and audio players on top of platform pieces from a
 * factory set through a static setter. That setter must run before any Create method, because each
 * one uses the shared platform factory. A document player is built by first creating a composer
 * for the same composition view.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
	public class BasicVideoComponentFactory : IBasicVideoComponentFactory
	{

		/// <summary>
		/// Shared by every instance; the static setter is the only way to assign it.
		/// </summary>
		protected static IPlatformBasicVideoComponentFactory m_platformBasicVideoComponentFactory;

		public static IPlatformBasicVideoComponentFactory PlatformBasicVideoComponentFactory
		{
			set
			{
				m_platformBasicVideoComponentFactory = value;
			}
		}

		public BasicVideoComponentFactory()
		{
		}

		public IVideoComposer CreateVideoComposer(ICompositionView compositionView)
		{
			var corePlayer = m_platformBasicVideoComponentFactory.CreateCorePlayer(compositionView);
			IVideoComposer videoComposer = new VideoComposer(corePlayer);
			return videoComposer;
		}

		public IVideoPlayerInterfaceProvider CreateVideoDocumentPlayer(ICompositionView compositionView)
		{
			var videoComposer = CreateVideoComposer(compositionView);

			IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider = new VideoDocumentPlayer(videoComposer, compositionView);

			return videoPlayerInterfaceProvider;
		}

		public IAudioPlayer CreateAudioPlayer(ICompositionView compositionView)
		{
			var audioElement = m_platformBasicVideoComponentFactory.CreateAudioElement(compositionView);
			IAudioPlayer player = new AudioPlayer(audioElement);
			return player;
		}
	}
}
