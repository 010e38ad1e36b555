// Stand-in for Firebase (Xamarin.Firebase) (Firebase.Messaging.FirebaseMessagingService): a plain replacement holding only what the app calls; nothing leaves this machine.

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System;

namespace Firebase.Messaging;

/// <summary>Receives push messages and new tokens; the host may deliver a message with Deliver.</summary>
public class FirebaseMessagingService : Service
{
	public FirebaseMessagingService() { }
	public FirebaseMessagingService(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public virtual void OnNewToken(string token) { }
	public virtual void OnMessageReceived(RemoteMessage message) { }
	public override IBinder OnBind(Intent intent) => null;
	/// <summary>Delivers a message as the push service would.</summary>
	public void Deliver(RemoteMessage message) => OnMessageReceived(message);
}
