/*
 * Follows the same pattern as the match list retriever, for segments. The constructor indexes the
 * caller's PISegment objects by Id. The completion handler applies each returned SegmentBasic to
 * its segment, then raises SegmentListLoaded with the full requested list or SegmentListLoadError
 * with the exception.
 */
using System;
using System.Collections.Generic;

using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

using Renmevik.Model.WebSession;
using Renmevik.Library.Base;

using Renmevik.Model.Session;

using Renmevik.Common;

namespace Renmevik.Model.WebPresenter
{
	public class SegmentListRetriever
	{
		private IPresenterContext					m_presenterContext;
		private List<PISegment>						m_piSegments;
		private object								m_userState;

		private long[]								m_segmentIds;
		/// <summary>
		/// Segments not yet updated, keyed by Id. A duplicate Id keeps the last PISegment, and each
		/// entry is removed once its data is applied.
		/// </summary>
		private Dictionary<long, PISegment>			m_segmentMap = new Dictionary<long, PISegment>();

		public event SegmentListLoadedHandler SegmentListLoaded;
		public event SegmentListLoadErrorHandler SegmentListLoadError;

		public SegmentListRetriever(IPresenterContext presenterContext, List<PISegment> piSegments, object userState)
		{
			m_presenterContext = presenterContext;
			m_piSegments = piSegments;
			m_userState = userState;
			m_segmentIds = new long[m_piSegments.Count];
			for (int ii = 0; ii < piSegments.Count; ii++)
			{
				PISegment piSegment = piSegments[ii];
				m_segmentIds[ii] = m_piSegments[ii].Id;
				m_segmentMap[piSegment.Id] = piSegment;
			}
		}

		public void RetrieveSegmentList()
		{
			throw(new NotImplementedException("RetrieveSegmentListIfRequiredAndNotify"));
		}

		/// <summary>
		/// A null result or an exception while applying data is reported the same way as a service
		/// error, and the error event gets null for its first two arguments. The loaded event lists
		/// every requested segment, whether or not the reply contained it.
		/// </summary>
		private void Service_GetSegmentsInfoListCompleted(object sender, AsyncCompletedEventArgs<SegmentBasic[]> e)
		{
			Exception exception = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (exception == null)
			{
				if (e.Result == null)
				{
					exception = new DataRetrieverException("GlobalCacheManager.Service_GetSegmentsInfoListCompleted() segmentList is null");
				}
				else
				{
					try
					{
						DoSegmentBasicListRetrieved(e.Result);
					}
					catch (Exception err)
					{
						exception = err;
					}
				}
			}

			if (exception == null)
			{
				List<IPresenterItemSegment> notifPiSegments = new List<IPresenterItemSegment>(m_piSegments);

				if (SegmentListLoaded != null)
				{
					SegmentListLoaded(notifPiSegments, m_userState);
				}
			}
			else
			{
				if (SegmentListLoadError != null)
				{
					SegmentListLoadError(null, null, exception);
				}
			}

		}

		/// <summary>
		/// Reply entries whose Id was not requested, or whose data was already applied, are
		/// skipped.
		/// </summary>
		private void DoSegmentBasicListRetrieved(SegmentBasic[] segmentBasics)
		{
			for (int ii = 0; ii < segmentBasics.Length; ii++)
			{
				SegmentBasic segmentBasic = segmentBasics[ii];
				PISegment piSegment;
				if (m_segmentMap.TryGetValue(segmentBasic.Id, out piSegment))
				{
					m_segmentMap.Remove(segmentBasic.Id);
					piSegment.Invalidate(segmentBasic);
				}
			}
		}
	}
}
