// Stand-in for the Android host API (Android.Provider.MediaStore): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Provider;

public static class MediaStore
{
	/// <summary>Asks the device's camera to record a video; its answer's Data is the video's uri.</summary>
	public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
}
