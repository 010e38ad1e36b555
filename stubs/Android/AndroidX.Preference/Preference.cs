// Stand-in for the Android host API (AndroidX.Preference.Preference): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

namespace AndroidX.Preference;

/// <summary>
/// A settings row: key, title, summary and value kept in the app's default shared preferences;
/// the host taps it (PerformClick) or gives it a new value (SetValueFromUser).
/// </summary>
public class Preference : Java.Lang.Object
{
	public Preference(Context context) { Context = context; }
	public Preference(Context context, IAttributeSet attrs) : this(context)
	{
		var a = attrs as AttributeSet;
		Key = attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "key") ?? attrs?.GetAttributeValue(null, "key");
		Title = a?.GetText("title");
		Summary = a?.GetText("summary");
		DefaultValue = attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "defaultValue");
		Dependency = attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "dependency");
		if (attrs?.GetAttributeValue(AttributeSet.AndroidNamespace, "enabled") == "false") Enabled = false;
	}
	public Preference(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public Preference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
	public Preference(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public Context Context { get; }
	public string Key { get; set; }
	public string Title { get; set; }
	public virtual string Summary { get => SummaryProvider?.ProvideSummaryFormatted(this)?.ToString() ?? m_summary; set { if (m_summary == value) return; m_summary = value; NotifyChanged(); } }
	string m_summary;
	public ISummaryProvider SummaryProvider { get; set; }
	public bool Enabled { get; set; } = true;
	public bool Visible { get; set; } = true;
	public bool Selectable { get; set; } = true;
	public bool IconSpaceReserved { get; set; } = true;
	public bool Persistent { get; set; } = true;
	public string Dependency { get; set; }
	public int Order { get; set; }
	public int LayoutResource { get; set; }
	public int WidgetLayoutResource { get; set; }
	public Android.Graphics.Drawables.Drawable Icon { get; set; }
	public object DefaultValue { get; private set; }
	public PreferenceGroup Parent { get; internal set; }
	public ISharedPreferences SharedPreferences => PreferenceManager.GetDefaultSharedPreferences(Context);
	public event EventHandler<PreferenceClickEventArgs> PreferenceClick;
	public event EventHandler<PreferenceChangeEventArgs> PreferenceChange;
	public void SetIcon(int iconResId) => Icon = Context.Resources.GetDrawable(iconResId);
	public void SetDefaultValue(Java.Lang.Object defaultValue) => DefaultValue = defaultValue?.ToString();
	/// <summary>Shows the row again once the change has run, as AndroidX rebinds a changed preference's row: the fragment showing its screen lists the rows again.</summary>
	public void NotifyChanged() { if (Screen?.Changed is Action show && Android.OS.Looper.MyLooper() is Android.OS.Looper looper) new Android.OS.Handler(looper).Post(show); }
	/// <summary>The screen at the top of the preference's groups, if it is on one.</summary>
	internal PreferenceScreen Screen
	{
		get
		{
			Preference top = this;
			while (top.Parent != null) top = top.Parent;
			return top as PreferenceScreen;
		}
	}
	/// <summary>Shows the title and summary in the row's title and summary views, as AndroidX does.</summary>
	public virtual void OnBindViewHolder(PreferenceViewHolder holder)
	{
		if (holder.FindViewById(Android.Resource.Id.Title) is Android.Widget.TextView title) title.Text = Title;
		if (holder.FindViewById(Android.Resource.Id.Summary) is Android.Widget.TextView summary) summary.Text = Summary;
	}
	public virtual void OnAttached() { }
	public virtual void OnDetached() { }
	protected virtual void OnClick() { }
	internal void Attached() => OnAttached();
	internal void Detached() => OnDetached();
	/// <summary>Taps the row as AndroidX does: the row's own click first (a check box toggles), then the click handlers.</summary>
	public virtual bool PerformClick()
	{
		if (!Enabled) return false;
		OnClick();
		PreferenceClick?.Invoke(this, new PreferenceClickEventArgs(true, this));
		return true;
	}
	/// <summary>Offers a new value as the user would; change handlers may refuse it (Handled false).</summary>
	public bool CallChangeListener(Java.Lang.Object newValue)
	{
		if (PreferenceChange == null) return true;
		var e = new PreferenceChangeEventArgs(true, this, newValue);
		PreferenceChange(this, e);
		return e.Handled;
	}
	/// <summary>Builds the row's view (its layout, or AndroidX's plain row: title and summary, then the widget layout) and binds it.</summary>
	public PreferenceViewHolder BindView(ViewGroup parent)
	{
		View item = LayoutResource != 0 ? LayoutInflater.From(Context).Inflate(LayoutResource, parent, false) : new Android.Widget.LinearLayout(Context);
		if (LayoutResource == 0 && item is ViewGroup row)
		{
			row.AddView(new Android.Widget.TextView(Context) { Id = Android.Resource.Id.Title });
			row.AddView(new Android.Widget.TextView(Context) { Id = Android.Resource.Id.Summary });
			if (WidgetLayoutResource != 0) LayoutInflater.From(Context).Inflate(WidgetLayoutResource, row, true);
		}
		var holder = new PreferenceViewHolder(item);
		OnBindViewHolder(holder);
		return holder;
	}
	protected string GetPersistedString(string defaultReturnValue) => Key == null ? defaultReturnValue : SharedPreferences.GetString(Key, defaultReturnValue);
	protected bool PersistString(string value) { if (Key == null || !Persistent) return false; SharedPreferences.Edit().PutString(Key, value).Apply(); return true; }
	protected bool GetPersistedBoolean(bool defaultReturnValue) => Key == null ? defaultReturnValue : SharedPreferences.GetBoolean(Key, defaultReturnValue);
	protected bool PersistBoolean(bool value) { if (Key == null || !Persistent) return false; SharedPreferences.Edit().PutBoolean(Key, value).Apply(); return true; }
	public interface ISummaryProvider : IJavaObject { Java.Lang.ICharSequence ProvideSummaryFormatted(Preference preference); }
	public interface IOnPreferenceClickListener : IJavaObject { bool OnPreferenceClick(Preference preference); }
	public class PreferenceClickEventArgs : EventArgs
	{
		public PreferenceClickEventArgs(bool handled, Preference preference) { Handled = handled; Preference = preference; }
		public bool Handled { get; set; }
		public Preference Preference { get; }
	}
	public class PreferenceChangeEventArgs : EventArgs
	{
		public PreferenceChangeEventArgs(bool handled, Preference preference, Java.Lang.Object newValue) { Handled = handled; Preference = preference; NewValue = newValue; }
		public bool Handled { get; set; }
		public Preference Preference { get; }
		public Java.Lang.Object NewValue { get; }
	}
}
