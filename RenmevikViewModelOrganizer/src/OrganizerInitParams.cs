using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Initialization parameters for the Organizer
    /// </summary>
    public struct OrganizerInitParams
    {
        /// Context used by presenter module <para/>
        public IPresenterContext PresenterContext { get; set; }

        /// To be used in settings edition and enabling tuned interface parameters <para/>
        public Renmevik.ViewModel.Session.ISettingsManager SettingsManager { get; set; }

        /// Mode of the organizer (used to constraint the behavior of the Organizer to a specific operation) <para/>
        public OrganizerModeEnum OrganizerMode { get; set; }
    }
}
