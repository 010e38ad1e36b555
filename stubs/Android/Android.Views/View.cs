// Stand-in for the Android host API (Android.Views.View): a plain replacement holding only what the app calls; it does no device work.

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using System;

namespace Android.Views;

/// <summary>
/// A view: it holds its properties, its place in the tree, and its listeners; the host taps it
/// with PerformClick and reads its state. Nothing is drawn.
/// </summary>
public class View : Java.Lang.Object
{
	ViewStates m_visibility;
	public View(Context context) { Context = context; }
	public View(Context context, IAttributeSet attrs) : this(context) { Attributes = attrs; if (attrs != null) ApplyAttributes(attrs); }
	public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
	public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
	public View(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
	public Context Context { get; }
	/// <summary>The layout attributes it was inflated with, if any.</summary>
	public IAttributeSet Attributes { get; }
	public virtual int Id { get; set; } = -1;
	/// <summary>
	/// OnVisibilityChanged runs at every set, even to the same value, unlike Android, which calls
	/// it only on a change.
	/// </summary>
	public ViewStates Visibility { get => m_visibility; set { bool gone = (m_visibility == ViewStates.Gone) != (value == ViewStates.Gone); m_visibility = value; OnVisibilityChanged(this, value); if (gone) RequestLayout(); } }
	public virtual bool Enabled { get; set; } = true;
	public virtual bool Selected { get; set; }
	public bool Activated { get; set; }
	public virtual bool Clickable { get; set; }
	public bool LongClickable { get; set; }
	public bool Focusable { get; set; }
	public bool FocusableInTouchMode { get; set; }
	public bool Pressed { get; set; }
	public bool HasFocus { get; private set; }
	public bool IsFocused => HasFocus;
	public Java.Lang.Object Tag { get; set; }
	public float Alpha { get; set; } = 1f;
	public float Elevation { get; set; }
	public float TranslationX { get; set; }
	public float TranslationY { get; set; }
	public float ScaleX { get; set; } = 1f;
	public float ScaleY { get; set; } = 1f;
	public float Rotation { get; set; }
	public float PivotX { get; set; }
	public float PivotY { get; set; }
	public bool HorizontalScrollBarEnabled { get; set; }
	public bool VerticalScrollBarEnabled { get; set; }
	public Android.Views.Animations.Animation Animation { get; set; }
	/// <summary>
	/// The rectangle is neither clipped to the parents nor checked for emptiness as Android does;
	/// the result is just IsShown.
	/// </summary>
	public bool GetGlobalVisibleRect(Rect r) { int[] l = new int[2]; GetLocationOnScreen(l); r.Set(l[0], l[1], l[0] + Width, l[1] + Height); return IsShown; }
	public float X { get => Left + TranslationX; set => TranslationX = value - Left; }
	public float Y { get => Top + TranslationY; set => TranslationY = value - Top; }
	public float GetX() => X;
	public float GetY() => Y;
	public int Left { get; private set; }
	public int Top { get; private set; }
	public int Right { get; private set; }
	public int Bottom { get; private set; }
	public int Width => Right - Left;
	public int Height => Bottom - Top;
	public int MeasuredWidth { get; private set; }
	public int MeasuredHeight { get; private set; }
	public int PaddingLeft { get; private set; }
	public int PaddingTop { get; private set; }
	public int PaddingRight { get; private set; }
	public int PaddingBottom { get; private set; }
	public int ScrollX { get; set; }
	public int ScrollY { get; set; }
	public int MinimumHeight { get; private set; }
	public int MinimumWidth { get; private set; }
	public bool KeepScreenOn { get; set; }
	public bool ClipToOutline { get; set; }
	public ViewOutlineProvider OutlineProvider { get; set; }
	public StatusBarVisibility SystemUiVisibility { get; set; }
	public Android.Graphics.Drawables.Drawable Background { get; set; }
	internal Color? BackgroundColor { get; private set; }
	public int BackgroundResource { get; private set; }
	ViewGroup.LayoutParams m_layoutParameters;
	public ViewGroup.LayoutParams LayoutParameters { get => m_layoutParameters; set { m_layoutParameters = value; RequestLayout(); } }
	public IViewParent Parent { get; internal set; }
	public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
	public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;
	/// <summary>
	/// A visible view with no parent counts as shown here, while Android answers false for a view
	/// outside a window.
	/// </summary>
	public bool IsShown { get { for (View v = this; v != null; v = v.Parent as View) if (v.Visibility != ViewStates.Visible) return false; return true; } }
	/// <summary>
	/// True for any view with a parent, even when that parent is itself in no window.
	/// </summary>
	public bool IsAttachedToWindow => Parent != null;
	/// <summary>
	/// Always null, even when attached, unlike Android.
	/// </summary>
	public IBinder WindowToken => null;
	/// <summary>
	/// A new main-looper handler is made at each read, never null as Android's is for a detached
	/// view.
	/// </summary>
	public Handler Handler => new Handler(Looper.MainLooper);
	public bool IsInEditMode => false;
	EventHandler m_click;
	/// <summary>As in .NET for Android, adding a handler sets the view's click listener: one set before (SetOnClickListener) is replaced.</summary>
	public event EventHandler Click { add { m_clickListener = null; m_click += value; } remove { m_click -= value; } }
	public event EventHandler<LongClickEventArgs> LongClick;
	public event EventHandler<TouchEventArgs> Touch;
	public event EventHandler<FocusChangeEventArgs> FocusChange;
	public event EventHandler<LayoutChangeEventArgs> LayoutChange;
	IOnClickListener m_clickListener;
	IOnTouchListener m_touchListener;
	public void SetOnClickListener(IOnClickListener l) { m_clickListener = l; Clickable = true; }
	public void SetOnTouchListener(IOnTouchListener l) => m_touchListener = l;
	/// <summary>Taps the view: its click listeners run (nothing happens while it is disabled).</summary>
	public virtual bool PerformClick()
	{
		// Android's PerformClick runs the listener even on a disabled view; this one returns
		// first.
		if (!Enabled) return false;
		bool handled = m_clickListener != null || m_click != null;
		m_clickListener?.OnClick(this);
		m_click?.Invoke(this, EventArgs.Empty);
		return handled;
	}
	public bool PerformLongClick()
	{
		if (!Enabled || LongClick == null) return false;
		var e = new LongClickEventArgs(true);
		LongClick(this, e);
		return e.Handled;
	}
	public virtual bool DispatchTouchEvent(MotionEvent e)
	{
		// The touch listener runs even on a disabled view, unlike Android, which skips it then.
		if (m_touchListener != null && m_touchListener.OnTouch(this, e)) return true;
		if (Touch != null) { var a = new TouchEventArgs(true, e); Touch(this, a); if (a.Handled) return true; }
		return OnTouchEvent(e);
	}
	/// <summary>
	/// Touches are never consumed, so a clickable view does not turn a touch into a click as
	/// Android's does.
	/// </summary>
	public virtual bool OnTouchEvent(MotionEvent e) => false;
	/// <summary>
	/// Focus is always granted, even to a view that is not focusable, and another view's focus is
	/// left as it is; FocusChange is raised again on an already focused view.
	/// </summary>
	public virtual bool RequestFocus() { HasFocus = true; FocusChange?.Invoke(this, new FocusChangeEventArgs(true)); return true; }
	public virtual void ClearFocus() { if (HasFocus) { HasFocus = false; FocusChange?.Invoke(this, new FocusChangeEventArgs(false)); } }
	public virtual View FindFocus() => HasFocus ? this : null;
	public void SetBackgroundColor(Color color) => BackgroundColor = color;
	public void SetBackgroundResource(int resid) => BackgroundResource = resid;
	public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
	public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;
	public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
	bool m_willNotDraw;
	public void SetWillNotDraw(bool willNotDraw) => m_willNotDraw = willNotDraw;
	public bool WillNotDraw() => m_willNotDraw;
	public void SetLayerType(LayerType layerType, Paint paint) { }
	public void Invalidate() { }
	public void PostInvalidate() { }
	bool m_layoutScheduled;
	/// <summary>Set while this view is the content of a started activity's window, which lays it out.</summary>
	internal bool WindowShown { get; set; }
	/// <summary>As Android's view root: the laid out window (the top view, once it has a size) is measured and laid out again on the main looper.</summary>
	public void RequestLayout()
	{
		View root = this;
		while (root.Parent is View parent) root = parent;
		if (root.m_layoutScheduled || !root.WindowShown) return;
		root.m_layoutScheduled = true;
		// At the next frame (Android's choreographer, 60 a second): a layout asking for another waits a frame.
		root.PostDelayed(() => { root.m_layoutScheduled = false; if (root.WindowShown) root.LayoutWindow(root.Width, root.Height); }, 16);
	}
	/// <summary>Measures the view exactly at the window's size and lays it out there (a window's traversal).</summary>
	public void LayoutWindow(int width, int height)
	{
		Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
		Layout(Left, Top, Left + MeasuredWidth, Top + MeasuredHeight);
	}
	/// <summary>
	/// The view keeps its place among its siblings here, unlike Android, which moves it last.
	/// </summary>
	public void BringToFront() { }
	/// <summary>
	/// OnScrollChanged runs even when the offsets stay the same; Android skips it then.
	/// </summary>
	public void ScrollTo(int x, int y) { int ox = ScrollX, oy = ScrollY; ScrollX = x; ScrollY = y; OnScrollChanged(x, y, ox, oy); }
	public bool Post(Action action) => Handler.Post(action);
	public bool PostDelayed(Action action, long delayMillis) => Handler.PostDelayed(action, delayMillis);
	/// <summary>
	/// Parents' scroll offsets are not taken away as Android does, and the window is taken as lying
	/// at the screen's origin.
	/// </summary>
	public void GetLocationOnScreen(int[] location) { location[0] = (int)X; location[1] = (int)Y; for (var p = Parent as View; p != null; p = p.Parent as View) { location[0] += (int)p.X; location[1] += (int)p.Y; } }
	public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);
	public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
	protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
	protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
	public void Layout(int l, int t, int r, int b)
	{
		int ow = Width, oh = Height;
		bool changed = l != Left || t != Top || r != Right || b != Bottom;
		Left = l; Top = t; Right = r; Bottom = b;
		if (changed && (ow != Width || oh != Height)) OnSizeChanged(Width, Height, ow, oh);
		OnLayout(changed, l, t, r, b);
		if (changed) LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b));
	}
	protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
	protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
	protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
	protected virtual void OnOverScrolled(int scrollX, int scrollY, bool clampedX, bool clampedY) { }
	protected virtual void OnDraw(Canvas canvas) { }
	protected virtual void DispatchDraw(Canvas canvas) { }
	public virtual void Draw(Canvas canvas) { OnDraw(canvas); DispatchDraw(canvas); }
	protected virtual void OnFinishInflate() { }
	internal void FinishInflate() => OnFinishInflate();
	protected virtual void OnAttachedToWindow() { }
	protected virtual void OnDetachedFromWindow() { }
	internal void Attached(bool attached) { if (attached) OnAttachedToWindow(); else OnDetachedFromWindow(); }
	protected virtual void OnVisibilityChanged(View changedView, [GeneratedEnum] ViewStates visibility) { }
	/// <summary>Reads the common layout attributes: id, visibility, enabled, clickable.</summary>
	void ApplyAttributes(IAttributeSet attrs)
	{
		// Only these four are read; padding, background, minimum size, focusable, alpha and the
		// rest stay at their defaults, unlike Android.
		Id = attrs.GetIdResourceValue(-1);
		switch (attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "visibility"))
		{
			case "gone": m_visibility = ViewStates.Gone; break;
			case "invisible": m_visibility = ViewStates.Invisible; break;
		}
		if (attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "enabled") == "false") Enabled = false;
		if (attrs.GetAttributeValue(AttributeSet.AndroidNamespace, "clickable") == "true") Clickable = true;
	}
	public View FindViewById(int id) => FindViewTraversal(id);
	public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;
	internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
	public View FindViewWithTag(Java.Lang.Object tag) => Equals(Tag, tag) ? this : null;
	/// <summary>
	/// A new animator is made at each call, while Android returns the same one for a view.
	/// </summary>
	public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
	public interface IOnClickListener : IJavaObject { void OnClick(View v); }
	public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }
	public class LongClickEventArgs : EventArgs { public LongClickEventArgs(bool handled) { Handled = handled; } public bool Handled { get; set; } }
	public class TouchEventArgs : EventArgs { public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; } public bool Handled { get; set; } public MotionEvent Event { get; } }
	public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }
	public class LayoutChangeEventArgs : EventArgs { public LayoutChangeEventArgs(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; } public int Left { get; } public int Top { get; } public int Right { get; } public int Bottom { get; } }
	public static class MeasureSpec
	{
		public static int GetSize(int measureSpec) => measureSpec & 0x3fffffff;
		public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
		public static int MakeMeasureSpec(int size, [GeneratedEnum] MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
	}
}
