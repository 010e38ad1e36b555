// Stand-in for the Android host API (Android.App.Notification): a plain replacement holding only what the app calls; it does no device work.

namespace Android.App;

public class Notification : Java.Lang.Object
{
	public string Title { get; set; }
	public string Text { get; set; }
	public PendingIntent ContentIntent { get; set; }
}
