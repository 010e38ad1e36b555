// Stand-in for the Android host API (AndroidX.Core.App.NotificationManagerCompat): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Content;

namespace AndroidX.Core.App;

public sealed class NotificationManagerCompat : Java.Lang.Object
{
	public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();
	public void Notify(int id, Notification notification) => ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Notify(id, notification);
}
