/*
 * Draws a horizontal jog wheel whose ticks turn as the user drags, and converts drag distance into
 * signed frame steps. JogWheel wraps a very wide transparent view in a JogScrollView. Each scroll
 * event measures the pixels moved since the last step, converts them with ComputeStepFrameCount
 * and calls the abstract Step, while DispatchDraw projects ticks onto a circle from the scroll
 * offset. Near either end, or after a second without events, the scroll is re-centred and the jump
 * is kept in a correction term. CompositionJogWheel steps a video player view model and disables
 * itself when the player moves on its own.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Math;
using Renmevik.ViewModel.Media;
using Android.Graphics;
using System.ComponentModel;

namespace Renmevik.Application.EasyCapture
{
	public abstract class JogWheel : FrameLayout
	{
		/// <summary>
		/// Width in pixels of the scroll content, and so the range the scroller can cover; the
		/// start value and re-centring both use its middle.
		/// </summary>
		private int m_length = 100000;

		public JogWheel(Android.Content.Context context) :
			base(context)
		{ 
			Initialize();
		}

		public JogWheel(Android.Content.Context context, Android.Util.IAttributeSet attrs) :
			base(context, attrs)
		{ 
			Initialize();
		}

		public JogWheel(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) :
			base(context, attrs, defStyle)
		{ 
			Initialize();
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object. Initialize is not run on this path,
		/// so no scroller is created here.
		/// </summary>
		protected JogWheel(IntPtr javaReference, JniHandleOwnership transfer) :
			base(javaReference, transfer)
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		protected abstract long Position
		{
			get;
		}

		protected abstract double Duration
		{
			get;
		}

		/// <summary>
		/// Angle of the wheel arc shown across the view's width; 120 by default.
		/// </summary>
		public double VisibleAngleDeg
		{
			get;
			set;
		}

		/// <summary>
		/// Degrees between tick marks, set from the view width by SetWheelWidth.
		/// </summary>
		public double UnitAngleDeg
		{
			get;
			set;
		}

		protected abstract void Step(int nFrames);

		private JogScrollView m_scrollView;
		private View m_scrollContentView;

		/// <summary>
		/// m_value is the scroll position at the last applied step. m_cumulCorr is the sum of all
		/// re-centring jumps, added back when drawing.
		/// </summary>
		private int m_value;
		private int m_cumulCorr;

		/// <summary>
		/// True while SetWheelWidth runs, so OnJogWheelScrolled ignores scroll events raised
		/// meanwhile.
		/// </summary>
		private bool m_resizingScrollView;
		private DateTime m_lastEventTime;
		protected long m_lastVideoPosition;

		/// <summary>
		/// m_enabled gates stepping. Subclasses set it false when the player moves on its own, and
		/// it returns to true when a drag starts.
		/// </summary>
		protected bool m_enabled;
		protected bool m_dragging;
		protected bool m_moving;
		private int m_scrollWidth = 0;

		private bool m_isLayouting = false;

		private void Initialize()
		{
			m_enabled = true;
			VisibleAngleDeg = 120.0;
			UnitAngleDeg = 2.0;

			var init = WillNotDraw();
			// Lets this layout draw, so DispatchDraw can paint the ticks after the children.
			SetWillNotDraw(false);
			var final = WillNotDraw();

			// add a scroller
			m_scrollView = new JogScrollView(Context);
			m_scrollView.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
			m_scrollView.SetBackgroundColor(Color.Transparent);
			m_scrollView.HorizontalScrollBarEnabled = false;
			m_scrollView.Enabled = true;
			AddView(m_scrollView);

			m_scrollContentView = new View(Context);
			m_scrollContentView.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
			m_scrollContentView.SetBackgroundColor(Color.Transparent);
			m_scrollView.AddView(m_scrollContentView);

			// Starts in the middle of the content, 100000 / 2 + 1 = 50001, leaving room to scroll
			// both ways.
			m_value = (int)(m_length / 2.0 + 1);
			m_lastEventTime = DateTime.Now;
		}

		/// <summary>
		/// Pass true to attach and false to detach; calls must be paired, since attaching twice
		/// subscribes each handler twice.
		/// </summary>
		public void RegisterUIEventHandlers(bool register)
		{
			if (m_scrollView != null)
			{
				if (register)
				{
					m_scrollView.Scrolled += this.ScrollView_Scrolled;
					m_scrollView.DraggingStarted += this.ScrollView_DraggingStarted;
					m_scrollView.DraggingEnded += this.ScrollView_DraggingEnded;
				}
				else
				{
					m_scrollView.Scrolled -= this.ScrollView_Scrolled;
					m_scrollView.DraggingStarted -= this.ScrollView_DraggingStarted;
					m_scrollView.DraggingEnded -= this.ScrollView_DraggingEnded;
				}

				m_scrollView.RegisterUIEventHandlers(register);
			}
		}

		public void SetWheelWidth(float width)
		{
			m_resizingScrollView = true;
			width = UIHelper.PixelsToPoints(this.Context, width);

			// Aims for one tick per 1200 / width degrees, then clamps so the 120-degree arc holds
			// 12 to 120 ticks. Width 400 points gives 3 degrees (40 ticks). Width 20 gives 60, too
			// coarse, so 120 / 12 = 10. Width 2000 gives 0.6, too fine, so 120 / 120 = 1.
			double unitAngleDeg = 1200 / width;
			var angleResult = (int)(VisibleAngleDeg / (unitAngleDeg));
			var maxAngle = 120;
			var minAngle = 12;
			if (angleResult > maxAngle)
				unitAngleDeg = VisibleAngleDeg / maxAngle;
			if (angleResult < minAngle)
				unitAngleDeg = VisibleAngleDeg / minAngle;
			UnitAngleDeg = unitAngleDeg;

			m_resizingScrollView = false;
		}

		private double fun(double x)
		{
			return x * x;
		}

		/// <summary>
		/// Returns floor(0.16 × min(|delta|, 150)) with the sign of delta. A delta of -40 pixels
		/// gives floor(6.4) = 6, returned as -6. A delta of 500 is clamped to 150, giving 24. A
		/// delta of 6 gives floor(0.96) = 0, so no step.
		/// </summary>
		private int ComputeStepFrameCount(double scrollDelta, double videoDurationInSeconds)
		{
			double timeLine = 100.0; // in mSec
			double centerLine = 150.0;
			double totalTimeMsec = 4000.0;
			double ratio1 = totalTimeMsec / centerLine;

			double absDelta = System.Math.Abs(scrollDelta);
			absDelta = System.Math.Min(absDelta, centerLine);

			double frameCount = 0.0;        // in frames)

			double v0 = 0.16;

			double videoDurationMS = (videoDurationInSeconds - 0) * 30; /* nb frames */
			double ratio3 = (videoDurationMS / ratio1);
			double well = ratio3 - (v0 * centerLine);

			// V0 is the scroll speed
			frameCount = v0 * absDelta;
			frameCount = System.Math.Floor(frameCount);
			if (scrollDelta < 0)
				frameCount = -frameCount;

			return (int)frameCount;
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			int width = r - l;
			int height = b - t;

			// Nothing is redone while the width is unchanged, so repeated layout passes keep the
			// current scroll.
			if (width == m_scrollWidth)
				return;

			m_isLayouting = true;
			m_scrollWidth = width;

			m_scrollView.Layout(0, 0, width, height);
			// Content is m_length pixels wide whatever the view width, which gives the scroller
			// its range.
			m_scrollContentView.Layout(0, 0, m_length, height);

			SetWheelWidth(width);

			// we are currently at the 0 position, probably because we have not been layouted yet.
			// delay the scroll until we are actually visible.
			if (m_scrollView.ScrollX == 0)
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke(() =>
				{
					// A zeroed m_value is reset to the middle, 50001, before scrolling there.
					if (m_value == 0)
						m_value = (int)((m_length / 2.0f) + 1);
					m_scrollView.ScrollTo(m_value, 0);
				});
			}
			m_isLayouting = false;
		}

		void DoDraw(Canvas canvas)
		{
			// Upper bound on ticks drawn: with 120 visible degrees and 2-degree units, 2 + 60 =
			// 62.
			var number = (int)(2 + System.Math.Ceiling(VisibleAngleDeg / UnitAngleDeg));

			// Logical position of the view centre along the content. It includes past re-centring
			// jumps, so the angle keeps growing across resets.
			double scrollX = m_scrollView.ScrollX + m_cumulCorr + m_scrollView.Width * .5;
			double width = Width;
			// Radius of a circle whose visible arc spans the view width exactly, from width =
			// 2R·sin(angle/2). For 600 pixels and 120 degrees, R ≈ 346.
			double wheelWidth = width / (2 * System.Math.Sin(Util.Rad(VisibleAngleDeg) / 2));
			// Pixels of scroll per degree of rotation: R·sin(1°) ≈ 6.05 for R = 346.
			double angleI = wheelWidth * System.Math.Sin(Util.Rad(1.0));
			double angleVisibleMiddle = scrollX / angleI;
			double angleVisibleLeft = angleVisibleMiddle - VisibleAngleDeg * 0.5;
			double angleVisibleRight = angleVisibleMiddle + VisibleAngleDeg * 0.5;

			// First and last multiples of UnitAngleDeg inside the visible arc; i counts ticks, not
			// degrees.
			var angleStart = (int)System.Math.Ceiling(angleVisibleLeft / UnitAngleDeg);
			var angleStop = (int)System.Math.Floor(angleVisibleRight / UnitAngleDeg);
			var angleOffsetFromLeft = angleStart * UnitAngleDeg - angleVisibleLeft;
			double height = Height;

			float scale = UIHelper.PointsToPixels(Context, 1.0f);
			var paint = new Paint();
			paint.StrokeWidth = 1.0f * scale;

			for (int i = angleStart; i <= angleStop; i++)
			{
				// Every 20th tick is red. Every 10th is three quarters of the height, every 5th
				// half, and the rest a quarter.
				var isStepHilighted = ((i % 20) == 0);

				var startLoop = i - angleStart;
				if (startLoop < number) // double check not to go too far... should be weird otherwise
				{
					double objAngle = -VisibleAngleDeg * 0.5 + angleOffsetFromLeft + startLoop * UnitAngleDeg;
					var objAngleRad = Util.Rad(objAngle);
					var objSinus = System.Math.Sin(objAngleRad);
					// Ticks are placed by the sine of their angle, so they bunch toward the edges
					// as on a wheel seen from the front.
					double objX = width * 0.5 + wheelWidth * objSinus;
					var objHeight = height / 4;
					if ((i % 10) == 0)
						objHeight = height * 3 / 4;
					else if ((i % 5) == 0)
						objHeight = height / 2;
					// Alpha fades from 255 at the centre toward the edges: at ±60 degrees, sin ≈
					// 0.866 gives about 82.
					var alpha = 255 - 200 * System.Math.Abs(objSinus);
					if (isStepHilighted)
						paint.SetARGB((int)alpha, 0xFF, 0, 0);
					else
						paint.SetARGB((int)alpha, 0xFF, 0xFF, 0xFF);
					var y1 = (height - objHeight) * 0.5;
					var y2 = height - y1;
					canvas.DrawLine((float)objX, (float)y1, (float)objX, (float)y2, paint);
				}
			}
		}

		protected override void DispatchDraw(Canvas canvas)
		{
			base.DispatchDraw(canvas);

			DoDraw(canvas);
		}

		protected virtual void OnJogWheelDraggingStarted()
		{
			// Starting a drag re-enables a wheel that outside playback or a seek had disabled.
			m_lastVideoPosition = Position;
			m_enabled = true;
			m_dragging = true;
		}

		protected virtual void OnJogWheelDraggingEnded()
		{
			m_dragging = false;
		}

		protected virtual void OnJogWheelScrolled()
		{
			// Scroll events caused by layout or resizing are ignored.
			if (m_isLayouting)
				return;

			if (m_resizingScrollView)
				return;

			if (!m_enabled)
				return;

			var time = DateTime.Now;
			var span = time - m_lastEventTime;

			var safe = m_length / 10;
			// With m_length 100000 the margin is 10000. The scroll is re-centred to 50001 when the
			// last event is over a second old, or when m_value is below 10000 or above 90000.
			if (span.TotalSeconds > 1.0 || m_value < safe || m_value > m_length - safe)
			{
				// recenter to avoid flickering effect when resetting the scroll...
				var previousValue = m_value;
				m_value = (int)((m_length / 2.0f) + 1);
				// The jump is accumulated so that DoDraw's angle does not change: moving from
				// 85000 to 50001 adds 34999.
				m_cumulCorr += previousValue - m_value;

				m_scrollView.ScrollX = m_value;
			}
			m_lastEventTime = time;

			var value = m_scrollView.ScrollX;
			// Measured from the last applied step rather than the last event, so small moves add
			// up: at 7 pixels, 0.16 × 7 = 1.12 gives one frame.
			int scrollDelta = m_value - value;
			var deltaFrames = ComputeStepFrameCount(scrollDelta, Duration);
			if (deltaFrames != 0)
			{
				m_lastVideoPosition = Position;
				Step(deltaFrames);
				// m_value advances only when a step is made; the fraction of a frame left over is
				// then dropped.
				m_value = value;
			}

			RequestLayout();
		}

		private void ScrollView_DraggingStarted()
		{
			OnJogWheelDraggingStarted();
		}

		private void ScrollView_DraggingEnded()
		{
			OnJogWheelDraggingEnded();
		}

		private void ScrollView_Scrolled(int l, int t, int oldl, int oldt)
		{
			OnJogWheelScrolled();
		}

	}

	/// <summary>
	/// Fixed Position 0, Duration 10 and a Step that does nothing, so the wheel can be shown
	/// without a player.
	/// </summary>
	public class TestJogWheel : JogWheel
	{
		public TestJogWheel(Android.Content.Context context) :
			base(context)
		{ 
		}

		public TestJogWheel(Android.Content.Context context, Android.Util.IAttributeSet attrs) :
			base(context, attrs)
		{ 
		}

		public TestJogWheel(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) :
			base(context, attrs, defStyle)
		{ 
		}

		protected TestJogWheel(IntPtr javaReference, JniHandleOwnership transfer) :
			base(javaReference, transfer)
		{
		}

		protected override long Position
		{
			get
			{
				return 0;
			}
		}

		protected override double Duration
		{
			get
			{
				return 10;
			}
		}

		protected override void Step(int steps)
		{
		}
	}

	public class CompositionJogWheel : JogWheel
	{
		private Renmevik.ViewModel.Media.IVideoPlayerViewModel m_videoPlayerViewModel;
		/// <summary>
		/// m_seekTimer and m_nFrames batch steps when DelayMS is positive.
		/// </summary>
		private LastActionDispatcherTimer m_seekTimer = new LastActionDispatcherTimer();
		private Renmevik.Model.Presenter.IPresenterItemSector m_lastSpecialsector;
		private int m_nFrames;
		public int DelayMS { get; set; }

		public CompositionJogWheel(Android.Content.Context context) :
			base(context)
		{
		}

		public CompositionJogWheel(Android.Content.Context context, Android.Util.IAttributeSet attrs) :
			base(context, attrs)
		{
		}

		public CompositionJogWheel(Android.Content.Context context, Android.Util.IAttributeSet attrs, int defStyle) :
			base(context, attrs, defStyle)
		{
		}

		protected CompositionJogWheel(IntPtr javaReference, JniHandleOwnership transfer) :
			base(javaReference, transfer)
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		protected override double Duration
		{
			get
			{
				if (m_videoPlayerViewModel != null)
				{
					var section = m_videoPlayerViewModel.CurrentSection;
					if (section != null)
						return TimeConversion.ReferenceTimeToSeconds(section.CueOut - section.CueIn);
				}

				return 5.0;
			}
		}

		protected override long Position
		{
			get
			{
				if (m_videoPlayerViewModel == null)
					return 0;
				return m_videoPlayerViewModel.VideoPosition;
			}
		}

		protected override void Step(int nframes)
		{
			if (m_videoPlayerViewModel == null)
				return;

			if (m_videoPlayerViewModel.IsMultiPlay)
			{
				// Jogging turns off multi-play before stepping.
				m_videoPlayerViewModel.IsMultiPlay = false;
			}

			// With DelayMS zero or negative, each step seeks at once with snapping.
			if (DelayMS <= 0)
			{
				m_videoPlayerViewModel.StepFrames(nframes, Renmevik.Component.Media.PositioningMode.Snapping);
				return;
			}

			// Frames are summed and a timed action is handed to m_seekTimer. When it runs, it
			// steps by the total built up so far and zeroes it, so calls of 3 and 2 made before it
			// runs are applied as one step of 5.
			m_nFrames += nframes;
			m_seekTimer.TimedInvoke(DelayMS, () =>
			{
				if (m_videoPlayerViewModel != null)
					m_videoPlayerViewModel.StepFrames(m_nFrames, Renmevik.Component.Media.PositioningMode.Snapping);
				m_nFrames = 0;
			});
		}

		public Renmevik.ViewModel.Media.IVideoPlayerViewModel VideoPlayerViewModel
		{
			private get
			{
				return m_videoPlayerViewModel;
			}
			set
			{
				// Moves the PropertyChanged subscription from the old player to the new one;
				// assigning null only detaches.
				if (m_videoPlayerViewModel != null)
					m_videoPlayerViewModel.PropertyChanged -= VideoPlayerViewModel_PropertyChanged;
				m_videoPlayerViewModel = value;
				if (m_videoPlayerViewModel != null)
					m_videoPlayerViewModel.PropertyChanged += VideoPlayerViewModel_PropertyChanged;
			}
		}

		private void VideoPlayerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "SectionDuration"))
			{
			}
			else if (BindableObject.IsProperty(sender, e, "IsPlaying"))
			{
				// desynchronize when we start to play
				if (m_videoPlayerViewModel.IsPlaying)
				{
					m_enabled = false;
				}
			}
			else if (BindableObject.IsProperty(sender, e, "VideoPosition"))
			{
				// desynchronize when the position is reset
				long videoPosition = m_videoPlayerViewModel.VideoPosition;
				// Only a jump to 0 from a positive position outside a drag disables the wheel;
				// m_lastVideoPosition is updated either way.
				if (videoPosition == 0 && m_lastVideoPosition > 0 && !m_dragging)
				{
					m_enabled = false;
				}

				m_lastVideoPosition = videoPosition;
			}
		}

		protected override void OnJogWheelDraggingStarted()
		{
			// The sector is captured before the base re-enables the wheel, so OnJogWheelScrolled
			// compares against the sector at drag start.
			m_lastSpecialsector = m_videoPlayerViewModel.SpecialSector;
			base.OnJogWheelDraggingStarted();

			UpdateJoggingState();
		}

		protected override void OnJogWheelDraggingEnded()
		{
			base.OnJogWheelDraggingEnded();

			UpdateJoggingState();
		}

		protected override void OnJogWheelScrolled()
		{
			if (m_videoPlayerViewModel == null)
				return;

			var specialSector = m_videoPlayerViewModel.SpecialSector;
			// A special sector that appeared since the last accepted scroll disables the wheel.
			// m_lastSpecialsector is left unchanged, so the wheel stays disabled until the next
			// drag start records the new sector.
			if (specialSector != null && m_lastSpecialsector == null)
			{
				m_enabled = false;
				return;
			}

			base.OnJogWheelScrolled();
			m_lastSpecialsector = specialSector;
		}

		private void UpdateJoggingState()
		{
			// Copies the drag flag into the player's IsJogging on both drag start and drag end.
			if (m_videoPlayerViewModel != null)
				m_videoPlayerViewModel.IsJogging = m_dragging;
		}
	}
}
