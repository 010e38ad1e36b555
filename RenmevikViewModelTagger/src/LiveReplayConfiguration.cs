using System.ComponentModel;

using Renmevik.Common;

namespace Renmevik.ViewModel.Tagger
{
  /// <summary>
  /// Class that describes the live replay configuration.
  /// </summary>
  public class LiveReplayConfiguration : BindableObject, ILiveReplayConfiguration, System.ComponentModel.INotifyPropertyChanged
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public LiveReplayConfiguration()
    { }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="configuration">Configuration.</param>
    public LiveReplayConfiguration(ILiveReplayConfiguration configuration)
    {
      // Both inner configurations are created by their field initializers before this runs, so
      // DeepCopyFrom can copy into them.
      DeepCopyFrom(configuration);
    }

    /// <summary>
    /// Live collaboration configuration.
    /// </summary>
    public ILiveCollaborationConfiguration LiveCollaborationConfiguration => m_liveCollaborationConfiguration;

    /// <summary>
    /// Live document configuration.
    /// </summary>
    public ILiveDocumentConfiguration LiveDocumentConfiguration => m_liveDocumentConfiguration;

    public EventButton EventButton
    { 
      get => m_eventButton;
      set
      {
        // Reference comparison: assigning an equal but distinct button still swaps the
        // subscription.
        if (m_eventButton == value)
          return;

        // Unsubscribes from the old button so it cannot keep raising EventButton changes here.
        if(m_eventButton != null)
          m_eventButton.PropertyChanged -= OnEventButtonPropertyChanged;

        m_eventButton = value;

        if (m_eventButton != null)
          m_eventButton.PropertyChanged += OnEventButtonPropertyChanged;

        RaisePropertyChanged("EventButton");
      }
    }

    /// <summary>
    /// Makes a copy of the configuration.
    /// </summary>
    /// <param name="configuration">Configuration to copy.</param>
    public void DeepCopyFrom(ILiveReplayConfiguration configuration)
    {
      // Inner configurations are copied into the existing instances, so references handed out
      // earlier stay valid.
      m_liveDocumentConfiguration.DeepCopyFrom(configuration.LiveDocumentConfiguration);
      m_liveCollaborationConfiguration.DeepCopyFrom(configuration.LiveCollaborationConfiguration);

      if(configuration.EventButton == null)
      {
        EventButton = null;
        return;
      }

      // A new button is always created, so this copy never shares a button with the source.
      EventButton = new EventButton();
      configuration.EventButton.DeepCopyTo(EventButton);
    }

    private void OnEventButtonPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // A change inside the button is reported as a change of EventButton as a whole.
      RaisePropertyChanged("EventButton");
    }

    EventButton m_eventButton;

    /// <summary>
    /// Live collaboration configuration.
    /// </summary>
    private LiveCollaborationConfiguration m_liveCollaborationConfiguration = new LiveCollaborationConfiguration();

    /// <summary>
    /// Live document configuration.
    /// </summary>
    private LiveDocumentConfiguration m_liveDocumentConfiguration = new LiveDocumentConfiguration();
  }
}
