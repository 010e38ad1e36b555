/*
 * Shows a progress overlay while a live replay session is finishing. Assigning the view model
 * subscribes to change events from it and from its live document view model, then refreshes the
 * view at once. Later State and SessionCompletionProgress changes refresh it again. The cancel
 * button's click handler is attached only through RegisterUIEventHandlers, which the owner calls
 * separately.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.ViewModel.Tagger;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
  public class LiveReplayStatusView : FrameLayout
  {
    ILiveReplayViewModel m_liveReplayViewModel;

    View        m_view;
    ProgressBar m_exportProgressBar;
    TextView    m_exportStatusLabel;
    Button      m_exportCancelButton;

    /// <summary>
    /// Each of the three managed constructors inflates the same child layout through Initialize.
    /// </summary>
    public LiveReplayStatusView(Android.Content.Context context) : base(context)
    {
      Initialize(context);
    }

    public LiveReplayStatusView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
    {
      Initialize(context);
    }

    public LiveReplayStatusView(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
    {
      Initialize(context);
    }

    /// <summary>
    /// This runtime handle constructor does not call Initialize, so the child view fields stay null
    /// on this path.
    /// </summary>
    protected LiveReplayStatusView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }

    void Initialize(Android.Content.Context context)
    {
      var inflater = LayoutInflater.From(context);
      // The layout is inflated detached (null root, not attached), and AddView then makes it the
      // only child of this frame.
      m_view = inflater.Inflate(Resource.Layout.ReviewingStatusView, null, false);

      m_exportProgressBar = m_view.FindViewById<ProgressBar>(Resource.Id.exportProgressBar);
      m_exportStatusLabel   = m_view.FindViewById<TextView>(Resource.Id.exportStatusLabel);
      m_exportCancelButton  = m_view.FindViewById<Button>(Resource.Id.exportCancelButton);

      this.AddView(m_view);
    }

    public ILiveReplayViewModel LiveReplayViewModel
    {
      get { return m_liveReplayViewModel; }
      // Handlers are removed from the old model and its document model before the new model is
      // wired, so a replaced model no longer updates this view.
      set
      {
        if (m_liveReplayViewModel != null)
        {
          m_liveReplayViewModel.PropertyChanged -= LiveReplayViewModel_PropertyChanged;
          if (m_liveReplayViewModel.LiveDocumentViewModel != null)
          {
            m_liveReplayViewModel.LiveDocumentViewModel.PropertyChanged -= LiveDocumentViewModel_PropertyChanged;
          }
        }

        m_liveReplayViewModel = value;

        if (m_liveReplayViewModel != null)
        {
          m_liveReplayViewModel.PropertyChanged += LiveReplayViewModel_PropertyChanged;
          if (m_liveReplayViewModel.LiveDocumentViewModel != null)
          {
            m_liveReplayViewModel.LiveDocumentViewModel.PropertyChanged += LiveDocumentViewModel_PropertyChanged;
          }
          ViewModelToView();
        }
      }
    }

    /// <summary>
    /// Each call with true adds another Click subscription, so calls with true and false must
    /// alternate.
    /// </summary>
    public void RegisterUIEventHandlers(bool register)
    {
      if (register)
      {
        m_exportCancelButton.Click += CancelButton_Click;
      }
      else
      {
        m_exportCancelButton.Click -= CancelButton_Click;
      }
    }

    void ViewModelToView()
    {
      if (null == m_liveReplayViewModel || null == m_liveReplayViewModel.LiveDocumentViewModel)
      {
        return;
      }

      // Values above 1 are capped so the bar cannot pass 100 percent: for example, 1.3 becomes 1.0
      // and the overlay hides.
      float progress = m_liveReplayViewModel.SessionCompletionProgress;
      if (progress > 1.0f)
      {
        progress = 1.0f;
      }

      LiveReplayState state = m_liveReplayViewModel.State;

      Logger.Log(string.Format("LiveReplayStatusView.ViewModelToView: progress={0} state={1}", progress, state));

      // The overlay only ever shows in SessionCompletion state; every other state hides it whatever the
      // progress.
      if (state != LiveReplayState.SessionCompletion)
      {
        this.Visibility = ViewStates.Gone;
        return;
      }

      // Even in SessionCompletion, a progress of exactly 1.0 after capping counts as done and
      // hides the overlay.
      if (progress == 1.0f)
      {
        this.Visibility = ViewStates.Gone;
      }
      else
      {
        this.Visibility = ViewStates.Visible;
        this.BringToFront();

        m_exportStatusLabel.Text = EasyCaptureStrings.IDS_LR_COMPLETINGRECORD;
        // The cancel button becomes Invisible rather than Gone, so it keeps its layout space but
        // cannot be tapped here. The bar takes a percentage, for example 0.42 shows as 42.
        m_exportCancelButton.Visibility = ViewStates.Invisible;
        m_exportProgressBar.Progress    = (int) (progress * 100.0f);
      }
    }

    void CancelButton_Click(Object sender, EventArgs e)
    {
      if (null == m_liveReplayViewModel || null == m_liveReplayViewModel.LiveDocumentViewModel)
      {
        return;
      }

      // The cancel handler reads the document's RecordingProgress rather than the
      // SessionCompletionProgress shown on the bar, and only logs it.
      float progress = m_liveReplayViewModel.LiveDocumentViewModel.RecordingProgress;
      if (progress > 1.0f)
      {
        progress = 1.0f;
      }
      LiveReplayState state = m_liveReplayViewModel.State;

      Logger.LogInfo(string.Format("LiveReplayStatusView.CancelButton_Click: before InterruptRemainingRecording progress={0} state={1}", progress, state));

      m_liveReplayViewModel.LiveDocumentViewModel.InterruptRemainingRecording();
    }

    /// <summary>
    /// Both property names lead to the same full refresh, and any other property change is ignored.
    /// </summary>
    void LiveReplayViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (BindableObject.IsProperty(sender, e, "State"))
      {
        ViewModelToView();
      }
      else if (BindableObject.IsProperty(sender, e, "SessionCompletionProgress"))
      {
        ViewModelToView();
      }
    }

    /// <summary>
    /// The handler is subscribed in the setter but reacts to no property.
    /// </summary>
    void LiveDocumentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }
  }
}
