/*
 * Holds an ordered list of frame renderers that callers add, remove and look up by position; one
 * shared instance is exposed through StaticFrameRendererPool.
 */
using System.Collections.Generic;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
	public class FrameRendererPool : IFrameRendererProvider
	{
		public static FrameRendererPool StaticFrameRendererPool = new FrameRendererPool();

		private List<IFrameRenderer> m_renderers = new List<IFrameRenderer>();

		public void AddRenderer(IFrameRenderer frameRenderer)
		{
			m_renderers.Add(frameRenderer);
		}

		public void RemoveRenderer(IFrameRenderer frameRenderer)
		{
			m_renderers.Remove(frameRenderer);
		}

		public int Count => m_renderers.Count;

		/// <summary>
		/// Out-of-range positions give null instead of throwing.
		/// </summary>
		public IFrameRenderer GetRenderer(int index)
		{
			if (index >= 0 && index < m_renderers.Count)
			{
				return m_renderers[index];
			}
			return null;
		}
	}
}
