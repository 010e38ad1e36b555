/*
 * Loads basic and extended data for a batch of scenes through two independent asynchronous
 * web-service calls and merges both into the caller's PIScene objects. Each completion handler
 * stores its result array and exception, then calls TryFinishAndNotifyIfFinished, which does
 * nothing until both replies are in. Results are applied only when both calls succeeded, and a
 * single SceneListLoaded or SceneListLoadError event follows. Each request method may be called
 * once per instance, and both must be called or no event is raised.
 */
using System;
using System.Collections.Generic;

using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;

using Renmevik.Model.WebSession;

using Renmevik.Library.Base;
using Renmevik.Library.Web;

using Renmevik.Model.Session;

namespace Renmevik.Model.WebPresenter
{
	public class SceneListRetriever
	{
		private IPresenterContext		m_presenterContext;
		private List<PIScene>			m_piScenes;
		private object					m_userState;

		private long[]							m_sceneIds;
		/// <summary>
		/// Two separate maps over the same scenes let each kind of result be applied and removed on
		/// its own, so a scene can take one basic and one extended update.
		/// </summary>
		private Dictionary<long, PIScene>		m_sceneBasicMap = new Dictionary<long, PIScene>();
		/// <summary>
		/// Raw replies are kept here until both calls have completed, so nothing is written into a
		/// scene if the other call fails.
		/// </summary>
		private SceneBasic[]					m_retrievedSceneBasics;
		private Dictionary<long, PIScene>		m_sceneExtendedMap = new Dictionary<long, PIScene>();
		private SceneExtendedWithId[]			m_retrievedSceneExtendeds;

		/// <summary>
		/// The Retrieved flags mark a reply as received, whether it succeeded or not; the
		/// Retrieving flags guard against a second request of the same kind.
		/// </summary>
		private bool							m_sceneBasicListRetrieved;
		private bool							m_sceneBasicListRetrieving;
		private Exception						m_sceneBasicException;
		private bool							m_sceneExtendedListRetrieved;
		private bool							m_sceneExtendedListRetrieving;
		private Exception						m_sceneExtendedException;

		public event SceneListLoadedHandler SceneListLoaded;
		public event SceneListLoadErrorHandler SceneListLoadError;

		/// <summary>
		/// For a duplicate Id both maps keep the last PIScene, while the id array sent to the
		/// service keeps every occurrence.
		/// </summary>
		public SceneListRetriever(IPresenterContext presenterContext, List<PIScene> piScenes, object userState)
		{
			m_presenterContext = presenterContext;
			m_piScenes = piScenes;
			m_userState = userState;
			m_sceneIds = new long[m_piScenes.Count];
			for (int ii = 0; ii < piScenes.Count; ii++)
			{
				PIScene piScene = piScenes[ii];
				m_sceneIds[ii] = m_piScenes[ii].Id;
				m_sceneBasicMap[piScene.Id] = piScene;
				m_sceneExtendedMap[piScene.Id] = piScene;
			}
		}

		public void RetrieveSceneBasicList()
		{
			if (m_sceneBasicListRetrieving == true)
			{
				throw (new Exception("RetrieveSceneBasicList: called more than once"));
			}
			m_sceneBasicListRetrieving = true;

			WebServiceClient service = WebServiceClient.Create();
			service.GetScenesInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<SceneBasic[]>>(Service_GetScenesInfoListCompleted);
			service.GetScenesInfoListAsync(m_sceneIds, m_presenterContext.SessionManager.SecurityToken);
		}

		/// <summary>
		/// The retrieved flag is set even on failure, so the pair can still finish and report the
		/// error.
		/// </summary>
		private void Service_GetScenesInfoListCompleted(object sender, AsyncCompletedEventArgs<SceneBasic[]> e)
		{
			Exception exception = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (exception == null)
			{
				if (e.Result == null)
				{
					exception = new DataRetrieverException("GlobalCacheManager.Service_GetScenesInfoListCompleted() sceneList is null");
				}
				else
				{
					m_retrievedSceneBasics = e.Result;
				}
			}
			m_sceneBasicListRetrieved = true;
			m_sceneBasicException = exception;
			TryFinishAndNotifyIfFinished();
		}

		private void DoSceneBasicListRetrieved(SceneBasic[] sceneBasics)
		{
			for (int ii = 0; ii < sceneBasics.Length; ii++)
			{
				SceneBasic sceneBasic = sceneBasics[ii];
				PIScene piScene;
				if (m_sceneBasicMap.TryGetValue(sceneBasic.Id, out piScene))
				{
					m_sceneBasicMap.Remove(sceneBasic.Id);
					piScene.Invalidate(sceneBasic);
				}
			}
		}

		public void RetrieveSceneExtendedList()
		{
			if (m_sceneExtendedListRetrieving == true)
			{
				throw (new Exception("RetrieveSceneExtendedList: called more than once"));
			}
			m_sceneExtendedListRetrieving = true;

			WebServiceClient service = WebServiceClient.Create();
			service.GetSceneExtendedInfoListCompleted += new EventHandler<AsyncCompletedEventArgs<SceneExtendedWithId[]>>(Service_GetSceneExtendedInfoListCompleted);
			service.GetSceneExtendedInfoListAsync(m_sceneIds, m_presenterContext.SessionManager.SecurityToken);
		}

		private void Service_GetSceneExtendedInfoListCompleted(object sender, AsyncCompletedEventArgs<SceneExtendedWithId[]> e)
		{
			Exception exception = ErrorHelper.ValidateDataServiceWCFClientResult(e);
			if (exception == null)
			{
				if (e.Result == null)
				{
					exception = new DataRetrieverException("GlobalCacheManager.Service_GetSceneExtendedInfoListCompleted() sceneList is null");
				}
				else
				{
					m_retrievedSceneExtendeds = e.Result;
				}
			}
			m_sceneExtendedListRetrieved = true;
			m_sceneExtendedException = exception;
			TryFinishAndNotifyIfFinished();
		}

		private void DoSceneExtendedListRetrieved(SceneExtendedWithId[] sceneExtendeds)
		{
			for (int ii = 0; ii < sceneExtendeds.Length; ii++)
			{
				SceneExtendedWithId sceneExtended = sceneExtendeds[ii];
				PIScene piScene;
				if (m_sceneExtendedMap.TryGetValue(sceneExtended.Id, out piScene))
				{
					m_sceneExtendedMap.Remove(sceneExtended.Id);
					// Only the SceneExtended part of the reply goes to Invalidate; the wrapper's
					// Id is used just to find the scene.
					piScene.Invalidate(sceneExtended.SceneExtended);
				}
			}
		}

		/// <summary>
		/// Called by both completion handlers, and only the call made once both flags are set does
		/// any work. Example: if the extended reply comes first, its call returns at the flag
		/// check; when the basic reply then arrives, both flags are true and the results are
		/// applied. Basic data is applied before extended data. Unlike the match list, the loaded
		/// event carries every requested scene, including ones the service did not return. When
		/// both calls fail, the basic exception is the one reported.
		/// </summary>
		private void TryFinishAndNotifyIfFinished()
		{
			if ((m_sceneBasicListRetrieved == false) || (m_sceneExtendedListRetrieved == false))
			{
				return;
			}
			if ((m_sceneBasicException == null) && (m_sceneExtendedException == null))
			{
				DoSceneBasicListRetrieved(m_retrievedSceneBasics);
				DoSceneExtendedListRetrieved(m_retrievedSceneExtendeds);
				List<IPresenterItemScene> notifPiScenes = new List<IPresenterItemScene>(m_piScenes);
				if (SceneListLoaded != null)
				{
					SceneListLoaded(notifPiScenes, m_userState);
				}
			}
			else
			{
				if (SceneListLoadError != null)
				{
					SceneListLoadError(null, null, (m_sceneBasicException != null) ? m_sceneBasicException : m_sceneExtendedException);
				}
			}
		}
	}
}
