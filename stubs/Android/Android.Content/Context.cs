// Stand-in for the Android host API (Android.Content.Context): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace Android.Content;

/// <summary>
/// The app's environment: its resources, files, preferences and the activities and services it
/// starts. What it starts is recorded (<see cref="Started"/>) for a host program to pass on.
/// </summary>
public class Context : Java.Lang.Object
{
	public const string LayoutInflaterService = "layout_inflater";
	public const string InputMethodService = "input_method";
	public const string ConnectivityService = "connectivity";
	public const string NotificationService = "notification";
	public const string SearchService = "search";
	public const string WindowService = "window";
	public const string AudioService = "audio";
	static readonly List<Intent> s_started = new List<Intent>();
	/// <summary>Where the host keeps the app's data (files, caches, preferences); set by the host.</summary>
	public static string DataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "renmevik-host");
	/// <summary>The intents started through any context, oldest first, until a host takes them.</summary>
	public static IReadOnlyList<Intent> Started { get { lock (s_started) return s_started.ToList(); } }
	/// <summary>Takes the intents started since the last call (for a host to pass on).</summary>
	public static List<Intent> TakeStarted() { lock (s_started) { var l = s_started.ToList(); s_started.Clear(); return l; } }
	/// <summary>Raised when an activity or service is started through a context.</summary>
	public static event EventHandler<Intent> IntentStarted;
	public Context() { }
	public Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public virtual Context ApplicationContext => Android.App.Application.Context;
	public virtual Res.Resources Resources => Res.Resources.System;
	public virtual Res.Resources.Theme Theme => Resources.NewTheme();
	public virtual string PackageName => Android.App.Application.HostPackageName;
	public virtual PM.PackageManager PackageManager => new PM.PackageManager();
	public virtual ContentResolver ContentResolver => new ContentResolver();
	public virtual Java.IO.File FilesDir => Dir("files");
	public virtual Java.IO.File CacheDir => Dir("cache");
	public virtual Java.IO.File ExternalCacheDir => Dir("external-cache");
	public virtual Java.IO.File GetExternalFilesDir(string type) => Dir(type == null ? "external-files" : Path.Combine("external-files", type));
	public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => Dir("app_" + name);
	static Java.IO.File Dir(string name)
	{
		var d = Path.Combine(DataDirectory, name);
		Directory.CreateDirectory(d);
		return new Java.IO.File(d);
	}
	public string GetString(int resId) => Resources.GetString(resId);
	public string GetString(int resId, params object[] formatArgs) => Resources.GetString(resId, formatArgs);
	public Java.Lang.ICharSequence GetText(int resId) => new Java.Lang.String(Resources.GetString(resId));
	public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(Path.Combine(DataDirectory, "shared_prefs", name + ".xml"));
	public virtual object GetSystemService(string name)
	{
		if (name == LayoutInflaterService) return Android.Views.LayoutInflater.From(this);
		if (name == InputMethodService) return new Android.Views.InputMethods.InputMethodManager();
		if (name == ConnectivityService) return new Android.Net.ConnectivityManager();
		if (name == NotificationService) return Android.App.NotificationManager.Instance;
		if (name == SearchService) return new Android.App.SearchManager();
		return null;
	}
	public virtual void StartActivity(Intent intent) => Record(intent, -1, this);
	public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
	public virtual ComponentName StartService(Intent intent) { Record(intent, -1, this); return intent.Component; }
	public virtual ComponentName StartForegroundService(Intent intent) => StartService(intent);
	public virtual bool StopService(Intent intent) => true;
	public virtual void SendBroadcast(Intent intent) => Record(intent, -1, this);
	protected static void Record(Intent intent, int requestCode, Context from)
	{
		intent.RequestCode = requestCode;
		intent.Sender = from;
		lock (s_started) s_started.Add(intent);
		IntentStarted?.Invoke(from, intent);
	}
}
