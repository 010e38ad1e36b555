using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Timeline of a composition of several tracks, each with its own start and end.
	/// </summary>
	public interface IVideoCompositionTimelineViewModel
	{
		#region Properties

		/// <summary>
		/// When true, a track's range is limited by the composition position.
		/// </summary>
		bool ConstrainTrackRangeByCompositionPosition { get; set; }

		FrameRate FrameRate { get; }

		long Start { get; }

		long End { get; }

		long PlayRangeStart { get; }

		long PlayRangeEnd { get; }

		/// <summary>
		/// trackIndex is a position in the composition's track list.
		/// </summary>
		long GetTrackStart(int trackIndex);

		long GetTrackEnd(int trackIndex);

		#endregion Properties

		#region Methods

		/// <summary>
		/// This overload moves the start by whole frames at FrameRate. The other sets an absolute
		/// start.
		/// </summary>
		void ModifyTrackStart(int trackIndex, int deltaFrames);

		void ModifyTrackStart(int trackIndex, long newStart);

		/// <summary>
		/// Move the virtual time such that the cue in of all the tracks is 0.
		/// </summary>
		/// <returns>The long.</returns>
		long Normalize();

		#endregion Methods
	}
}
