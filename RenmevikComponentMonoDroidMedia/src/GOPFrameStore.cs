/*
 * Buffers media elements in arrival order and gives each one a decoding time once its group of
 * pictures is closed. Enqueue adds an element with no decoding time yet. When an I-frame arrives,
 * the elements from the previous I-frame up to this one get that span's presentation times, sorted
 * ascending, as their decoding times. Dequeue yields the head element only after it has a decoding
 * time.
 */
using System;
using System.Collections.Generic;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// Store Group of Picture Frame and find decoding time from presentation time
    /// </summary>
    public class GOPFrameStore
    {
        private List<MediaBufferElementInfo> m_elements = new List<MediaBufferElementInfo>();
		private long m_startGopPt = long.MinValue;
		private long m_endGopPt = long.MinValue;
		private Object accessLock = new Object();

		public GOPFrameStore()
        {
		}

		public void Enqueue(MediaBufferElementInfo element)
		{
			lock (accessLock)
			{
				// MinValue marks the decoding time as not yet assigned, and CanDequeue checks for
				// it.
				element.DecodingTime = long.MinValue;
				m_elements.Add(element);
			}
			if ((element.Flags & MediaElementFlag.IsIFrameFlag) != 0)
			{
				//found end of gop
				m_endGopPt = element.PresentationTime;
                // On the first I-frame the start is still MinValue, so ParseGOP returns without
                // assigning anything.
                ParseGOP(m_startGopPt, m_endGopPt);
                // This I-frame opens the next group, which the following I-frame will close.
                m_startGopPt = m_endGopPt;
			}
		}

		public bool CanDequeue()
		{
			lock (accessLock)
			{
				if (m_elements.Count == 0)
				{
					return false;
				}
				return m_elements[0].DecodingTime != long.MinValue;
			}
		}

        public MediaBufferElementInfo Dequeue()
		{
			lock (accessLock)
			{
                // CanDequeue takes the same lock again, which C# lock allows on the same thread.
                if (!CanDequeue())
                {
                    // When the head is still waiting for its decoding time, a placeholder marked
                    // invalid is returned instead of throwing.
                    return new MediaBufferElementInfo() { IsValid = false };
                }
				var firstElement = m_elements[0];
				m_elements.Remove(firstElement);
				return firstElement;
			}
        }

		public void Reset()
		{
			lock (accessLock)
			{
				m_elements.Clear();
				m_startGopPt = long.MinValue;
				m_endGopPt = long.MinValue;
			}
		}

        protected void ParseGOP(long startPt, long endPt)
        {
            if (startPt == long.MinValue || endPt == long.MinValue)
            {
                return;
            }
            lock ( accessLock )
		    {
                // Example: presentation times 0, 66, 33, then an I-frame at 100. Start is 0 and
                // end is 3, so the span 0, 66, 33 sorts to 0, 33, 66, and those become the
                // decoding times in arrival order.
                int start = m_elements.FindIndex(x => x.PresentationTime >= startPt);
                int end = m_elements.FindIndex(x => x.PresentationTime >= endPt);
                List<long> presentationTimes = new List<long>();
                for (int i = start; i < end; i++)
                {
                    presentationTimes.Add(m_elements[i].PresentationTime);   
                }
                presentationTimes.Sort((x, y) => 
                {
                    if (x == long.MinValue && y == long.MinValue) return 0;
                    if (x == long.MinValue) return -1;
                    if (y == long.MinValue) return 1;
                    return x.CompareTo(y);
                });

                var jj = 0;
                for (int i = start; i < end; i++)
                {
                    var element = m_elements[i];
                    element.DecodingTime = presentationTimes[jj];
                    // Writing the element back keeps the change whether the element type is a
                    // struct or a class.
                    m_elements[i] = element;
                    jj++;
                }
            }
        }
    }
}
