/*
 * Declares one track in a composition, with its own start and end, the composition's start and
 * end, and shifting of its start by a frame delta.
 */
namespace Renmevik.ViewModel.Tagger
{
	public interface IVideoTrackViewModel : IViewModelBase, System.IDisposable
	{
		#region Properties

		long CompositionStart { get; }

		long CompositionEnd { get; }

		long Start { get; }

		long End { get; }

		#endregion Properties

		#region Methods

		void ModifyStart(int deltaFrames);

		#endregion Methods
	}
}
