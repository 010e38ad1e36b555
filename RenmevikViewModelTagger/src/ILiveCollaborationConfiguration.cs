using System.ComponentModel;
using System.Net;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Settings for live collaboration. ConfigurationChanged signals a change to the configuration,
    /// alongside per-property notifications.
    /// </summary>
    public interface ILiveCollaborationConfiguration : INotifyPropertyChanged
    {
        /// <summary>
        /// A general signal that the configuration changed, separate from PropertyChanged.
        /// </summary>
        event System.EventHandler ConfigurationChanged;

        /// <summary>
        /// the session id for live collaboration
        /// </summary>
        string SessionId { get; set; }

        /// <summary>
        /// the endpoint for looking up session id and sending shift+ctrl when shift+ctrl is pressed
        /// </summary>
        IPEndPoint EndPoint { get; set; }

        /// <summary>
        /// Use Live Collaboratuion feature or not
        /// </summary>
        bool UseLiveCollaboration { get; set; }

        /// <summary>
        /// DeepCopy from another configuration
        /// </summary>
        /// <param name="configuration"></param>
        void DeepCopyFrom(ILiveCollaborationConfiguration configuration);
    }
}
