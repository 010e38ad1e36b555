namespace Renmevik.Component.MonoDroidMedia.Classic
{
    using Android.Content;
    using Renmevik.Component.MonoDroidMedia.Glx;

    /// <summary>
    /// The split-screen element of the classic drawing device: two classic track elements, each
    /// showing its video in its own view from the given provider.
    /// </summary>
    public class ClassicCompositionVideoElement : CompositionVideoElementBase
    {
        public ClassicCompositionVideoElement(Context context, IVideoViewProvider videoViewProvider0, IVideoViewProvider videoViewProvider1)
        {
            IVideoViewProvider[] videoViewProviders = { videoViewProvider0, videoViewProvider1 };
            for (int i = 0; i < 2; i++)
            {
                ClassicVideoElement element = new ClassicVideoElement(context, videoViewProviders[i]);
                RegisterVideoElementEvents(element);
                m_videoElements[i] = element;
            }
        }

        protected override void DisposeDerived()
        {
            for (int i = 0; i < 2; i++)
            {
                IInternalTrackVideoElement element = m_videoElements[i];
                UnregisterVideoElementEvents(element);
                ((System.IDisposable)element).Dispose();
                m_videoElements[i] = null;
            }

            base.DisposeDerived();
        }

        /// <summary>
        /// Hands out the two track elements in turn; null once both are taken.
        /// </summary>
        public ClassicVideoElement CreateTrackVideoElement(string id)
        {
            if (m_trackVideoElementCount >= 2)
            {
                return null;
            }
            return (ClassicVideoElement)m_videoElements[m_trackVideoElementCount++];
        }
    }
}
