/*
 * Loads the keyword templates of one channel into three fixed edit view models, one each for
 * match, scene and segment keywords, and tracks whether they are ready. InitSessionContext must be
 * called before BuildForPoolAsync, which uses the session's retriever factory and session manager.
 * Each build clears the three lists, drops readiness and retrieves asynchronously. It then fills
 * the lists and raises change notifications only if no newer build has started meanwhile.
 */
using Renmevik.Component.Session;
using Renmevik.Component.ReporterLib;
using Renmevik.Model.Session;
using Renmevik.Model.Session.Data;
using Renmevik.ViewModel.Session;
using System;
using System.Threading.Tasks;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.ViewModel.Publisher
{
  public class ChannelTemplatedKeywordListEditViewModel : ViewModelBase, IChannelTemplatedKeywordListEditViewModel
  {
    public ChannelTemplatedKeywordListEditViewModel()
    {
    }

    public long ChannelId
    {
      get { return m_poolId; }
    }

    public IComponentLogger Logger { get; set; }

    public bool IsReady
    {
      get
      {
        return m_isReady;
      }
      private set
      {
        // Setting an unchanged value raises no PropertyChanged notification.
        if (value == m_isReady)
          return;

        m_isReady = value;

        this.RaisePropertyChanged("IsReady");
      }
    }

    public ITemplatedKeywordListEditViewModel MatchKeywordEditViewModel
    {
      get { return m_documentKeywordEditViewModel; }
    }

    public ITemplatedKeywordListEditViewModel SceneKeywordEditViewModel
    {
      get { return m_sceneKeywordEditViewModel; }
    }

    public ITemplatedKeywordListEditViewModel SegmentKeywordEditViewModel
    {
      get { return m_segmentKeywordEditViewModel; }
    }

    public void InitSessionContext(ISessionContext sessionContext)
    {
      m_sessionContext = sessionContext;
    }

    public async Task BuildForPoolAsync(long poolId)
    {
      // m_loadingPoolId is never reset, so a repeat request for the pool last requested returns at
      // once, whether or not that load has finished; a request for -1 before any load also
      // returns.
      if (poolId == m_loadingPoolId)
        return;

      TaskCompletionSource<bool> newPoolCompletionSource = new TaskCompletionSource<bool>();
      if (m_sessionContext == null)
      {
        newPoolCompletionSource.SetException(new InvalidOperationException("The session context should be initiliazed first"));
      }

      // Readiness and all three lists are cleared before the await, so views stop showing the
      // previous channel's keywords while the new ones load.
      IsReady = false;
      m_documentKeywordEditViewModel.KeywordTemplates = null;
      m_sceneKeywordEditViewModel.KeywordTemplates = null;
      m_segmentKeywordEditViewModel.KeywordTemplates = null;

      IChannelKeywordTemplateDataRetriever retriever = m_sessionContext.LibraryDataRetrieverFactory.CreateChannelKeywordTemplateDataRetriever();
      KeywordTemplatesUploaderInfo kwTemplateInfo = null;
      // Recorded before the await; a later call overwrites it, which is how the check after
      // retrieval detects a superseded load.
      m_loadingPoolId = poolId;
      try
      {
        LogHelper.LogInfo(Logger, string.Format("ChannelTemplatedKeywordListEditViewModel: retrieveing keywords for channel {0}", poolId));
        kwTemplateInfo = await retriever.RetrieveKeywordTemplateAsync(poolId, m_sessionContext.SessionManager);
      }
      catch (Exception ex)
      {
        // A failed retrieval is only logged. kwTemplateInfo stays null, so all three lists end up
        // null and IsReady still becomes true.
        LogHelper.LogError(Logger, string.Format("ChannelTemplatedKeywordListEditViewModel: could not retrieve keywords for channel {0}. Exception is {1}", poolId, ex));
      }

      // Example: a call for pool 5 awaits, then a call for pool 7 sets m_loadingPoolId to 7. When
      // 5's retrieval finishes, it returns here and leaves the lists to the call for 7.
      if (poolId != m_loadingPoolId)
        return;

      // Any missing level of the retrieved info yields a null list.
      m_documentKeywordEditViewModel.KeywordTemplates = kwTemplateInfo?.MatchKeywordTemplates?.KeywordTemplates;
      m_sceneKeywordEditViewModel.KeywordTemplates = kwTemplateInfo?.SceneKeywordTemplates?.KeywordTemplates;
      m_segmentKeywordEditViewModel.KeywordTemplates = kwTemplateInfo?.SegmentKeywordTemplate?.KeywordTemplates;
      // Stored only after loading; a load replaced by a newer request returns above without storing.
      m_poolId = poolId;

      IsReady = true;
      RaisePropertyChanged(nameof(ChannelId));
      RaisePropertyChanged(nameof(MatchKeywordEditViewModel));
      RaisePropertyChanged(nameof(SceneKeywordEditViewModel));
      RaisePropertyChanged(nameof(SegmentKeywordEditViewModel));
    }

    #region Fields
    private long m_poolId = -1;
    private long m_loadingPoolId = -1;
    private TemplatedKeywordListEditViewModel m_documentKeywordEditViewModel = new TemplatedKeywordListEditViewModel();
    private TemplatedKeywordListEditViewModel m_sceneKeywordEditViewModel = new TemplatedKeywordListEditViewModel();
    private TemplatedKeywordListEditViewModel m_segmentKeywordEditViewModel = new TemplatedKeywordListEditViewModel();
    private bool m_isReady;
    private ISessionContext m_sessionContext;
    #endregion
  }
}
