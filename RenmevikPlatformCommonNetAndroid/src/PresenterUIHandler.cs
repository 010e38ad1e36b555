using Android.App;
using Android.Content;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.ViewModel;
using System;
using System.IO;
using System.Windows;

namespace Renmevik.Platform.Common.NetAndroid
{
	/// <summary>
	/// The app's system UI handler on Android: logs to the device log and to a log file under the
	/// app's files, reports exceptions as errors, knows the activity on screen (set by
	/// <see cref="ActivityResumedCallback"/>) and shows alerts and confirmations as dialogs over it.
	/// </summary>
	public class PresenterUIHandler : ISystemUIHandler, ILocalShellHandler, IServerErrorHandler
	{
		#region Members
		readonly string m_productBranding;
		readonly object m_fileLock = new object();
		string m_clipboardText;
		#endregion

		#region Constructor
		public PresenterUIHandler(string productBranding)
		{
			m_productBranding = productBranding;
			var files = global::Android.App.Application.Context?.FilesDir?.AbsolutePath ?? Path.GetTempPath();
			var directory = Path.Combine(files, "RenmevikLog");
			Directory.CreateDirectory(directory);
			FileLoggerPath = Path.Combine(directory, (string.IsNullOrEmpty(productBranding) ? "Renmevik" : productBranding) + ".log");
		}
		#endregion

		#region Properties
		/// <summary>The file the log goes to (the reports attach the files of its folder).</summary>
		public string FileLoggerPath { get; private set; }

		/// <summary>The activity on screen: the last one resumed and not destroyed since.</summary>
		public object ActivityContext { get; internal set; }
		#endregion

		#region ISystemUIHandler
		public object Context { get; set; }
		public DependencyObject CommandHandler { get; set; }
		public IServerErrorHandler ServerErrorHandler { get { return this; } }
		public ILocalShellHandler LocalShellHandler { get { return this; } }
		public IFullscreenHandler FullscreenHandler { get { return null; } }
		public IBrowserManager BrowserManager { get { return null; } }
		public ISystemInfo SystemInfo { get { return null; } }
		public IApplicationInfo ApplicationInfo { get { return null; } }
		#endregion

		#region IServerErrorHandler
		/// <summary>The server reporting settings the application controller sets (it switches them off); this handler logs locally only.</summary>
		public bool LogErrorOnServer { get; set; }
		public IErrorServerReporter ErrorServerReporter { get; set; }
		#endregion

		#region IErrorReporter, IComponentLogger
		public LoggingLevel InternalLoggingLevel { get { return LoggingLevel.Info; } }

		public void ReportException(Exception exception)
		{
			LogError(exception);
		}

		public void LogError(string message, int skipFramesCount = 0)
		{
			Write(LoggingLevel.Error, message);
		}

		public void LogError(string message, Exception exception)
		{
			Write(LoggingLevel.Error, message + ": " + exception);
		}

		public void LogError(Exception exception)
		{
			Write(LoggingLevel.Error, exception?.ToString());
		}

		public void LogWarning(string message, int skipFramesCount = 0)
		{
			Write(LoggingLevel.Warning, message);
		}

		public void LogInfo(string message, int skipFramesCount = 0)
		{
			Write(LoggingLevel.Info, message);
		}

		public void LogVerbose(string message, int skipFramesCount = 0)
		{
			Write(LoggingLevel.Verbose, message);
		}

		void Write(LoggingLevel level, string message)
		{
			if (level > InternalLoggingLevel)
				return;
			string tag = string.IsNullOrEmpty(m_productBranding) ? "Renmevik" : m_productBranding;
			if (level == LoggingLevel.Error)
				Android.Util.Log.Error(tag, message);
			else if (level == LoggingLevel.Warning)
				Android.Util.Log.Warn(tag, message);
			else
				Android.Util.Log.Info(tag, message);
			lock (m_fileLock)
			{
				try
				{
					File.AppendAllText(FileLoggerPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message + Environment.NewLine);
				}
				catch (IOException)
				{
				}
			}
		}
		#endregion

		#region ILocalShellHandler
		public event MessageBoxOpenedHandler MessageBoxOpened;

		public void Alert(string s)
		{
			Alert(null, s, null);
		}

		public void Alert(string s, Exception ex)
		{
			Alert(null, s, ex);
		}

		public void Alert(string title, string s, Exception ex)
		{
			if (ex != null)
				LogError(s, ex);
			Show(title, s, "OK", null, null, null);
		}

		// A dialog cannot hold the UI thread until it is answered: the confirmations that return
		// their answer show the dialog and answer no (false, the second button) there; asked from
		// another thread, they wait for the user's answer.
		public bool Confirm(string confirmText)
		{
			return Confirm(null, confirmText, "OK", "Cancel");
		}

		public bool Confirm(string confirmText, string button1Text, string button2Text)
		{
			return Confirm(null, confirmText, button1Text, button2Text);
		}

		public bool Confirm(string title, string confirmText, string button1Text, string button2Text)
		{
			return ShowAndWait(title, confirmText, button1Text, button2Text, null) == 0;
		}

		public void Confirm(string title, string confirmText, string button1Text, string button2Text, ConfirmHandler confirmHandler)
		{
			Show(title, confirmText, button1Text, button2Text, null, which => confirmHandler?.Invoke(which == 0));
		}

		public int Confirm(string title, string confirmText, string button1Text, string button2Text, string button3Text)
		{
			return ShowAndWait(title, confirmText, button1Text, button2Text, button3Text);
		}

		public void Confirm(string title, string confirmText, string button1Text, string button2Text, string button3Text, MultiConfirmHandler confirmHandler)
		{
			Show(title, confirmText, button1Text, button2Text, button3Text, which => confirmHandler?.Invoke(which));
		}

		/// <summary>
		/// Shows the dialog and gives the index of the button tapped: asked from another thread (the
		/// navigator's segment delete, the comparison's save) it waits for it; on the UI thread, or with
		/// no activity, it answers the second button (1) at once.
		/// </summary>
		int ShowAndWait(string title, string text, string button1, string button2, string button3)
		{
			if (Android.OS.Looper.MainLooper.IsCurrentThread || !(ActivityContext is Activity))
			{
				Show(title, text, button1, button2, button3, null);
				return 1;
			}
			var answered = new System.Threading.Tasks.TaskCompletionSource<int>();
			Show(title, text, button1, button2, button3, which => answered.TrySetResult(which));
			return answered.Task.Result;
		}

		/// <summary>Shows a dialog over the activity on screen; answer gets the button index (0, 1, 2).</summary>
		void Show(string title, string text, string button1, string button2, string button3, Action<int> answer)
		{
			var activity = ActivityContext as Activity;
			if (activity == null)
			{
				LogWarning("No activity to show: " + text);
				return;
			}
			activity.RunOnUiThread(() =>
			{
				var builder = new AlertDialog.Builder(activity);
				if (title != null)
					builder.SetTitle(title);
				builder.SetMessage(text);
				builder.SetCancelable(false);
				if (button1 != null)
					builder.SetPositiveButton(button1, (s, e) => answer?.Invoke(0));
				if (button2 != null)
					builder.SetNegativeButton(button2, (s, e) => answer?.Invoke(1));
				if (button3 != null)
					builder.SetNeutralButton(button3, (s, e) => answer?.Invoke(2));
				builder.Show();
				MessageBoxOpened?.Invoke();
			});
		}

		public FileInfo FileDialog(bool multiSelect, string filter)
		{
			// Android has no file dialog.
			return null;
		}

		public bool SetClipboardText(string text)
		{
			m_clipboardText = text;
			return true;
		}

		public string GetClipboardText()
		{
			return m_clipboardText;
		}

		public bool CanOpenUrl(string url)
		{
			return Uri.TryCreate(url, UriKind.Absolute, out _);
		}

		public void OpenUrl(string url)
		{
			var context = ActivityContext as Context ?? global::Android.App.Application.Context;
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
			intent.AddFlags(ActivityFlags.NewTask);
			context.StartActivity(intent);
		}
		#endregion
	}
}
