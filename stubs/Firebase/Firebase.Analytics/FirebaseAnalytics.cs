// Stand-in for Firebase (Xamarin.Firebase) (Firebase.Analytics.FirebaseAnalytics): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.Content;
using Android.OS;
using System.Collections.Generic;

namespace Firebase.Analytics;

/// <summary>Analytics: the events logged are kept in memory (nothing is sent).</summary>
public sealed class FirebaseAnalytics : Java.Lang.Object
{
	static FirebaseAnalytics s_instance;
	public static FirebaseAnalytics GetInstance(Context context) => s_instance ??= new FirebaseAnalytics();
	public List<(string Name, Bundle Parameters)> Events { get; } = new List<(string, Bundle)>();
	public void LogEvent(string name, Bundle parameters) { lock (Events) Events.Add((name, parameters)); }
}
