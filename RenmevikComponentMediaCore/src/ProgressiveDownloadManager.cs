using System;
using System.Collections.Generic;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
	/// <summary>
	/// Manager for progressive download segments.
	/// </summary> 
	public class ProgressiveDownloadManager : IProgressiveDownloadManager
	{
		/// <summary>
		/// List of download segments.
		/// </summary> 
		protected List<ProgressiveDownloadSegment> m_dlSegments;

		/// <summary>
		/// Next vailable segment ID.
		/// </summary> 
		protected int m_nextID;

		/// <summary>
		/// Time stamp.
		/// </summary> 
		protected int m_timeStamp;

		/// <summary>
		/// Flag indicating if the total has been downloaded.
		/// </summary> 
		protected bool m_isComplete;

		/// <summary>
		/// Flag indicating if all segments received so far seem to start from 0 offset.
		/// </summary> 
		protected bool m_hasReceivedOnlyZeroStartSegments;

		/// <summary>
		/// Flag indicating if any media source is remote.
		/// </summary> 
		private bool m_isAnySourceRemote;

		/// <summary>
		/// Last segment that has been processed.
		/// </summary> 
		protected ProgressiveDownloadSegment m_lastSegment;


		/// <summary>
		/// Event triggered when there has been a change in progressive download progress.
		/// </summary> 
		public event DownloadProgressChangedHandler DownloadProgressChanged;

		/// <summary>
		/// Constructor.
		/// </summary> 
		public ProgressiveDownloadManager( )
		{
			// Incremented before Reset, which bumps it again, so a freshly built manager reports a
			// time stamp of 1 rather than 0.
			m_timeStamp = 0;
			Reset( );
		}

		/// <summary>
		/// Reset progressive download progress.
		/// </summary> 
		public void Reset( )
		{
			m_dlSegments = new List<ProgressiveDownloadSegment>( );
			m_nextID = 1;
			m_isComplete = false;
			m_hasReceivedOnlyZeroStartSegments = true;
			// Placeholder last segment with id -1 starting at 0.0, so a completing (0, 1) call
			// right after Reset is redirected to offset 0 and marks the media complete.
			m_lastSegment = new ProgressiveDownloadSegment( -1, 0.0, 0.0 );
			m_isAnySourceRemote = false;
			// Every Reset bumps the stamp so observers comparing stamps see the list was emptied,
			// even though it holds no segments.
			m_timeStamp++;

			// Trigger change event
			if ( DownloadProgressChanged != null )
				DownloadProgressChanged( this );
		}


		/// <summary>
		/// The number of download segments.
		/// </summary> 
		public int DownloadSegmentCount
		{
			get { return m_dlSegments.Count; }
		}

		/// <summary>
		/// Access download segment.
		/// </summary> 
		public ProgressiveDownloadSegment GetDownloadSegment( int i )
		{
			if ( i < 0 || i >= m_dlSegments.Count )
				throw new MediaComponentException( "ProgressiveDownloadManager.GetDownloadSegment: index out of range" );

			return m_dlSegments[ i ];
		}


		/// <summary>
		/// Returns the last segment that has been processed.
		/// </summary> 
		public ProgressiveDownloadSegment GetLastSegment( )
		{
			return m_lastSegment;
		}

		/// <summary>
		/// Returns if the media is completely dowloaded.
		/// </summary> 
		public bool IsComplete( )
		{
			return m_isComplete;
		}

		/// <summary>
		/// Return a flag indicating if all segments received so far seem to start from 0 offset.
		/// </summary> 
		public bool HasReceivedOnlyZeroStartSegments( )
		{
			return m_hasReceivedOnlyZeroStartSegments;
		}

		/// <summary>
		/// Returns the time stamp.
		/// </summary> 
		public int TimeStamp
		{
			get { return m_timeStamp; }
		}


		/// <summary>
		/// Flags indicating if at least one source is remote.
		/// </summary> 
		public bool IsAnySourceRemote
		{
			get { return m_isAnySourceRemote; }
			set { m_isAnySourceRemote = value; }
		}


		/// <summary>
		/// Add a new progressive download segment to the list. If the segment is new and overlaps 
		/// no existing segment, it is added. Otherwise, the overlaps are resolved.
		/// </summary> 
		public bool OnDownloadProgressChanged( double progressOffset, double progress )
		{
			// The shape of this method rests on one rule: m_dlSegments is kept sorted by start and
			// non-overlapping, so the scan can stop at the first gap after a run of overlaps.
			bool segmentChange = false;

			// Special case for the segment that completes the downloading
			// This segment has fade with overall progress: old progress* [0, 1] -> 1
			if ( progressOffset == 0.0 && progress == 1.0 )
			{
				// In order to make sure that all segments cover the total, we take an offset
				// equal to the offset of the last segment
				progressOffset = m_lastSegment.m_start;

				// The media is complete if the last segment starts at 0
				if ( progressOffset == 0.0 )
					m_isComplete = true;
			}
			// We have encountered a segment not starting from zero
			else if ( progressOffset > 0.0 )
			{
				// Once false this stays false until Reset; a later segment at offset 0 does not
				// restore it.
				m_hasReceivedOnlyZeroStartSegments = false;
			}

			// Create new segment from input
			ProgressiveDownloadSegment newSegment = new ProgressiveDownloadSegment( -1, progressOffset, progress );

			// No overlaps found so far
			int overlapMinPos = -1;
			int overlapMaxPos = -1;
			// Starts at 0 so that an empty list inserts at the front; it becomes -1 on any
			// overlap, which sends the method to the merge branch instead.
			int insertPos = 0;

			// Find out if we already have similar segments
			for ( int i = 0; i < m_dlSegments.Count; ++i )
			{
				var testSegment = m_dlSegments[ i ];
				if ( newSegment.Intersects( ref testSegment ) )
				{
					// Reset insert position because the new segment overlaps an existing segment
					insertPos = -1;

					// The first time we find an overlap, we store the position as min and max
					if ( overlapMinPos == -1 )
						overlapMinPos = i;

					// At the end of the loop, it is set to the highest value
					overlapMaxPos = i;
				}
				else
				{
					// When overlaps have been found (and we came up to the end of them)
					// we skip the rest; we will process them in the next step of this function
					if ( overlapMinPos >= 0 )
						break;

					// Otherwise, nothing has been found so far while scanning the list
					// Now find out the insertion position
					if ( i < m_dlSegments.Count - 1 )
					{
						// Only the first element can lie wholly before the new segment; later
						// elements are handled by the gap test against their successor.
						if ( i == 0 && newSegment.m_end < testSegment.m_start )
						{
							insertPos = 0;
							break;
						}

						// Safe to read i + 1 because this branch runs only when i is not the last
						// index.
						var nextTestSegment = m_dlSegments[ i + 1 ];
						// Strict comparisons mean a segment that merely touches a neighbour is not
						// placed in a gap; whether touching counts as overlap depends on
						// Intersects.
						if ( newSegment.m_start > testSegment.m_end &&
							newSegment.m_end < nextTestSegment.m_start )
						{
							insertPos = i + 1;
							break;
						}
					}
					else // i-th is the last: either we stop here and adds
					{
						// If the new segment does not lie past the last one and no overlap was
						// seen, insertPos keeps its initial 0, and the segment is inserted at the
						// front.
						if ( newSegment.m_start > testSegment.m_end )
						{
							insertPos = m_dlSegments.Count;
							break;
						}
					}
				}
			}

			// If nothing has been found through this loop, we might have an overlap at the tail
			if ( insertPos >= 0 )
			{
				// Just insert the segment (which is creates from the input) and notify
				var newSegment1 = new ProgressiveDownloadSegment( m_nextID, progressOffset, progress );
				// IDs are assigned only to inserted segments; merged segments reuse the id of the
				// first overlapped segment, so IDs are never reused within one Reset cycle.
				m_nextID++;
				m_dlSegments.Insert( insertPos, newSegment1 );
				segmentChange = true;
			}
			// Sort overlapping segments in a single one
			else if ( overlapMinPos >= 0 && overlapMaxPos >= 0 )
			{
				// Find outer limits and create a new segment
				double start = System.Math.Min( newSegment.m_start, m_dlSegments[ overlapMinPos ].m_start );
				// Example: existing [0.2, 0.4] and [0.5, 0.7], new [0.3, 0.6]: both overlap,
				// giving one segment [0.2, 0.7] with the id of the first.
				double end = System.Math.Max( newSegment.m_end, m_dlSegments[ overlapMaxPos ].m_end );
				var newSegment1 = new ProgressiveDownloadSegment( m_dlSegments[ overlapMinPos ].m_id, start, end );

				// Remove old segments and keep the first one
				for ( int i = overlapMaxPos; i >= overlapMinPos + 1; --i )
				{
					// Removing from the highest index down keeps the lower indices valid while
					// deleting.
					m_dlSegments.RemoveAt( i );
				}

				// Change the first one
				m_dlSegments[ overlapMinPos ] = newSegment1;
				segmentChange = true;
			}

			// Store input segment as new last segment
			m_lastSegment = newSegment;

			// Trigger change event
			if ( segmentChange )
			{
				// The stamp moves only on a real list change, so observers can skip redraws by
				// comparing stamps.
				m_timeStamp++;

				if ( DownloadProgressChanged != null )
				{
					// Handler exceptions are swallowed so a faulty listener cannot break the
					// download progress bookkeeping; Reset does not guard its call this way.
					try
					{
						DownloadProgressChanged( this );
					}
					catch ( Exception )
					{
					}
				}
			}

			// Also read m_lastSegment, which is updated on every call, including calls that change
			// nothing.
			return segmentChange;
		}
	}
}
