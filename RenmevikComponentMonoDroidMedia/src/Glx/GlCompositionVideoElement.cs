/*
 * Wraps a fixed pair of GL video elements. The constructor creates them and wires them to the base
 * class's event handlers, CreateTrackVideoElement hands them out one at a time, and DisposeDerived
 * unwires and disposes both before the base class cleans up.
 */
using Android.Content;
using Android.Opengl;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
	public class GlCompositionVideoElement : CompositionVideoElementBase
	{
		public GlCompositionVideoElement(Context context, IPlayerClock playerClock)
		{
			for (int i=0; i<2; i++)
			{
				GlVideoElement element = new GlVideoElement(context, playerClock);
				RegisterVideoElementEvents(element);
				m_videoElements[i] = element;
			}
		}



		protected override void DisposeDerived()
		{
			for (int i=0; i<2; i++)
			{
				IInternalTrackVideoElement element = m_videoElements[i];
				UnregisterVideoElementEvents(element);
				((System.IDisposable)element).Dispose();
				m_videoElements[i] = null;
			}

			base.DisposeDerived();
		}

		public GlVideoElement	CreateTrackVideoElement(string id)
		{
			// The two slots are handed out in order and the count is never decreased here, so a
			// third request returns null.
			if (m_trackVideoElementCount >= 2)
			{	try { throw new System.Exception(); }
				catch (System.Exception) {}
				return null;
			}
			return (GlVideoElement)m_videoElements[m_trackVideoElementCount++];
		}
	}
}
