/*
 * Registered as the app's lifecycle callbacks, it keeps the handler's ActivityContext on the
 * foreground activity. Only resume and destroy act; the other callbacks are there because the
 * interface requires them and do nothing.
 */
using Android.App;
using Android.OS;

namespace Renmevik.Platform.Common.NetAndroid
{
	/// <summary>
	/// Tells the <see cref="PresenterUIHandler"/> which activity is on screen: the last one resumed,
	/// until it is destroyed.
	/// </summary>
	public class ActivityResumedCallback : Java.Lang.Object, Android.App.Application.IActivityLifecycleCallbacks
	{
		readonly PresenterUIHandler m_uiHandler;

		public ActivityResumedCallback(PresenterUIHandler uiHandler)
		{
			m_uiHandler = uiHandler;
		}

		public void OnActivityResumed(Activity activity)
		{
			m_uiHandler.ActivityContext = activity;
		}

		public void OnActivityDestroyed(Activity activity)
		{
			// The check stops the late destroy of an older activity from clearing the context that
			// a newer, already resumed activity has set.
			if (m_uiHandler.ActivityContext == activity)
				m_uiHandler.ActivityContext = null;
		}

		public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
		}

		public void OnActivityStarted(Activity activity)
		{
		}

		public void OnActivityPaused(Activity activity)
		{
		}

		public void OnActivityStopped(Activity activity)
		{
		}

		public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
		}
	}
}
