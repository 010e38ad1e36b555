using Renmevik.Component.TaggingSession;
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Contract for joining a shared tagging session. Live collaboration settings are taken from a
	/// configuration object and the session client is exposed once one is booked.
	/// </summary>
	public interface ILiveCollaborationViewModel : INotifyPropertyChanged
	{
		#region Events

		/// <summary>
		/// Raised so the hosting view can show the collaboration settings page. This interface does
		/// not show that page itself.
		/// </summary>
		event OpenCollaborationSettingsHandler OpenSettingsRequested;

		#endregion Events

		#region Methods

		/// <summary>
		/// Replaces the current settings with those of the given configuration.
		/// HasValidConfiguration and CanTryConnect are expected to follow from it.
		/// </summary>
		void LoadFromConfiguration(ILiveCollaborationConfiguration configuration);

		void OpenSettingsPage();

		#endregion Methods

		#region Properties

		ILiveCollaborationConfiguration Configuration { get; }

		bool HasValidConfiguration { get; }

		bool UseLiveCollaboration { get; }

		bool IsConnecting { get; }

		bool CanTryConnect { get; }

		/// <summary>
		/// Holds the last failure from connecting or booking, so the view can show it.
		/// </summary>
		Exception Error { get; }

		/// <summary>
		/// Holds the client of the booked session. BookDefaultSession yields a client of this same
		/// type.
		/// </summary>
		ITaggingSessionClient CurrentSession { get; }

		#endregion Properties

		#region GetAvailableSessions

		/// <summary>
		/// Get available Tagging sessions
		/// </summary>
		System.Threading.Tasks.Task<System.Collections.Generic.List<Renmevik.Component.TaggingSession.TaggingSessionInformation>> GetAvailableSessions();

		#endregion GetAvailableSessions

		#region BookSession

		/// <summary>
		/// Book a tagging session with the setting from this view model
		/// </summary>
		/// <param name="clientName">name of the client to be registered by the server</param>
		System.Threading.Tasks.Task<Renmevik.Component.TaggingSession.ITaggingSessionClient> BookDefaultSession(string clientName);

		#endregion BookSession
	}
}
