using System;
using System.ComponentModel;
using System.Collections.Generic;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Common.ErrorHandling;
using Renmevik.Common;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;
using Renmevik.Model.PresenterCommon;
using DCPSecurityBase =  Renmevik.DCPSecurity.Base;

namespace Renmevik.Model.WebPresenter
{	
	/// <summary>
	///	Implement for IPresenterItemMatchDataRetriever base on web service
	/// </summary>
	public class MatchDataRetriever : IPresenterItemMatchDataRetriever
	{
		#region Public events

		/// <summary>
		///		fired when retrieve is finished
		/// </summary>
		public event MatchDataRetrieverFinishedHandler Finished;

		/// <summary>
		///		fired when there is an error during retrieve process
		/// </summary>
		public event MatchDataRetrieverErrorHandler Error;

		#endregion

		#region internal ctor

		/// <summary>
		///	Constructor for internal use
		/// </summary>
		/// <param name="piMatch">The source PIMatch</param>
		/// <param name="securityToken">Current security token</param>
		/// <param name="presenterDataGlobalCache">The presenter data global cache</param>
		/// <param name="presenterContext">The source presenter context</param>
		/// <param name="userState">User state (can be used to group events under the same caller)</param>
		internal MatchDataRetriever(	PresenterCommon.PIMatch			piMatch,
			string							securityToken,
			PresenterCommon.ICommonPresenterDataGlobalCache	presenterDataGlobalCache,
			IPresenterContext				presenterContext,			
			object							userState )
		{
			// The field keeps the cast result, but the check below tests the original argument. A
			// non-null match of another type gets past the check, and RetrieveData then stops on
			// its m_piMatch null check.
			m_piMatch = piMatch as PIMatch;
			if ((piMatch == null ))
			{
				throw new PresenterModelException("MatchDataRetriever: item is not WebPresenter.PIMatch");
			}

			// A match without a parent collection leaves m_parentChannel null. Later steps then
			// skip the channel-status call and treat it as already complete.
			if (piMatch.ParentCollection != null)
				this.m_parentChannel = piMatch.ParentCollection.ParentChannel;

			if ( m_parentChannel == null)
			{
				// this.m_parentChannel could not be null, here, otherwise we have a bad cast
				try
				{
					throw new Exception();
				}
				catch (Exception)
				{
				}
			}

			m_securityToken = securityToken;

			m_bCalled = false;
			m_bFinished = false;
			m_presenterDataGlobalCache = presenterDataGlobalCache;
			m_presenterContext		   = presenterContext;

			m_userState				   = userState;
		}

		#endregion

		#region IPresenterItemMatchDataRetriever Members

		/// <summary>
		///		Call once to start retrieving data
		/// </summary>
		/// <param name="bExcludeAnnotationSegments">True if analysis segments need to be excluded</param>
		/// <param name="bCheckContentAccess">if set to <c>true</c> [b check content access].</param>
		public void RetrieveData(bool bExcludeAnnotationSegments, bool bCheckContentAccess)
		{
			// Single use: the completion flags and lists are never reset, so a second run would
			// mix its state with the first. Create a new retriever instead.
			if ( this.m_bCalled)
			{
				throw new DataRetrieverException( "MatchDataRetriever.RetrieveData() must be called only once");
			}

			if ( m_piMatch == null)
			{
				throw new DataRetrieverException( "MatchDataRetriever.RetrieveData(): m_piMatch == null");
			}
			if ( m_piMatch.ContentReference == null)
			{
				throw new DataRetrieverException( "MatchDataRetriever.RetrieveData(): m_piMatch.ContentReference == null");
			}
			// The flag is set only after the argument checks, so a call that throws on them can be
			// retried.
			m_bCalled = true;
			this.m_bExcludeAnnotationSegments = bExcludeAnnotationSegments;

			m_piMatch.IsRetrieved = false;
			m_trailerScene = null;

			m_scenes = new List<SceneBasic>();
			m_segments = new List<SegmentBasic>();
			
			// When access is checked, the data calls wait for the check to complete, so a denied
			// or missing match never loads scenes.
			if( bCheckContentAccess)
			{
				DCPReference contentRef = this.m_piMatch.ContentReference;
				WebServiceClient service = WebServiceClient.Create();
				service.CheckContentAccessCompleted += new EventHandler<AsyncCompletedEventArgs<ContentAccessFlags>>(service_CheckContentAccessCompleted);
				service.CheckContentAccessAsync(contentRef, this.m_securityToken);
				// Every Freeze is paired with an Unfreeze in the matching completion handler, so
				// one completion must arrive for each call or the context stays frozen.
				m_presenterContext.FreezeManager.Freeze( FreezeContext.MediaOrDataBufferingOrDownloading);
			}
			else
			{
				GetMatchAndScenesAndSegments();
			}
		}

		/// <summary>
		///		Call when CheckContentAccess is completed. Begin to retrieve rest of the information
		/// </summary>
		/// <param name="sender">Object that caused this event</param>
		/// <param name="e">Result</param>
		private void service_CheckContentAccessCompleted(object sender, AsyncCompletedEventArgs<ContentAccessFlags> e)
		{
			// The Unfreeze comes before any other work so that it still runs when the result is an
			// error.
			this.m_presenterContext.FreezeManager.Unfreeze( FreezeContext.MediaOrDataBufferingOrDownloading);
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			bool bOK = ex == null;
			if ( bOK)
			{
				ContentAccessFlags flags = e.Result;
				if ((flags & ContentAccessFlags.HAS_READ_ACCESS_RIGHT) != 0 && (flags & ContentAccessFlags.CONTENT_EXISTS) != 0)
				{
					this.GetMatchAndScenesAndSegments();
				}
				else
				{
					// A missing access flag is reported as AccessDenied, and a missing source-file
					// flag as MediaNotFound. In both cases the match is removed from the cache and
					// the Error event is not raised.
					if ( (flags & ContentAccessFlags.HAS_READ_ACCESS_RIGHT) ==0)
					{
						// remove it from the cache
						if( this.m_presenterDataGlobalCache != null)
						{
							this.m_presenterDataGlobalCache.RemovePresenterItem( m_piMatch);
						}
						NotifyPresenterDataError( new PresenterDataErrorException( PresenterDataErrorExceptionDetail.AccessDenied));
					}
					else
					{
						// remove it from the cache
						if( this.m_presenterDataGlobalCache != null)
						{
							this.m_presenterDataGlobalCache.RemovePresenterItem( m_piMatch);
						}
						NotifyPresenterDataError( new PresenterDataErrorException( PresenterDataErrorExceptionDetail.MediaNotFound));
					}
				}
			}
			else
			{
				NotifyError( ex);
			}
		}

		/// <summary>
		///		Get all data needed (PresnterItemMatch, scenes and segments)
		/// </summary>
		private void GetMatchAndScenesAndSegments()
		{
			DCPReference contentRef = this.m_piMatch.ContentReference;
			WebServiceClient service = WebServiceClient.Create();

			this.m_matchInfoException = null;
			this.m_sceneInfoListException = null;
			this.m_segmentInfoListException = null;
			this.m_channelStatusException = null;

			// If match info is already known, the call for it is skipped and it counts as
			// completed. A trailer finishes at once with the single scene SetMatchInfo built, and
			// no scene, segment or channel calls are made.
			if( this.m_piMatch.MatchBasic != null)
			{
				this.SetMatchInfo(this.m_piMatch.MatchBasic);
				this.m_bMatchInfoCompleted = true;
				if (this.m_piMatch.IsTrailer)
				{
					this.DoFinish();
					return;
				}
			}
			else
			{
				service.GetMatchInfoCompleted += new EventHandler<AsyncCompletedEventArgs<MatchBasic>>(service_GetMatchInfoCompleted);
				service.GetMatchInfoAsync(contentRef.PoolId, contentRef.CollectionId, contentRef.MatchId, this.m_securityToken);
				m_presenterContext.FreezeManager.Freeze( FreezeContext.MediaOrDataBufferingOrDownloading);
			}

			// Scenes, segments and channel status are requested in parallel on one client.
			// Whichever completion comes last, as decided by CanFinish, runs DoFinish.
			service.GetSceneInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<SceneBasic[]>>(service_GetSceneInfoListCompleted);
			service.GetSceneInfoListAsync(contentRef.CollectionId, contentRef.MatchId, this.m_securityToken);
			m_presenterContext.FreezeManager.Freeze( FreezeContext.MediaOrDataBufferingOrDownloading);

			service.GetSegmentInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<SegmentBasic[]>>(service_GetSegmentInfoListCompleted);
			service.GetSegmentInfoListAsync(contentRef.CollectionId, contentRef.MatchId, m_bExcludeAnnotationSegments, this.m_securityToken);
			m_presenterContext.FreezeManager.Freeze( FreezeContext.MediaOrDataBufferingOrDownloading);
			
			if ( m_parentChannel != null)
			{
				if ( contentRef.PoolId != this.m_parentChannel.ContentReference.PoolId)
				{
					try
					{
						throw new Exception();
					}
					catch (Exception)
					{
					}
				}
				// Channel status is fetched only once per channel; if it is already known, that
				// step is marked complete without a call.
				if ( !this.m_parentChannel.IsChannelStatusRetrieved)
				{
					service.GetChannelStatusCompleted += new EventHandler<AsyncCompletedEventArgs<DCPSecurity.Base.ChannelStatus>>(service_GetChannelStatusCompleted);
					service.GetChannelStatusAsync( contentRef.PoolId, this.m_securityToken);
					m_presenterContext.FreezeManager.Freeze( FreezeContext.MediaOrDataBufferingOrDownloading);
				}
				else
				{
					this.m_bChannelStatusCompleted = true;
				}
			}
			else
			{
				// should not be there
				try
				{
					throw new Exception();
				}
				catch (Exception)
				{
				}
				this.m_bChannelStatusCompleted = true;
			}
		}

		/// <summary>
		///		Call when GetMatchInfo is completed
		/// </summary>
		/// <param name="sender">Object that caused this event</param>
		/// <param name="e">Async Result</param>
		private void service_GetMatchInfoCompleted(object sender, AsyncCompletedEventArgs<MatchBasic> e)
		{
			this.m_presenterContext.FreezeManager.Unfreeze( FreezeContext.MediaOrDataBufferingOrDownloading);
			// The completion flags are set under the lock because the handlers may run on
			// different threads. Any change to them must keep using the same lock as CanFinish.
			lock (this)
			{
				this.m_bMatchInfoCompleted  = true;
			}
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			bool bOK = ex == null;
			if ( bOK)
			{
				MatchBasic matchBasic = e.Result;
				// The result must refer to the same pool, collection and match as the request; a
				// mismatch is stored as this step's error, and the match is left unchanged.
				if ( m_piMatch.ContentReference != null)
				{
					if ( m_piMatch.ContentReference.PoolId != matchBasic.ContentPoolId ||
						m_piMatch.ContentReference.CollectionId != matchBasic.CollectionId ||
						m_piMatch.ContentReference.MatchId != matchBasic.Id)
					{
						ex = new DataRetrieverException("MatchDataRetriever.service_GetMatchInfoCompleted() ContentReferences not matching");
					}
				}
				if ( ex == null)
				{
					this.SetMatchInfo(matchBasic);
				}
			}

			if ( ex != null)
			{
				this.m_matchInfoException = ex;
			}

			bool bFinish = false;
			lock (this)
			{
				bFinish = CanFinish();
			}
			if ( bFinish)
			{
				DoFinish();
			}
		}

		/// <summary>
		///		Call when GetSceneInfoList is completed
		/// </summary>
		/// <param name="sender">Object that caused this event</param>
		/// <param name="e">ASYNC result</param>
		private void service_GetSceneInfoListCompleted(object sender, AsyncCompletedEventArgs<SceneBasic[]> e)
		{
			m_presenterContext.FreezeManager.Unfreeze( FreezeContext.MediaOrDataBufferingOrDownloading);	
			lock (this)
			{
				this.m_bScenesCompleted  = true;
			}

			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			bool bOK = ex == null;
			if ( bOK)
			{
				// An empty scene list counts as a failure. The loop then adds nothing, but the
				// stored error makes DoFinish report instead of finishing.
				if ( e.Result.Length == 0)
				{
					ex = new DataRetrieverException("MatchDataRetriever.service_GetSceneInfoListCompleted() scneneList is empty");
				}
				for (int i = 0 ; i < e.Result.Length ; i++)
				{
					SceneBasic scene = e.Result[i];
					m_scenes.Add(scene);
				}
			}

			if ( ex != null)
			{
				this.m_sceneInfoListException = ex;
			}

			bool bFinish = false;
			lock (this)
			{
				bFinish = CanFinish();
			}
			if ( bFinish)
			{
				DoFinish();
			}
		}

		/// <summary>
		///		Occurred when segmentbasic is completed
		/// </summary>
		/// <param name="sender">Object that caused this event</param>
		/// <param name="e">ASync result</param>
		private void service_GetSegmentInfoListCompleted(object sender, AsyncCompletedEventArgs<SegmentBasic[]> e)
		{
			m_presenterContext.FreezeManager.Unfreeze( FreezeContext.MediaOrDataBufferingOrDownloading);	
			lock (this)
			{
				this.m_bSegmentsCompleted  = true;
			}

			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			bool bOK = ex == null;
			if ( bOK)
			{
				// Unlike scenes, an empty segment list is accepted.
				for (int i = 0 ; i < e.Result.Length ; i++)
				{
					SegmentBasic segment = e.Result[i];
					m_segments.Add(segment);
				}
			}

			if ( ex != null)
			{
				this.m_segmentInfoListException = ex;
			}

			bool bFinish = false;
			lock (this)
			{
				bFinish = CanFinish();
			}
			if ( bFinish)
			{
				DoFinish();
			}

		}

		/// <summary>
		///		Occurred when GetChannelStatus is completed
		/// </summary>
		/// <param name="sender">Object that caused this event</param>
		/// <param name="e">Async result</param>
		private void service_GetChannelStatusCompleted(object sender, AsyncCompletedEventArgs<DCPSecurity.Base.ChannelStatus> e)
		{
			this.m_presenterContext.FreezeManager.Unfreeze( FreezeContext.MediaOrDataBufferingOrDownloading);
			lock (this)
			{
				this.m_bChannelStatusCompleted  = true;
			}
			Exception ex = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			bool bOK = ex == null;
			if ( bOK)
			{
				if ( this.m_parentChannel != null)
				{
					this.m_parentChannel.ChannelStatus = e.Result;
				}
			}
			else
			{
				// A channel-status error alone does not stop completion: DoFinish checks only the
				// other three errors and uses this one only when reporting another failure.
				this.m_channelStatusException = ex;
			}

			bool bFinish = false;
			lock (this)
			{
				bFinish = CanFinish();
			}
			if ( bFinish)
			{
				DoFinish();
			}
		}
		
		#endregion

		#region private methods

		/// <summary>
		///		Called when everything is finished. Called only once.
		/// </summary>
		private void DoFinish()
		{
			// With a trailer, all fetched scenes and segments are replaced by the single trailer
			// scene, so the cache receives one scene and no segments.
			if ( m_trailerScene != null)
			{
				this.m_scenes.Clear();
				this.m_segments.Clear();
				this.m_scenes.Add(m_trailerScene);
			}
			if ( m_matchInfoException == null &&
				m_sceneInfoListException == null &&
				m_segmentInfoListException == null)
			{
				// allow to inject scenes and segments into presenter item 
				if( this.m_presenterDataGlobalCache != null)
				{
					this.m_presenterDataGlobalCache.UpdateOrCreatePresenterItemSceneList( this.m_scenes,
						this.m_piMatch.ContentReference.PoolId, this.m_piMatch.ContentReference.CollectionId, this.m_piMatch.ContentReference.MatchId);
					
					this.m_presenterDataGlobalCache.UpdateOrCreatePresenterItemSegmentList( this.m_segments,
						this.m_piMatch.ContentReference.PoolId, this.m_piMatch.ContentReference.CollectionId);
				}
				
				this.m_piMatch.IsRetrieved = true;
				if ( this.Finished != null)
				{
					this.Finished( this.m_piMatch, m_userState);					
				}
			}
			else
			{
				// When several steps fail, only the first error is reported, in this order: match
				// info, then scenes, then segments, then channel status.
				Exception ex = 
					this.m_matchInfoException != null ? this.m_matchInfoException :
					m_sceneInfoListException != null ? m_sceneInfoListException :
					m_segmentInfoListException != null ? m_segmentInfoListException : m_channelStatusException;
				NotifyError ( ex);
			}
		}
		
		/// <summary>
		///		Test if all asynch data loading operations are finished.
		/// </summary>
		/// <returns>true if all data request are completed</returns>
		private bool CanFinish()
		{
			// The check and the flag set run together under the caller's lock, so DoFinish runs at
			// most once even when the last completions race.
			if ( m_bFinished)
				return false;

			if ( !this.m_bMatchInfoCompleted ||
				!this.m_bScenesCompleted||
				!this.m_bSegmentsCompleted||
				!this.m_bChannelStatusCompleted)
				return false;
			
			m_bFinished = true;
			return true;
		}

		/// <summary>
		/// Sets the match info.
		/// </summary>
		/// <param name="matchBasic">The match basic.</param>
		private void SetMatchInfo( MatchBasic matchBasic)
		{
			this.m_piMatch.MatchBasic = matchBasic;
			if ( !matchBasic.HasTrailer)
			{
				m_trailerScene = null;
			}
			else
			{
				string trailerPath = matchBasic.Trailer;
				SceneBasic trailerScene = new SceneBasic();
				// Id -1 marks the made-up trailer scene. Its cue-out is fixed at 2 * 60 = 120
				// seconds, converted to reference time, whatever the trailer's real length.
				trailerScene.Id = -1;
				trailerScene.MediaPath = trailerPath;
				trailerScene.PreviewPath = trailerPath;
				trailerScene.PDPreviewPath = trailerPath;
				trailerScene.CueIn = 0;
				trailerScene.CueOut = TimeConversion.SecondsToReferenceTime(2 * 60);
				this.m_trailerScene = trailerScene;
			}
		}

		/// <summary>
		///		Notify an exception to the error manager
		/// </summary>
		/// <param name="exception">The exception</param>
		private void NotifyPresenterDataError(Exception exception)
		{
			if ( m_presenterContext != null)
			{
				this.m_presenterContext.ErrorManager.RaiseError( this, exception);
			}
		}
		
		/// <summary>
		///		Notify the error
		/// </summary>
		/// <param name="exception">The source exception</param>
		private void NotifyError( Exception exception)
		{
			if( this.Error != null)
			{
				this.Error( m_piMatch, this.m_userState, exception);
			}
		}

		#endregion

		#region private fields

		/// <summary>
		///		Store the security token that will be used by the retriever
		/// </summary>
		protected string	m_securityToken;

		/// <summary>
		///		Store the source PIMatch
		/// </summary>
		protected PIMatch m_piMatch;

		/// <summary>
		///		Store the omain "state" given in constructor
		/// </summary>
		protected object m_userState;

		/// <summary>
		///		Store the parent channel
		/// </summary>
		protected IPresenterItemChannel m_parentChannel;


		/// <summary>
		///		Indicate that RetrieveData() is called for once
		/// </summary>
		protected bool	m_bCalled;
		/// <summary>
		///		Inidcate if analysis segment need to be exclude during the second TDService 
		/// </summary>
		protected bool m_bExcludeAnnotationSegments;

		/// <summary>
		///		Indicate that all WS call are finished
		/// </summary>
		protected bool	m_bFinished;

		/// <summary>
		///		Indicate the GetMatchInfoService call is finished
		/// </summary>
		protected bool	m_bMatchInfoCompleted;

		/// <summary>
		///		Indicate the GetSceneInfoList call is finished
		/// </summary>
		protected bool	m_bScenesCompleted;

		/// <summary>
		///		Indicate the GetSegmentInfoList call is finihs
		/// </summary>
		protected bool	m_bSegmentsCompleted;

		/// <summary>
		///		Indicate the GetChannelStatus call is finished
		/// </summary>
		protected bool	m_bChannelStatusCompleted;

		/// <summary>
		///		Store the trailrer scene
		/// </summary>
		protected SceneBasic m_trailerScene;

		/// <summary>
		///		List of all scenes
		/// </summary>
		protected List<SceneBasic>	m_scenes;

		/// <summary>
		///		List of all segments
		/// </summary>
		protected List<SegmentBasic>	m_segments;

		/// <summary>
		///		Store the source presenter data global cache
		/// </summary>
		protected PresenterCommon.ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;

		/// <summary>
		///		Store the "strong" source presenter context
		/// </summary>
		protected IPresenterContext		 m_presenterContext;

		/// <summary>
		///		Store the GetChannelStatus raised exception
		/// </summary>
		protected Exception m_channelStatusException;

		/// <summary>
		///		Store the GetMatchInfo raised exception
		/// </summary>
		protected Exception m_matchInfoException;

		/// <summary>
		///		Store the GetSceneInfoList raised exception
		/// </summary>
		protected Exception m_sceneInfoListException;

		/// <summary>
		///		Store the GetSegmentInfoList raised exception
		/// </summary>
		protected Exception m_segmentInfoListException;

		#endregion
	}
}
