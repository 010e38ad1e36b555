// Stand-in for the Android host API (Android.Content.Intent): a plain replacement holding only what the app calls; it does no device work.

using Android.OS;
using System.Collections.Generic;
using System;

namespace Android.Content;

/// <summary>What to start and what it is given: the target type or action, flags, data and extras.</summary>
public class Intent : Java.Lang.Object
{
	public const string ActionMain = "android.intent.action.MAIN";
	public const string ActionView = "android.intent.action.VIEW";
	public const string ActionSend = "android.intent.action.SEND";
	public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
	public const string ActionChooser = "android.intent.action.CHOOSER";
	public const string ActionGetContent = "android.intent.action.GET_CONTENT";
	public const string CategoryLauncher = "android.intent.category.LAUNCHER";
	public const string CategoryDefault = "android.intent.category.DEFAULT";
	public const string CategoryAppBrowser = "android.intent.category.APP_BROWSER";
	/// <summary>
	/// The selectorAction argument is ignored and no selector intent is attached in this stub;
	/// Android instead returns a MAIN intent in the launcher category whose selector carries both
	/// arguments.
	/// </summary>
	public static Intent MakeMainSelectorActivity(string selectorAction, string selectorCategory) { var i = new Intent(ActionMain); i.AddCategory(selectorCategory); return i; }
	public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
	public const string ExtraText = "android.intent.extra.TEXT";
	public const string ExtraSubject = "android.intent.extra.SUBJECT";
	public const string ExtraStream = "android.intent.extra.STREAM";
	public const string ExtraEmail = "android.intent.extra.EMAIL";
	public const string ExtraIntent = "android.intent.extra.INTENT";
	public const string ExtraTitle = "android.intent.extra.TITLE";
	public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
	public Intent() { }
	public Intent(string action) { Action = action; }
	public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
	public Intent(Context context, Type type) { Component = new ComponentName(context, type); }
	public Intent(Intent other)
	{
		// Categories and ClipData are not copied here, unlike Android's copy constructor, which
		// copies them too.
		Action = other.Action; Data = other.Data; Type = other.Type; Flags = other.Flags; Component = other.Component;
		if (other.Extras != null) Extras = new Bundle(other.Extras);
	}
	public string Action { get; set; }
	public Android.Net.Uri Data { get; set; }
	public string DataString => Data?.ToString();
	/// <summary>The items an answer hands over when there are several (a picker's uris).</summary>
	public ClipData ClipData { get; set; }
	public string Type { get; set; }
	public ActivityFlags Flags { get; set; }
	public ComponentName Component { get; set; }
	/// <summary>
	/// This getter hands back the live Bundle, whereas Android's getExtras returns a copy, so
	/// changes made through it reach this intent here.
	/// </summary>
	public Bundle Extras { get; private set; }
	public List<string> Categories { get; } = new List<string>();
	/// <summary>The request code it was started for a result with, -1 for none (set when started).</summary>
	public int RequestCode { get; internal set; } = -1;
	/// <summary>The context that started it (set when started).</summary>
	public Context Sender { get; internal set; }
	Bundle E => Extras ??= new Bundle();
	public Intent SetAction(string action) { Action = action; return this; }
	/// <summary>
	/// Setting data here leaves Type as it was, and SetType leaves Data as it was; in Android,
	/// setData clears the type and setType clears the data.
	/// </summary>
	public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
	public Intent SetType(string type) { Type = type; return this; }
	public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
	public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
	public Intent AddCategory(string category) { Categories.Add(category); return this; }
	public Intent SetClass(Context context, Type type) { Component = new ComponentName(context, type); return this; }
	/// <summary>
	/// The package name is dropped in this stub; Android stores it and resolves the intent only
	/// within that package.
	/// </summary>
	public Intent SetPackage(string packageName) { return this; }
	public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
	public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
	public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
	public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
	public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
	public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
	public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
	public Intent PutExtra(string name, IParcelable value) { E.PutParcelable(name, value); return this; }
	public Intent PutExtras(Bundle extras) { E.PutAll(extras); return this; }
	public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { E.PutObject(name, value); return this; }
	public bool HasExtra(string name) => Extras != null && Extras.ContainsKey(name);
	public string GetStringExtra(string name) => Extras?.GetString(name);
	public string[] GetStringArrayExtra(string name) => Extras?.GetStringArray(name);
	public int GetIntExtra(string name, int defaultValue) => Extras == null ? defaultValue : Extras.GetInt(name, defaultValue);
	public long GetLongExtra(string name, long defaultValue) => Extras == null ? defaultValue : Extras.GetLong(name, defaultValue);
	public bool GetBooleanExtra(string name, bool defaultValue) => Extras == null ? defaultValue : Extras.GetBoolean(name, defaultValue);
	public double GetDoubleExtra(string name, double defaultValue) => Extras != null && Extras.Get(name) is double d ? d : defaultValue;
	public Bundle GetBundleExtra(string name) => Extras?.GetBundle(name);
	public Java.Lang.Object GetParcelableExtra(string name) => Extras?.GetParcelable(name) as Java.Lang.Object;
	public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
	public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());
	Intent PutExtra(string name, Intent value) { E.PutObject(name, value); return this; }
}
