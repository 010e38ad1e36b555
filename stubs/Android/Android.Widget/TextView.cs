// Stand-in for the Android host API (Android.Widget.TextView): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Widget;

/// <summary>A view showing text; the host types into it with SetText.</summary>
public class TextView : View
{
	string m_text = "";
	public TextView(Context context) : base(context) { }
	public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { m_text = (attrs as AttributeSet)?.GetText("text") ?? ""; Hint = (attrs as AttributeSet)?.GetText("hint"); }
	public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public TextView(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public virtual string Text
	{
		get => m_text;
		set
		{
			var before = m_text;
			value ??= "";
			BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(before), 0, before.Length, value.Length));
			m_text = value;
			TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(value), 0, before.Length, value.Length));
			AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(value)));
			foreach (var w in m_watchers.ToArray()) w.AfterTextChanged(new Editable(value));
		}
	}
	public Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(m_text); set => Text = value?.ToString(); }
	/// <summary>
	/// Each read makes a new Editable copied from the text, so changes to it never reach the view,
	/// unlike Android, which hands back the view's own buffer, or null when it is not editable.
	/// </summary>
	public IEditable EditableText => new Editable(m_text);
	public string Hint { get; set; }
	public string Error { get; set; }
	public Color CurrentTextColor { get; private set; } = Color.Black;
	public float TextSize { get; set; } = 14f;
	public GravityFlags Gravity { get; set; }
	public Typeface Typeface { get; private set; }
	public int MaxLines { get; private set; } = int.MaxValue;
	public InputTypes InputType { get; set; }
	public TextUtils.TruncateAt Ellipsize { get; set; }
	public event EventHandler<TextChangedEventArgs> TextChanged;
	public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
	public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
	public event EventHandler<EditorActionEventArgs> EditorAction;
	readonly List<ITextWatcher> m_watchers = new List<ITextWatcher>();
	public void AddTextChangedListener(ITextWatcher watcher) => m_watchers.Add(watcher);
	public void RemoveTextChangedListener(ITextWatcher watcher) => m_watchers.Remove(watcher);
	public void SetText(string text, BufferType type) => Text = text;
	public void SetText(int resid) => Text = Context.GetString(resid);
	public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();
	public void SetTextColor(Color color) => CurrentTextColor = color;
	/// <summary>
	/// The unit argument is ignored and the size is stored as given, unlike Android, which converts
	/// it by the unit so that TextSize reads back in pixels.
	/// </summary>
	public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
	/// <summary>
	/// The style argument is ignored in this stub, unlike Android, which applies the style, such as
	/// bold or italic, to the typeface.
	/// </summary>
	public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
	public void SetMaxLines(int maxLines) => MaxLines = maxLines;
	public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;
	/// <summary>
	/// Ignored in this stub, unlike Android, which applies the style resource's text attributes.
	/// </summary>
	public void SetTextAppearance(int resId) { }
	public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
	public void SetSelection(int index) { }
	/// <summary>Sends an editor action (Done, Go, ...) as the keyboard would.</summary>
	public bool OnEditorAction(Android.Views.InputMethods.ImeAction action)
	{
		if (EditorAction == null) return false;
		var e = new EditorActionEventArgs(false, action, null);
		EditorAction(this, e);
		return e.Handled;
	}
	public class EditorActionEventArgs : EventArgs
	{
		public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
		public bool Handled { get; set; }
		public Android.Views.InputMethods.ImeAction ActionId { get; }
		public KeyEvent Event { get; }
	}
	public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
}
