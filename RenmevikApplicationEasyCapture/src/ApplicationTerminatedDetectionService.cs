/*
 * Runs as a started, unbound service that sets the app-wide WillTerminate flag and stops itself
 * when the task is removed; NotSticky keeps the system from restarting it after a kill.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Renmevik.Common;

namespace Renmevik.Application.EasyCapture
{
	[Service]
	public class ApplicationTerminatedDetectionService : Service
	{
		public override IBinder OnBind(Intent intent)
		{
			return null;
		}

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			return StartCommandResult.NotSticky;
		}

		public override void OnCreate()
		{
			base.OnCreate();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override void OnTaskRemoved(Intent rootIntent)
		{
			ApplicationLifeCycle.Instance.WillTerminate = true;
			this.StopSelf();
		}
	}
}
