/*
 * Three synchronization choices: recording time, or the playhead on the first scene or event.
 */
namespace Renmevik.ViewModel.Tagger
{
	public enum SynchronizationMethod
	{
		UseRecordingTime,
		PlayheadOnFirstScene,
		PlayheadOnFirstEvent,
	}
}
