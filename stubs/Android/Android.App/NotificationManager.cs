// Stand-in for the Android host API (Android.App.NotificationManager): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using System.Collections.Generic;

namespace Android.App;

/// <summary>Keeps the channels and the notifications posted, by id.</summary>
public class NotificationManager : Java.Lang.Object
{
	static readonly NotificationManager s_instance = new NotificationManager();
	public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();
	public Dictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();
	internal static NotificationManager Instance => s_instance;
	public static NotificationManager FromContext(Context context) => s_instance;
	public void CreateNotificationChannel(NotificationChannel channel) { lock (Channels) Channels[channel.Id] = channel; }
	public void Notify(int id, Notification notification) { lock (Posted) Posted[id] = notification; }
	public void Cancel(int id) { lock (Posted) Posted.Remove(id); }
	public void CancelAll() { lock (Posted) Posted.Clear(); }
}
