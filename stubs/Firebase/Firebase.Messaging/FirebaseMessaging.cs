// Stand-in for Firebase (Xamarin.Firebase) (Firebase.Messaging.FirebaseMessaging): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Firebase.Messaging;

/// <summary>The push service client: the host has no Firebase project, so no token can be had.</summary>
public class FirebaseMessaging : Java.Lang.Object
{
	static readonly FirebaseMessaging s_instance = new FirebaseMessaging();
	public static FirebaseMessaging Instance => s_instance;
	public Android.Gms.Tasks.Task GetToken() => new Android.Gms.Tasks.Task(new Java.IO.IOException("SERVICE_NOT_AVAILABLE"));
}
