/*
 * Declares a settings contract that bundles a live-document configuration, a live-collaboration
 * configuration and an event button, with change notification and deep copying.
 */
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
	public interface ILiveReplayConfiguration : INotifyPropertyChanged
	{
		#region Properties

		ILiveDocumentConfiguration LiveDocumentConfiguration { get; }

		ILiveCollaborationConfiguration LiveCollaborationConfiguration { get; }

		EventButton EventButton { get; set; }

		#endregion Properties

		#region Methods

		void DeepCopyFrom(ILiveReplayConfiguration configuration);

		#endregion Methods
	}
}
