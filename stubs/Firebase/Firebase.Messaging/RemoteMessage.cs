// Stand-in for Firebase (Xamarin.Firebase) (Firebase.Messaging.RemoteMessage): a plain replacement holding only what the app calls; nothing leaves this machine.

using System.Collections.Generic;

namespace Firebase.Messaging;

/// <summary>A push message: its data and an optional notification.</summary>
public class RemoteMessage : Java.Lang.Object
{
	readonly Notification m_notification;
	public RemoteMessage(IDictionary<string, string> data, string title, string body)
	{
		Data = data ?? new Dictionary<string, string>();
		if (title != null || body != null) m_notification = new Notification(title, body);
	}
	public IDictionary<string, string> Data { get; }
	public Notification GetNotification() => m_notification;
	public class Notification : Java.Lang.Object
	{
		public Notification(string title, string body) { Title = title; Body = body; }
		public string Title { get; }
		public string Body { get; }
	}
}
