// Stand-in for the Android host API (AndroidX.Core.App.NotificationCompat): a plain replacement holding only what the app calls; it does no device work.

using Android.App;
using Android.Content;

namespace AndroidX.Core.App;

/// <summary>Builds notifications.</summary>
public static class NotificationCompat
{
	public const int PriorityDefault = 0;
	public class Builder : Java.Lang.Object
	{
		readonly Notification m_notification = new Notification();
		public Builder(Context context, string channelId) { }
		public Builder SetContentTitle(string title) { m_notification.Title = title; return this; }
		public Builder SetContentText(string text) { m_notification.Text = text; return this; }
		public Builder SetSmallIcon(int icon) => this;
		public Builder SetColor(int argb) => this;
		public Builder SetAutoCancel(bool autoCancel) => this;
		public Builder SetPriority(int pri) => this;
		public Builder SetContentIntent(PendingIntent intent) { m_notification.ContentIntent = intent; return this; }
		public Builder SetStyle(Java.Lang.Object style) => this;
		public Notification Build() => m_notification;
	}
}
