using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.AppCompat.App;
using Renmevik.Common;
using static Renmevik.Common.ExtendedDispatcher;
using Renmevik.Component.Media;
using Renmevik.Component.TaggingSession;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Renmevik.Application.EasyCapture
{
  [Activity(Label = "@string/ApplicationName",
            Theme = "@style/RenmevikExpressTaggerTheme",
            WindowSoftInputMode = Android.Views.SoftInput.AdjustPan,
            ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden,
            ResizeableActivity = true)]
  public class LiveReplayActivity : TaggerActivity
  {
    LastActionDispatcherTimer m_hideDrawingToolbarTimer = new LastActionDispatcherTimer();

    const int RC_IPCaptureDeviceSettingsActivity = 10001;
    const int RC_EventSettingsActivity           = 10002;

    ILiveReplayViewModel m_liveReplayViewModel;
    LiveReplaySettings   m_liveReplaySettings;

    ILiveReplayViewModel LiveReplayViewModel
    {
      get { return m_liveReplayViewModel; }
      set
      {
        if (m_liveReplayViewModel != null)
        {
          m_liveReplayViewModel.PropertyChanged -= LiveReplayViewModel_PropertyChanged;
          if (m_liveReplayViewModel.LiveDocumentViewModel != null)
          {
            m_liveReplayViewModel.LiveDocumentViewModel.PropertyChanged -= LiveDocumentViewModel_PropertyChanged;
          }
          m_taggerFragment.LiveReplayViewModel = null;
        }

        m_liveReplayViewModel = value;

        if (m_liveReplayViewModel != null)
        {
          m_liveReplayViewModel.PropertyChanged += LiveReplayViewModel_PropertyChanged;
          if (m_liveReplayViewModel.LiveDocumentViewModel != null)
          {
            m_liveReplayViewModel.LiveDocumentViewModel.PropertyChanged += LiveDocumentViewModel_PropertyChanged;
          }
          m_taggerFragment.LiveReplayViewModel = m_liveReplayViewModel;
        }
      }
    }

    protected override void OnCreate(Android.OS.Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      if (m_liveReplaySettings == null)
      {
        var applicationViewModel = ((RenmevikExpressApplication) this.Application).ApplicationController.ApplicationViewModel;
        m_liveReplaySettings     = applicationViewModel.LiveReplaySettings;
      }

      if (m_liveReplayViewModel.LiveDocumentViewModel != null && m_liveReplayViewModel.LiveDocumentViewModel.State < LiveSessionState.Configured)
      {
        m_liveReplayViewModel.LoadFromConfiguration(m_liveReplaySettings);
      }

      TryConnectIfNeeded();
    }

    protected override void OnStart()
    {
      base.OnStart ();

      m_taggerFragment.TaggerView.OpenSettingsRequested += TaggerView_OpenSettingsRequested;
    }

    protected override void OnResume()
    {
      base.OnResume();
    }

    protected override void OnPause()
    {
      base.OnPause();
    }

    protected override void OnStop()
    {
      m_taggerFragment.TaggerView.OpenSettingsRequested -= TaggerView_OpenSettingsRequested;

      base.OnStop();
    }

    protected override void OnDestroy()
    {
      // The toolbar's hiding reads the player, which the tagger's disposal on leaving takes away.
      m_hideDrawingToolbarTimer.Cancel();

      base.OnDestroy();
    }

    protected override void CreateDerived()
    {
      var applicationViewModel = ((RenmevikExpressApplication) this.Application).ApplicationController.ApplicationViewModel;
      LiveReplayViewModel      = applicationViewModel.LiveReplayViewModel;
    }

    protected override void DestroyDerived()
    {
      LiveReplayViewModel = null;
    }

    protected async Task TryConnectIfNeeded()
    {
      if (m_liveReplayViewModel.CanStartSession)
      {
        return;
      }

      if (m_liveReplayViewModel.CanTryConnect)
      {
        await m_liveReplayViewModel.Connect();
      }
      else
      {
        HandleInvalidConfiguration();
      }
    }

    void CloseSelf()
    {
      m_userWantToLeave = true;
      this.Finish();
    }

    void SaveLiveReplaySettings()
    {
      var settingsPersister = new XmlVersionableSettingsPersister();
      settingsPersister.SaveSettings(m_liveReplaySettings);
    }

    protected void HandleLiveCollaborationError(Exception ex)
    {
    }

    protected void HandleConnectionError(Exception ex)
    {
      if (null == ex)
      {
        return;
      }

      if (m_liveReplayViewModel.State == LiveReplayState.Undefined ||
          m_liveReplayViewModel.State == LiveReplayState.Review)
      {
        return;
      }

      var          title   = EasyCaptureStrings.IDS_IPC_TITLE;
      var          message = ex is MediaRecorderException ? MediaRecorderExceptionMessages.MessageFor(ex as MediaRecorderException) : ex.Message;

      using (var builder = new AlertDialog.Builder(this, Resource.Style.CustomDialogTheme))
      {
        builder.SetTitle(title);
        builder.SetMessage(message);
        builder.SetCancelable(false);
        builder.SetNegativeButton(EasyCaptureStrings.IDS_CLOSE, (sender, args) =>
        {
          CloseSelf();
        });
        builder.SetNeutralButton(EasyCaptureStrings.IDS_SETUP, (sender, args) =>
        {
          OpenIPSourceSettings();
        });

        if (m_liveReplayViewModel.CanTryConnect)
        {
          builder.SetPositiveButton(EasyCaptureStrings.IDS_RETRY, (sender, args) =>
          {
            var task = TryConnectIfNeeded();
          });
        }

        builder.Create().Show();
      }
    }

    protected void HandleStreamingError(Exception ex)
    {
      if (null == ex)
      {
        return;
      }

      Dispatcher.Invoke(() =>
      {
        using (var builder = new AlertDialog.Builder(this, Resource.Style.CustomDialogTheme))
        {
          string message = ex.Message;
          if (ex is MediaRecorderException)
          {
            message = MediaRecorderExceptionMessages.MessageFor(ex as MediaRecorderException);
          }

          builder.SetTitle(EasyCaptureStrings.IDS_IPC_TITLE);
          builder.SetMessage(message);
          builder.SetCancelable(false);
          builder.SetPositiveButton(EasyCaptureStrings.IDS_OK, (IDialogInterfaceOnClickListener)null);
          builder.Create().Show();
        }
      });
    }

    protected void HandleRecordingError(Exception ex)
    {
    }

    protected void HandleInvalidConfiguration()
    {
      if (m_liveReplayViewModel.CanTryConnect)
      {
        return;
      }
      else if (!m_liveReplayViewModel.LiveDocumentViewModel.HasValidConfiguration)
      {
        HandleInvalidLiveDocumentConfiguration();
      }
      else if (!m_liveReplayViewModel.LiveCollaborationViewModel.HasValidConfiguration)
      {
        HandleLiveCollaborationIssue();
      }
    }

    protected void HandleInvalidLiveDocumentConfiguration()
    {
      using (var builder = new AlertDialog.Builder(this, Resource.Style.CustomDialogTheme))
      {
        builder.SetTitle(EasyCaptureStrings.IDS_IPC_TITLE);
        builder.SetMessage(EasyCaptureStrings.IDS_IPC_ERROR_NO_CAMERA);
        builder.SetCancelable(false);
        builder.SetNegativeButton(EasyCaptureStrings.IDS_CLOSE, (sender, args) =>
        {
          CloseSelf();
        });
        builder.SetNeutralButton(EasyCaptureStrings.IDS_SETUP, (sender, args) =>
        {
          OpenIPSourceSettings();
        });

        builder.Create().Show();
      }
    }

    protected void HandleLiveCollaborationIssue(Exception ex = null)
    {
      string title = string.Empty;
      string message = string.Empty;

      if (null != ex)
      {
        var taggingSessionException = ex as TaggingSessionException;
        if (taggingSessionException != null && taggingSessionException.ErrorCode == ErrorCode.LibNotInstalled)
        {
          message = EasyCaptureStrings.IDS_TS_START_ERRUNAVAILABLE;
        }
        else if (taggingSessionException != null && taggingSessionException.ErrorCode == ErrorCode.InvalidLibVersion)
        {
          message = EasyCaptureStrings.IDS_TS_START_ERRINVALIDVERSION;
        }
        else
        {
          message = EasyCaptureStrings.IDS_TS_START_ERRUNKNOWN;
        }

        title = EasyCaptureStrings.IDS_TS_START_ERR;
      }
      else
      {
        message = EasyCaptureStrings.IDS_TS_UNDEFINEDSERVER_ERR;
        title = string.Empty;
      }

      using (var builder = new AlertDialog.Builder(this, Resource.Style.CustomDialogTheme))
      {
        builder.SetTitle(title);
        builder.SetMessage(message);
        builder.SetCancelable(false);
        builder.SetNegativeButton(EasyCaptureStrings.IDS_CLOSE, (sender, args) =>
        {
          CloseSelf();
        });
        builder.SetNeutralButton(EasyCaptureStrings.IDS_SETUP, (sender, args) =>
        {
          OpenLiveCollaborationSettings(m_liveReplayViewModel.LiveCollaborationViewModel.Configuration);
        });
        builder.SetPositiveButton(EasyCaptureStrings.IDS_DISABLE, (sender, args) =>
        {
          if (m_liveReplayViewModel?.LiveCollaborationViewModel?.Configuration != null)
          {
            m_liveReplayViewModel.LiveCollaborationViewModel.Configuration.UseLiveCollaboration = false;
          }

          var task = TryConnectIfNeeded();
        });

        builder.Create().Show();
      }
    }

    protected void OpenIPSourceSettings()
    {
      OpenSettings(LiveReplaySettingsEnum.CameraSettings);
    }

    protected void OpenLiveCollaborationSettings(ILiveCollaborationConfiguration configuration)
    {
    }

    protected void OpenEventButtonSettings(EventButton eventButton)
    {
    }

    protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
    {
      if (requestCode == RC_IPCaptureDeviceSettingsActivity)
      {
        // Update CaptureDevice.
        m_liveReplayViewModel.LiveDocumentViewModel.Configuration.Device = m_liveReplaySettings.LiveDocumentConfiguration.Device;

        var task = TryConnectIfNeeded();
      }
      else if (requestCode == RC_EventSettingsActivity)
      {
        m_liveReplayViewModel.LoadFromConfiguration(m_liveReplaySettings);

        SaveLiveReplaySettings();
      }
    }

    void TaggerView_OpenSettingsRequested(LiveReplaySettingsEnum settings)
    {
      OpenSettings(settings);
    }

    void OpenSettings(LiveReplaySettingsEnum settings)
    {
      if (settings == LiveReplaySettingsEnum.RecordingSettings)
      {
        m_liveReplaySettings.LiveDocumentConfiguration.RecordSession = !m_liveReplaySettings.LiveDocumentConfiguration.RecordSession;
        m_liveReplayViewModel.LiveDocumentViewModel.LoadFromConfiguration(m_liveReplaySettings.LiveDocumentConfiguration);

        // Play video stream (seek to live) as long as we haven't loaded another document
        m_taggerViewModel.JumpToLive();
        m_taggerViewModel.VideoPlayerViewModel.Play();

        // On done, save settings
        this.SaveLiveReplaySettings();
      }
      else if (settings == LiveReplaySettingsEnum.CameraSettings)
      {
        var intent = new Intent(this, typeof(LiveReplaySettingsActivity));
        this.StartActivityForResult(intent, RC_IPCaptureDeviceSettingsActivity);
      }
      else if (settings == LiveReplaySettingsEnum.EventSettings)
      {
        var intent = new Intent(this, typeof(EventSettingsActivity));
        this.StartActivityForResult(intent, RC_EventSettingsActivity);
      }
    }

    void LiveReplayViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (null == m_taggerViewModel || null == m_liveReplayViewModel)
      {
        return;
      }

      if (BindableObject.IsProperty(sender, e, "State"))
      {
        LiveReplayState state = m_liveReplayViewModel.State;

        if (state == LiveReplayState.Idle)
        {
          if (null != m_taggerViewModel.VideoPlayerViewModel)
          {
            m_taggerViewModel.VideoPlayerViewModel.PlaybackRate = 1.0f;
          }
        }
        else if (state == LiveReplayState.Preview)
        {
          var drawingViewModel = m_taggerViewModel.DrawingViewModel;
          var videoPlayer      = m_taggerViewModel.VideoPlayerViewModel;

          if (!m_taggerViewModel.IsFullView)
          {
            // Do not edit drawing in preview if in mini taggerview

            drawingViewModel.IsToolbarExpanded2 = m_taggerViewModel.PlaybackControlsViewModel.IsLargeTimelineExpanded2;

            if (drawingViewModel.IsToolbarExpanded2)
            {
              m_hideDrawingToolbarTimer.TimedInvoke(3500, () =>
              {
                if (videoPlayer.IsPlaying)
                {
                  drawingViewModel.IsToolbarExpanded2 = false;
                }
              });
            }
          }
          else
          {
            // Long (infinity) TimeLine: make sure you collapse the Button Slot when pre-viewing
            drawingViewModel.IsToolbarExpanded2 = false;
          }
        }
        else if (state == LiveReplayState.Session)
        {
          m_hideDrawingToolbarTimer.Cancel();
        }

        var applicationViewModel        = ((RenmevikExpressApplication) this.Application).ApplicationController.ApplicationViewModel;
        m_taggerViewModel.IsDrawingEnabled = (applicationViewModel?.ApplicationConfiguration?.AllowScratchPad ?? true) && !m_liveReplayViewModel.IsInPreview;
      }
    }

    void LiveDocumentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (BindableObject.IsProperty(sender, e, "RecordingError"))
      {
        HandleRecordingError(m_liveReplayViewModel?.LiveDocumentViewModel.RecordingError);
      }
      else if (BindableObject.IsProperty(sender, e, "StreamingError"))
      {
        HandleStreamingError(m_liveReplayViewModel?.LiveDocumentViewModel.StreamingError);
      }
      else if (BindableObject.IsProperty(sender, e, "ConnectionError"))
      {
        HandleConnectionError(m_liveReplayViewModel?.LiveDocumentViewModel.ConnectionError);
      }
    }

    protected override bool TryCloseTaggerDerived()
    {
      if (m_liveReplayViewModel.State == LiveReplayState.Idle)
      {
        return true;
      }
      else if (m_liveReplayViewModel.State == LiveReplayState.Review)
      {
        m_liveReplayViewModel.ExitReview();

        var task = TryConnectIfNeeded();
      }

      return false;
    }

    protected override bool CanShowHelp()
    {
      return false;
    }

    protected override void CloseDocument()
    {
      if (m_liveReplayViewModel.IsInPreview)
      {
        m_liveReplayViewModel.EnterIdle();
      }
      else
      {
        base.CloseDocument();
      }
    }

    protected override void ReopenDocument()
    {
      if (m_liveReplayViewModel.IsInPreview)
      {
        m_liveReplayViewModel.ExitIdle();
        var task = TryConnectIfNeeded();
      }
      else
      {
        base.ReopenDocument();
      }
    }

    protected override void StoreDerivedTaggerState(IVideoPlayerViewModel videoPlayerViewModel, TaggerActivityState state)
    {
      ILiveReplayViewModel liveReplayViewModel = m_liveReplayViewModel;

      if (null == state || null == videoPlayerViewModel || null == liveReplayViewModel)
      {
        return;
      }

      bool inLive = videoPlayerViewModel.IsLive || liveReplayViewModel.IsInPreview;
      state.IsLive = inLive;
    }

    protected override void RestoreTaggerState(IVideoPlayerViewModel videoPlayerViewModel, TaggerActivityState oldState)
    {
      ITaggerViewModel  taggerViewModel     = m_taggerViewModel;

      if (null == oldState || null == videoPlayerViewModel || null == taggerViewModel)
      {
        return;
      }

      if (oldState.IsLive)
      {
        Dispatcher.TimedInvoke(200, () =>
        {
          taggerViewModel.JumpToLive();
          videoPlayerViewModel.Play();
        });
      }
      else
      {
        Dispatcher.TimedInvoke(200, () =>
        {
          base.RestoreTaggerState(videoPlayerViewModel, oldState);
        });
      }
    }

  }
}
