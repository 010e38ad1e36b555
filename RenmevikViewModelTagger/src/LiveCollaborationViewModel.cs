using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Renmevik.Common;
using Renmevik.Component.DrawingLib;
using Renmevik.Component.ReporterLib;
using Renmevik.Component.TaggingSession;

namespace Renmevik.ViewModel.Tagger
{
  /// <summary>
  /// View model of the LiveCollaboration configuration page.
  /// </summary>
  public class LiveCollaborationViewModel : BindableObject, IDisposable, ILiveCollaborationViewModel
  {
    #region LiveCollaboration Configuration

    /// <summary>
    /// Copied in the constructor and by LoadFromConfiguration; ownership stays with this view
    /// model, and Dispose nulls it.
    /// </summary>
    private LiveCollaborationConfiguration m_configuration = new LiveCollaborationConfiguration();
      /// <summary>
      /// Timeout in milliseconds for one ConnectAndList call: 4000 gives the connect and the list
      /// request four seconds together, since both share one token source.
      /// </summary>
      private int gdefaultTimeOut = 4000;

      #endregion

      #region TaggingSessionBroker.

      private TaggingSessionBroker m_taggingSessionBroker;

    private CancellationTokenSource m_cancellationTokenSource;

    /// <summary>
    /// Guards m_cancellationTokenSource and m_explicitCancel, which are touched both by the running
    /// connect and by end point changes or Dispose.
    /// </summary>
    private object m_access = new object();

    /// <summary>
    /// Set before every deliberate Cancel so ConnectAndList logs a warning instead of reporting the
    /// cancellation as an Error.
    /// </summary>
    private bool m_explicitCancel;

    #endregion     

    /// <summary>
    /// Constructor.
    /// </summary>
    public LiveCollaborationViewModel()
    {
      m_taggingSessionBroker = new TaggingSessionBroker();
      m_taggingSessionBroker.SessionListChanged += OnSessionListChanged;

      m_configuration.PropertyChanged += OnConfigurationPropertyChanged;
    }

    /// <summary>
    /// The component logger.
    /// </summary>
    public IComponentLogger Logger
    {
      get { return m_logger; }
      set
      {
        if (value == m_logger)
          return;

        m_logger = value;
        // Rebuilt on every logger change; a null value still wraps into a new
        // TaggingSessionLogger.
        m_taggingSessionBroker.Logger = new TaggingSessionLogger(Logger);
      }
    }

    /// <summary>
    /// Live collaboration configuration.
    /// </summary>
    public ILiveCollaborationConfiguration Configuration => m_configuration;

    private IPEndPoint EndPoint
    {
      get => m_configuration.EndPoint;
      set
      {
        if (m_configuration.EndPoint == null && value == null)
          return;

        if (m_configuration.EndPoint != null && m_configuration.EndPoint.Equals(value))
          return;

        // Stores a fresh IPEndPoint so later changes to the caller's instance cannot alter the
        // configuration.
        m_configuration.EndPoint = value != null ? new IPEndPoint(value.Address, value.Port) : null;

        lock (m_access)
        {
          // If a connection is attempted, cancel it
          if (m_cancellationTokenSource != null)
          {
            // The flag is raised before Cancel so the failing connect sees it as deliberate when
            // its catch runs.
            m_explicitCancel = true;
            m_cancellationTokenSource.Cancel();
          }
        }

        // Sessions listed from the old server are dropped, and the joined session is left, because
        // they belong to the previous end point.
        Reset();

        RaisePropertyChanged("Configuration");
        RaisePropertyChanged("HasValidConfiguration");
        return;
      }
    }

    /// <summary>
    /// Determines whether live collaboration feature is active.
    /// </summary>
    public bool UseLiveCollaboration
    {
      get => m_configuration.UseLiveCollaboration;
      private set
      {
        if (m_configuration.UseLiveCollaboration == value)
          return;

        m_configuration.UseLiveCollaboration = value;

        RaisePropertyChanged("UseLiveCollaboration");
        RaisePropertyChanged("Configuration");
        RaisePropertyChanged("HasValidConfiguration");
      }
    }

    /// <summary>
    /// Determines if a an attempt to connect is ongoing.
    /// </summary>
    public bool IsConnecting
    {
      get => m_isConnecting;
      private set
      {
        if (value == m_isConnecting)
          return;

        m_isConnecting = value;
        RaisePropertyChanged("IsConnecting");
      }
    }

    /// <summary>
    /// Determines if the current configuration is valid.
    /// </summary>
    public bool HasValidConfiguration
    {
      get
      {
        // No validation is required since the user can't use LC functionality
        if (!UseLiveCollaboration)
          return true;

        return CanTryConnect;
      }
    }

    /// <summary>
    /// Determines if the connection to the tagging server can be established.
    /// </summary>
    public bool CanTryConnect
    {
      get
      {
        // IPAddress.None is treated as an unset address, as is a missing end point.
        if(m_configuration.EndPoint?.Address == null ||
            m_configuration.EndPoint.Address == IPAddress.None)
          return false;

        // Ports must fall in 0 to 65535; 0 passes this check.
        if (m_configuration.EndPoint.Port < 0 || m_configuration.EndPoint.Port > 65535)
          return false;

        return true;
      }
    }

    /// <summary>
    /// Stores error.
    /// </summary>
    public Exception Error
    {
      get => m_error;
      private set
      {
        if (m_error == value)
          return;

        m_error = value;
        RaisePropertyChanged("Error");
      }
    }

    /// <summary>
    /// Current session.
    /// </summary>
    public ITaggingSessionClient CurrentSession
    {
      get => m_currentSession;
      private set
      {
        if (m_currentSession == value)
          return;

        // The previous session is left without awaiting, so a failure there is not seen here.
        if (m_currentSession != null)
          m_currentSession.LeaveSessionAsync();

        m_currentSession = value;

        RaisePropertyChanged("CurrentSession");
      }
    }

    /// <summary>
    /// Gets local session id.
    /// </summary>
    private string SelectedSessionId
    {
      get => m_configuration.SessionId;
      set 
      {
        if (m_configuration.SessionId == value)
          return;

        // Selecting requires a listed session; any id not in m_lcSessions throws.
        if(m_lcSessions == null || m_lcSessions.Count == 0)
        {
          throw new Exception("LiveCollaborationViewModel: cannot select session since list of session is empty");
        }

        if (m_lcSessions.FindIndex(tgi => (tgi.Id == value)) == -1)
        {
          throw new Exception("LiveCollaborationViewModel: the selected session does not belong to the current session list");
        }

        m_configuration.SessionId = value;

        // Changing the session id drops the joined client so a later join targets the new id.
        CurrentSession = null;
      }
    }

    public async Task<List<TaggingSessionInformation>> GetAvailableSessions()
    {
      await ConnectAndList();

      return m_lcSessions;
    }

    /// <summary>
    /// Attempts to connect to a session.
    /// If the connection has not be tested a new one is created.
    /// If a session name is given in parameters try to attach to it without a prior ConnectAndList test
    /// Otherwise, connects to the first session in the LCSessions list (supposes that connections are being tested)
    /// </summary>
    /// <returns></returns>
    public async Task<ITaggingSessionClient> BookDefaultSession(string clientName)
    {
      bool ok = true;
      // Listing only runs when nothing is cached; with a cached list the stored SessionId is
      // joined directly.
      if (m_lcSessions == null || m_lcSessions.Count == 0)
      {
        // ConnectAndList throws rather than returning false when the end point is invalid, so that
        // exception reaches the caller.
        ok = await ConnectAndList();
      }

      if (!ok)
        return null;

      IsConnecting = true;
      try
      {
        // Joins m_configuration.SessionId, which SelectDefaultSession filled when the list was
        // loaded; it can still be null if the server listed no sessions.
        CurrentSession = await m_taggingSessionBroker.JoinSessionAsync(m_configuration.SessionId, clientName, default);
        return CurrentSession;
      }
      catch (Exception ex)
      {
        Logger?.LogError("LiveCollaborationViewModel.BookDefaultSession: Reporting error", ex);
        Error = ex;
        return null;
      }
      finally
      {
        IsConnecting = false;
      }
    }

    /// <summary>
    /// Loads from configuration.
    /// </summary>
    /// <param name="configuration">Configuration.</param>
    public void LoadFromConfiguration(ILiveCollaborationConfiguration configuration)
    {
      // Check whether the configuration needs to be updates
      var hasChanged = false;
      // Equality is checked both ways so a null on either side is handled without calling Equals
      // on null.
      var sameEndPoint = (m_configuration.EndPoint == null && configuration.EndPoint == null);
      sameEndPoint = sameEndPoint || (m_configuration.EndPoint != null && m_configuration.EndPoint.Equals(configuration.EndPoint));
      sameEndPoint = sameEndPoint || (configuration.EndPoint != null && configuration.EndPoint.Equals(m_configuration.EndPoint));

      hasChanged = !sameEndPoint;
      hasChanged = hasChanged || (m_configuration.SessionId != configuration.SessionId);
      hasChanged = hasChanged || (m_configuration.UseLiveCollaboration != configuration.UseLiveCollaboration);

      if (!hasChanged)
        return;

      // Only an actual change in end point, session id or usage flag is copied, so bindings are
      // not refreshed for nothing.
      m_configuration.DeepCopyFrom(configuration);

      RaisePropertyChanged("Configuration");
      RaisePropertyChanged("HasValidConfiguration");
    }

    /// <summary>
    /// Calls method to open the collaboration settings of the live viewer.
    /// </summary>
    public void OpenSettingsPage()
    {
      OpenSettingsRequested?.Invoke(this, Configuration);
    }


    /// <summary>
    /// Connects to the LC task server and retrieves available sessions.
    /// </summary>
    /// <returns></returns>
    protected async Task<bool> ConnectAndList()
    {
      if (!CanTryConnect)
      {
        throw new Exception("LiveCollaborationViewModel: cannot connect because end point is not valid");
      }

      // Any earlier attempt is cancelled and replaced, so only the latest call owns the token
      // source; each call's finally disposes only its own.
      CancellationTokenSource cancellationTokenSource;
      CancellationToken cancellationToken;
      lock (m_access)
      {
        if (m_cancellationTokenSource != null)
        {
          m_explicitCancel = true;
          m_cancellationTokenSource.Cancel();
          m_cancellationTokenSource.Dispose();
          m_cancellationTokenSource = null;
        }

        // The token source cancels itself after gdefaultTimeOut, so a hung server ends as a
        // cancellation.
        m_cancellationTokenSource = new CancellationTokenSource(gdefaultTimeOut);
        cancellationTokenSource = m_cancellationTokenSource;
        cancellationToken = cancellationTokenSource.Token;
        m_explicitCancel = false;
      }

      // Cleared before each attempt so Error only reflects the latest one.
      Error = null;
      IsConnecting = true;
      try
      {
        var serverUrl = $"{m_configuration.EndPoint.Address}:{m_configuration.EndPoint.Port}";
        await m_taggingSessionBroker.ConnectAsync(serverUrl, cancellationToken);
        var taggingSessions = await m_taggingSessionBroker.GetAvailableTaggingSessionsAsync(cancellationToken);
        m_lcSessions = new List<TaggingSessionInformation>(taggingSessions);
        // Runs before returning true so a joinable id is set once a non-empty list exists.
        SelectDefaultSession();

        return true;
      }
      catch (TaggingSessionException ex)
      {
        // Only TaggingSessionException is caught here; any other exception reaches the caller
        // after the finally runs.
        Reset();

        // Timeouts leave m_explicitCancel false and are reported as errors; only deliberate
        // cancels are silenced.
        if (!m_explicitCancel)
        {
          Logger?.LogError("LiveCollaborationViewModel.ConnectAndList: Reporting error", ex);
          Error = ex;
        }
        else
        {
          Logger?.LogWarning("LiveCollaborationViewModel.ConnectAndList: Explicit cancel");
        }

        return false;
      }
      finally
      {
        // Disposes the cancellation token to prevent memory leaks
        lock (m_access)
        {
          // Only the token source created by this call is disposed.
          if (m_cancellationTokenSource != null && m_cancellationTokenSource == cancellationTokenSource)
          {
            m_cancellationTokenSource.Dispose();
            m_cancellationTokenSource = null;
          }
        }

        IsConnecting = false;
      }
    }

    /// <summary>
    /// Selects the default session id in the sessions list.
    /// </summary>
    private void SelectDefaultSession()
    {
      if (m_lcSessions == null || m_lcSessions.Count == 0)
      {
        return;
      }

      // If the current session is valid, no need to change it
      // Default session might be the same for all members of the same LC session
      if (!string.IsNullOrEmpty(m_configuration.SessionId))
      {
        // A stored id still on the server is kept, so members of one shared session stay together.
        if (m_lcSessions.FindIndex(tgi => (tgi.Id == m_configuration.SessionId)) != -1)
        {
          return;
        }
      }

      // Otherwise the first listed session becomes the default.
      m_configuration.SessionId = m_lcSessions[0].Id;
    }

    /// <summary>
    /// Resets state to its default value.
    /// </summary>
    private void Reset()
    {
      if (m_lcSessions != null)
      {
        m_lcSessions.Clear();
        m_lcSessions = null;
      }

      CurrentSession = null;

      // Raised even when CurrentSession did not change, so bindings refresh after the list is
      // cleared.
      RaisePropertyChanged("CurrentSession");
    }

    /// <summary>
    /// IDisposable interface.
    /// </summary>
    public void Dispose()
    {
      if (m_taggingSessionBroker != null)
      {
        m_taggingSessionBroker.SessionListChanged -= OnSessionListChanged;

        // Always force the disconnection to prevent unwanted behavior
        try
        {
          // The disconnect is started but not awaited; the discard avoids a warning, and the catch
          // only covers exceptions thrown synchronously.
          var _ = m_taggingSessionBroker.DisconnectAsync();
        }
        catch { }
        m_taggingSessionBroker = null;
      }

      if (m_currentSession != null)
      {
        m_currentSession.LeaveSessionAsync();
        m_currentSession = null;
      }

      if (m_configuration != null)
      {
        m_configuration.PropertyChanged -= OnConfigurationPropertyChanged;
        m_configuration = null;
      }

      lock (m_access)
      {
        if (m_cancellationTokenSource != null)
        {
          // Marked as deliberate so a running ConnectAndList logs a warning rather than setting
          // Error on a disposed object.
          m_explicitCancel = true;
          m_cancellationTokenSource.Cancel();
          m_cancellationTokenSource.Dispose();
          m_cancellationTokenSource = null;
        }
      }
    }

    /// <summary>
    /// Callback called when the client library has obtained the sessions list.
    /// </summary>
    /// <param name="sender">Task server.</param>
    /// <param name="taggingSessions">List of sessions</param>
    private void OnSessionListChanged(TaggingSessionBroker sender, IEnumerable<TaggingSessionInformation> taggingSessions)
    {
    }

    /// <summary>
    /// Callback call when the configuration changes.
    /// </summary>
    private void OnConfigurationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if(IsProperty(sender, e, "EndPoint"))
      {
        OnConfigurationEndPointChange();
      }
      else if(IsProperty(sender, e, "SessionId"))
      {
        OnConfigurationSessionChange();
      }
      else if (IsProperty(sender, e, "UseLiveCollaboration"))
      {
        OnUseLiveConfigurationChanged();
        RaisePropertyChanged("UseLiveCollaboration");
      }

      // Raised for every configuration property, including ones without a handler above.
      RaisePropertyChanged("Configuration");
      RaisePropertyChanged("HasValidConfiguration");
    }

    private void OnUseLiveConfigurationChanged()
    {
      if (!m_configuration.UseLiveCollaboration)
      {
        CurrentSession = null;
      }
    }

    /// <summary>
    /// Callback called when the end point of the LC configuration changes.
    /// </summary>
    private void OnConfigurationEndPointChange()
    {
      // When the broker already uses this end point, the current connection and sessions are kept.
      if (m_taggingSessionBroker.EndPoint != null && m_taggingSessionBroker.EndPoint.Equals(m_configuration.EndPoint))
        return;

      lock (m_access)
      {
        // If a connection is attempted, cancel it
        if (m_cancellationTokenSource != null)
        {
          m_explicitCancel = true;
          m_cancellationTokenSource.Cancel();
        }
      }

      Reset();

      RaisePropertyChanged("Configuration");
      RaisePropertyChanged("HasValidConfiguration");
    }

    private void OnConfigurationSessionChange()
    {
      CurrentSession = null;
    }


    /// <summary>
    /// Method to open the settings of the live collaboration.
    /// </summary>
    public event OpenCollaborationSettingsHandler OpenSettingsRequested;

    /// <summary>
    /// The current session.
    /// </summary>
    private ITaggingSessionClient m_currentSession;

    private bool m_isConnecting;

    /// <summary>
    /// List of currently available sessions
    /// </summary>
    private List<TaggingSessionInformation> m_lcSessions;

    /// <summary>
    /// Error state.
    /// </summary>
    private Exception m_error;

    /// <summary>
    /// Where to send componant logging
    /// </summary>
    private IComponentLogger m_logger;
  }

  /// <summary>
  /// Live collaboration configuration.
  /// </summary>
  public class LiveCollaborationConfiguration : BindableObject, ILiveCollaborationConfiguration, System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public LiveCollaborationConfiguration()
    { }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="configuration">Configuration.</param>
    public LiveCollaborationConfiguration(ILiveCollaborationConfiguration configuration)
    {
      DeepCopyFrom(configuration);
    }

    /// <summary>
    /// End point to the live collaboration server.
    /// </summary>
    public IPEndPoint EndPoint
    {
      get => m_endPoint;
      set
      {
        if (m_endPoint == null && value == null)
          return;

        if (m_endPoint != null && m_endPoint.Equals(value))
          return;

        m_endPoint = value != null ? new IPEndPoint(value.Address, value.Port) : null;

        RaisePropertyChanged("EndPoint");
      }
    }

    /// <summary>
    /// ID of the collaboration session.
    /// </summary>
    public string SessionId
    {
      get => m_sessionId;
      set
      {
        if (m_sessionId == value)
          return;

        m_sessionId = value;

        RaisePropertyChanged("SessionId");
      }
    }


    /// <summary>
    /// Determines wether the live collaboration feature is in use.
    /// </summary>
    public bool UseLiveCollaboration
    {
      get => m_useLiveCollaboration;
      set
      {
        if (m_useLiveCollaboration == value)
          return;

        m_useLiveCollaboration = value;

        RaisePropertyChanged("UseLiveCollaboration");
      }
    }

    /// <summary>
    /// Makes a copy of the configuration.
    /// </summary>
    /// <param name="configuration"></param>
    public void DeepCopyFrom(ILiveCollaborationConfiguration configuration)
    {
      var hasChanged = false;
      hasChanged = hasChanged || (SessionId != configuration.SessionId);
      SessionId = configuration.SessionId;

      hasChanged = hasChanged || (UseLiveCollaboration != configuration.UseLiveCollaboration);
      UseLiveCollaboration = configuration.UseLiveCollaboration;

      // Operator precedence makes this (A && B) || C, which still reads as "end points differ"; it
      // is evaluated before EndPoint is overwritten below.
      hasChanged = hasChanged || (EndPoint != null && (!EndPoint.Equals(configuration.EndPoint)) || (EndPoint == null && configuration.EndPoint != null));

      var ep = configuration.EndPoint;
      // A fresh IPEndPoint is made so the source and this copy never share an instance.
      EndPoint = ep == null ? null : new IPEndPoint(ep.Address, ep.Port);

      if (hasChanged)
      {
        // Raised once after all three fields are set, in addition to the per-property
        // notifications.
        ConfigurationChanged?.Invoke(this, System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// Event called when the configuration has changed.
    /// </summary>
    public event System.EventHandler ConfigurationChanged;

    /// <summary>
    /// End point of the live collaboration server.
    /// </summary>
    private IPEndPoint m_endPoint;

    /// <summary>
    /// Id of the collaboration session.
    /// </summary>
    private string m_sessionId;

    /// <summary>
    /// Determines if the collaboration mode is in use.
    /// </summary>
    private bool m_useLiveCollaboration;
  }
}
