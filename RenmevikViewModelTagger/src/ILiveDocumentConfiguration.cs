using Renmevik.Component.Media;
using System;
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Settings for a live capture. The capture device and whether the session is recorded.
	/// </summary>
	public interface ILiveDocumentConfiguration : INotifyPropertyChanged
	{
		#region Events

		/// <summary>
		/// Raised each time one of the values of the configuration has changed.
		/// </summary>
		event EventHandler ConfigurationChanged;

		#endregion Events

		#region Properties

		IVideoAudioCaptureDevice Device { get; set; }

		bool RecordSession { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Copies all values from the given configuration, so the copy can change without touching
		/// the source.
		/// </summary>
		void DeepCopyFrom(ILiveDocumentConfiguration configuration);

		#endregion Methods
	}
}
