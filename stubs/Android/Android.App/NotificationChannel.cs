// Stand-in for the Android host API (Android.App.NotificationChannel): a plain replacement holding only what the app calls; it does no device work.

namespace Android.App;

public class NotificationChannel : Java.Lang.Object
{
	public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
	public string Id { get; }
	public string Name { get; }
	public NotificationImportance Importance { get; }
	public string Description { get; set; }
}
