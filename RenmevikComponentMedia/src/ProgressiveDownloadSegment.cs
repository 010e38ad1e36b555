/*
 * Holds a download segment as an id with start and end values, and compares segments either by
 * overlap or by exact equality of all three fields.
 */
namespace Renmevik.Component.Media
{
	// small struct to transfer information into VideoPlayer
	public struct ProgressiveDownloadSegment
	{
		public int m_id;
		public double m_start;
		public double m_end;

		public ProgressiveDownloadSegment(int id, double start, double end)
		{
			m_id = id;
			m_start = start;
			m_end = end;
		}

		public bool Intersects(ref ProgressiveDownloadSegment seg)
		{
			// Bounds are inclusive, so touching segments count: [0,5] and [5,8] intersect because
			// 0 <= 8 and 5 >= 5.
			return (m_start <= seg.m_end && m_end >= seg.m_start);
		}

		public static bool operator ==(ProgressiveDownloadSegment seg, ProgressiveDownloadSegment seg2)
        {
			return (seg.m_id == seg2.m_id && seg.m_start == seg2.m_start && seg.m_end == seg2.m_end);
        }

		public static bool operator !=(ProgressiveDownloadSegment seg, ProgressiveDownloadSegment seg2)
        {
            return (!(seg == seg2));
        }

		public override bool Equals(object obj)
		{
			if (!(obj is ProgressiveDownloadSegment))
				return false;
			ProgressiveDownloadSegment seg = (ProgressiveDownloadSegment)obj;
			return this == seg;
		}

		public override int GetHashCode()
		{
			// Hashing on the id alone stays consistent with ==, since equal segments always share
			// an id.
			return m_id;
		}

	}
}
