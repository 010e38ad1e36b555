/*
 * Declares settings contracts for a capture feature: an enum of encoding presets, the shape of one
 * encoding profile (size, frame rate, bitrate factor), and capture settings that combine UI flags,
 * default targets and separate recording and streaming profiles.
 */
using System.ComponentModel;

using Renmevik.ViewModel;

namespace Renmevik.ViewModel.Session
{
	public enum EncodingProfileEnum
	{
		Medium,
		iFrame,
		High,
		HighSpeed,
		iFrameHigh,
		Custom
	}

	public interface IEncodingProfileSettings
	{
		EncodingProfileEnum EncodingProfile { get; set; }
		int EncodingWidth { get; set; }
		int EncodingHeight { get; set; }
		int EncodingFrameRate { get; set; }

		float BitrateFactor { get; set; }
	}

	public interface IEasyCaptureSettings : ISettings, INotifyPropertyChanged, IVersionableSettings
	{
		bool ShowHelp { get; set; }
		bool ShowIntro { get; set; }
		bool UseCellularData { get; set; }
		bool ShowAudioPlayer { get; set; }
		bool ShowSegmentNavigator { get; set; }
        bool EnableSound { get; set; }
		/// <summary>
		/// Getter-only, so callers change profile values through the returned object instead of
		/// replacing it.
		/// </summary>
		IEncodingProfileSettings RecordingProfile { get; }
		IEncodingProfileSettings StreamingProfile { get; }
        bool ShowCaptureGrid { get; set; }

        string CurrentDCPRefString { get; set; }
        long DefaultDownloadToCollection { get; set; }

        // If User is allowed to join more then 1 branded channel, we should store the last one
        long DefaultBrandedChannel { get; set; }

        void SetDefaultDCPRefString();
        bool IsDefaultDCPRefString { get; }

        int MaxLivePreviewDelay { get; set; }

        string LiveDocumentReference { get; set; }
    }
}
