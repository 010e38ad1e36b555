/*
 * Maps between model space, given by OriginalViewBox, and view space, given by ViewPort, and
 * tracks zoom and pan as a view box inside the model. Setting OriginalViewBox, ViewPort or
 * StretchMode runs UpdateViewBox0, which rebuilds ViewBox0 and the minimum zoom. Zoom and shift
 * calls then rebuild ViewBox and both matrices. A stack of constraint modes decides whether zoom
 * and center are clamped. Until both rectangles are valid with non-zero area, the transforms stay
 * invalid.
 */
using System;
using Renmevik.Math;
using System.Collections.Generic;

namespace Renmevik.Component.Media
{
	public class ViewBoxManager : IViewBoxManager, ICloneable
	{
		#region Events

		public event ViewBoxManagerChangedHandler ViewBox0Changed;

		public event ViewBoxManagerChangedHandler ViewBoxChanged;

		#endregion

		#region Constructors

		public ViewBoxManager()
		{
			// Each instance takes the next value of the static counter g_nextId. DeepCopyTo does
			// not copy __AAID, so a clone gets its own value.
			this.__AAID = ViewBoxManager.g_nextId++;

			m_stretchMode = StretchMode.Fit;
			m_originalViewBox = Rect2.Invalid();
			m_viewBox0 = Rect2.Invalid();
			m_viewBox = Rect2.Invalid();
			// A zoom factor of 0 marks the manager as not yet initialized, and the first valid
			// UpdateViewBox0 then centers on ViewBox0 at zoom 1.
			m_zoomFactor = 0.0;
			m_minZoomFactor = 0.0;
			m_maxZoomFactor = 4.0;
			m_viewBoxCenter = Vector2.Invalid();
			m_viewPort = Rect2.Invalid();
			// This base entry keeps zoom and center clamped to the original view box unless
			// another mode is pushed on top of it.
			m_viewBoxConstraintModes = new List<ViewBoxConstraintMode>();
			m_viewBoxConstraintModes.Add(ViewBoxConstraintMode.ConstrainedByOriginalViewBox);
		}

		#endregion

		#region ICloneable Members

		public virtual void DeepCopyTo(IViewBoxManager viewBoxManager)
		{
			// The cast throws for any other IViewBoxManager. The constraint list is copied into a
			// new list so the two stacks stay independent; event handlers are not copied.
			ViewBoxManager vbm = (ViewBoxManager)viewBoxManager;

			vbm.m_originalViewBox = this.m_originalViewBox;
			vbm.m_viewBox0 = this.m_viewBox0;
			vbm.m_viewBox = this.m_viewBox;
			vbm.m_viewPort = this.m_viewPort;
			vbm.m_stretchMode = this.m_stretchMode;
			vbm.m_viewBoxConstraintModes = new List<ViewBoxConstraintMode>(m_viewBoxConstraintModes);
			vbm.m_zoomFactor = this.m_zoomFactor;
			vbm.m_viewBoxCenter = this.m_viewBoxCenter;
			vbm.m_minZoomFactor = this.m_minZoomFactor;
			vbm.m_maxZoomFactor = this.m_maxZoomFactor;
			vbm.m_modelToViewTransform = this.m_modelToViewTransform;
			vbm.m_viewToModelTransform = this.m_viewToModelTransform;
		}

		public virtual object Clone()
		{
			ViewBoxManager copy = new ViewBoxManager();
			DeepCopyTo(copy);
			return copy;
		}

		#endregion

		#region Properties

		public Rect2 ViewBox0
		{
			get
			{
				return m_viewBox0;
			}
			private set
			{
				m_viewBox0 = value;
			}
		}

		public Rect2 ViewBox
		{
			get
			{
				return m_viewBox;
			}
		}

		public Rect2 OriginalViewBox
		{
			get
			{
				return m_originalViewBox;
			}
			set
			{
				m_originalViewBox = value;
				UpdateViewBox0();
			}
		}

		public Rect2 ViewPort
		{
			get
			{
				return m_viewPort;
			}
			set
			{
				m_viewPort = value;
				UpdateViewBox0();
			}
		}

		public StretchMode StretchMode
		{
			get
			{
				return m_stretchMode;
			}
			set
			{
				m_stretchMode = value;
				UpdateViewBox0();
			}
		}

		public Vector2 ViewBoxCenter
		{
			get
			{
				return m_viewBoxCenter;
			}
			set
			{
				// Goes through SetZoomPrivate with the current zoom. The value is in model space
				// and may be clamped, so reading it back can give a different center.
				SetZoomPrivate(value, m_zoomFactor);
			}
		}

		public double ZoomFactor
		{
			get
			{
				return m_zoomFactor;
			}
			set
			{
				SetZoomPrivate(m_viewBoxCenter, value);
			}
		}

		public double MaxZoomFactor
		{
			get
			{
				return m_maxZoomFactor;
			}
			set
			{
				m_maxZoomFactor = value;
				// Only the maximum is settable; the minimum is recomputed from ViewBox0 in
				// UpdateViewBox0. A new maximum applies immediately when the top mode clamps.
				UpdateViewBoxAndTransforms();
			}
		}

		public bool IsValid
		{
			get
			{
				return m_originalViewBox.IsValid && m_viewPort.IsValid && !m_originalViewBox.HasZeroArea && !m_viewPort.HasZeroArea;
			}
		}

		public Matrix3 ModelToViewTransform
		{
			get
			{
				return m_modelToViewTransform;
			}
		}

		public Matrix3 ViewToModelTransform
		{
			get
			{
				return m_viewToModelTransform;
			}
		}

		#endregion

		#region Private Members

		private int __AAID;
		private static int g_nextId;

		private Rect2 m_originalViewBox;
		private Rect2 m_viewBox0;
		private Rect2 m_viewBox;
		private Rect2 m_viewPort;
		private StretchMode m_stretchMode;
		private List<ViewBoxConstraintMode> m_viewBoxConstraintModes;
		private double m_zoomFactor;
		private Vector2 m_viewBoxCenter;
		private double m_minZoomFactor;
		private double m_maxZoomFactor;

		private Matrix3 m_modelToViewTransform;
		private Matrix3 m_viewToModelTransform;

		#endregion

		#region Transforms

		public Vector2 TransformModelToView(Vector2 pointInModelSpace)
		{
			if (!m_modelToViewTransform.IsValid)
			{
				return Vector2.Invalid();
			}

			// Points are row vectors multiplied on the left, so the factors of the matrix apply
			// from left to right.
			Vector2 pointInViewSpace = pointInModelSpace * m_modelToViewTransform;

			return pointInViewSpace;
		}

		public Vector2 TransformViewToModel(Vector2 pointInViewSpace)
		{
			if (!m_viewToModelTransform.IsValid)
			{
				return Vector2.Invalid();
			}

			Vector2 pointInModelSpace = pointInViewSpace * m_viewToModelTransform;

			return pointInModelSpace;
		}

		public Vector2 ScaleModelToView(Vector2 vectorInModelSpace)
		{
			if (!m_modelToViewTransform.IsValid)
			{
				return Vector2.Invalid();
			}

			// Only the diagonal scale entries are used, which leaves out translation, so this
			// suits lengths and offsets rather than positions.
			Vector2 vectorInViewSpace = vectorInModelSpace.Scale(m_modelToViewTransform[0, 0], m_modelToViewTransform[1, 1]);

			return vectorInViewSpace;
		}

		public Vector2 ScaleViewToModel(Vector2 vectorInViewSpace)
		{
			if (!m_viewToModelTransform.IsValid)
			{
				return Vector2.Invalid();
			}

			Vector2 vectorInModelSpace = vectorInViewSpace.Scale(m_viewToModelTransform[0, 0], m_viewToModelTransform[1, 1]);

			return vectorInModelSpace;
		}

		#endregion

		#region Temporarily switch constraint mode

		public void BeginViewBoxConstraintMode(ViewBoxConstraintMode viewBoxConstraintMode)
		{
			// Together with the base entry this allows at most two nested modes, and further calls
			// are ignored. No update runs here, so a new mode takes effect on the next recompute.
			if (m_viewBoxConstraintModes.Count < 3)
			{
				m_viewBoxConstraintModes.Add(viewBoxConstraintMode);
			}
		}

		public void EndViewBoxConstraintMode(ViewBoxConstraintMode viewBoxConstraintMode)
		{
			// Searches from the top and removes only the last matching entry, then recomputes. If
			// no entry matches, nothing changes.
			for (int i = m_viewBoxConstraintModes.Count - 1; i >= 0; i--)
			{
				if (m_viewBoxConstraintModes[i] == viewBoxConstraintMode)
				{
					m_viewBoxConstraintModes.RemoveAt(i);
					UpdateViewBoxAndTransforms();
					break;
				}
			}
		}

		#endregion

		#region Zoom/shift

		private void SetZoomPrivate(Vector2 viewBoxCenter, double zoomFactor)
		{
			m_viewBoxCenter = viewBoxCenter;
			m_zoomFactor = zoomFactor;

			UpdateViewBoxAndTransforms();
		}

		public void SetZoom(Vector2 viewBoxCenter, double zoomFactor, bool vectorIsInModelSpace)
		{
			if (!IsValid)
			{
				return;
			}

			if (!vectorIsInModelSpace)
			{
				viewBoxCenter = TransformViewToModel(viewBoxCenter);
			}

			SetZoomPrivate(viewBoxCenter, zoomFactor);
		}

		public void Zoom(Vector2 zoomCenter, double relativeZoomFactor, bool vectorIsInModelSpace)
		{
			if (!IsValid || relativeZoomFactor == 0.0)
			{
				return;
			}

			if (!vectorIsInModelSpace)
			{
				zoomCenter = TransformViewToModel(zoomCenter);
			}

			// Scaling the current view box about the zoom center keeps that point fixed before
			// clamping. Example: a view box spanning x 0..200 at zoom 1, with center x 50 and
			// factor 2, gives 25..125, a new center of 75 and zoom 2.
			double scaleFactor = 1 / relativeZoomFactor;

			Rect2 viewBox = ViewBox;
			viewBox = viewBox.Scale(zoomCenter, scaleFactor, scaleFactor);
			double zoomFactor = m_zoomFactor * relativeZoomFactor;

			SetZoomPrivate(viewBox.Center, zoomFactor);
		}

		public void Shift(Vector2 delta, bool vectorIsInModelSpace)
		{
			if (!IsValid)
			{
				return;
			}

			if (!vectorIsInModelSpace)
			{
				// Transforming both the origin and the delta and then subtracting cancels the
				// translation, leaving the view offset scaled into model units.
				Vector2 zero = TransformViewToModel(new Vector2(0, 0));
				Vector2 d = TransformViewToModel(delta);
				delta = d - zero;
			}

			m_viewBoxCenter += delta;

			UpdateViewBoxAndTransforms();
		}

		public void MaximizeWidth()
		{
			if (!IsValid)
			{
				return;
			}

			double originalViewBoxAspectRatio = m_originalViewBox.Width / m_originalViewBox.Height;
			double viewPortAspectRatio = m_viewPort.Width / m_viewPort.Height;
			// Passing true below derives center and zoom from the new box, with zoom set to the
			// ViewBox0 width divided by the new width. This path skips constraint clamping.
			bool preserveAspectRatio = originalViewBoxAspectRatio < viewPortAspectRatio;
			Rect2 newViewBox = m_viewPort.ScaleToFit(m_originalViewBox, preserveAspectRatio);
			UpdateViewBoxAndTransforms(newViewBox, true);
		}

		public void MaximizeHeight()
		{
			if (!IsValid)
			{
				return;
			}

			double originalViewBoxAspectRatio = m_originalViewBox.Width / m_originalViewBox.Height;
			double viewPortAspectRatio = m_viewPort.Width / m_viewPort.Height;
			bool preserveAspectRatio = originalViewBoxAspectRatio >= viewPortAspectRatio;
			Rect2 newViewBox = m_viewPort.ScaleToFit(m_originalViewBox, preserveAspectRatio);
			UpdateViewBoxAndTransforms(newViewBox, true);
		}

		#endregion

		#region Updates

		private void UpdateViewBox0()
		{
			if (!IsValid)
			{
				// Resets every derived value, including zoom to 0, so the next valid setup
				// reinitializes at zoom 1. ViewBoxChanged fires before ViewBox0Changed.
				m_viewBox0 = Rect2.Invalid();
				m_modelToViewTransform = Matrix3.Invalid();
				m_viewToModelTransform = Matrix3.Invalid();
				m_viewBoxCenter = Vector2.Invalid();
				m_zoomFactor = 0.0;
				m_viewBox = Rect2.Invalid();
				NotifyViewBoxChanged();
				NotifyViewBox0Changed();
				return;
			}

			// Update ViewBox0

			switch (m_stretchMode)
			{
				// Fit and Fill differ only in the flag passed to ScaleToFit; any other mode leaves
				// the previous ViewBox0 in place.
				case StretchMode.Fit:
					m_viewBox0 = m_viewPort.ScaleToFit(m_originalViewBox, false);
					break;

				case StretchMode.Fill:
					m_viewBox0 = m_viewPort.ScaleToFit(m_originalViewBox, true);
					break;
			}

			// Update MinZoomFactor

			double zx = m_viewBox0.Width / m_originalViewBox.Width;
			double zy = m_viewBox0.Height / m_originalViewBox.Height;
			// Example: a ViewBox0 of 400x300 over an original of 200x150 gives 2 on both axes, so
			// the minimum would be 2 but is capped to 1.
			m_minZoomFactor = System.Math.Min(zx, zy);

			if (m_minZoomFactor > 1.0)
			{
				m_minZoomFactor = 1.0;
			}

			// Initialize ZoomFactor 
			if (m_zoomFactor == 0.0)
			{
				SetZoomPrivate(m_viewBox0.Center, 1.0);
			}
			else
			{
				UpdateViewBoxAndTransforms();
			}

			NotifyViewBox0Changed();
		}

		private void UpdateViewBoxAndTransforms()
		{
			if (!m_viewBoxCenter.IsValid || m_zoomFactor == 0.0 || !IsValid)
			{
				return;
			}

			// Check for constraint mode

			bool constrainToOriginalViewBox = false;

			if (m_viewBoxConstraintModes.Count > 0 &&
				m_viewBoxConstraintModes[m_viewBoxConstraintModes.Count - 1] == ViewBoxConstraintMode.ConstrainedByOriginalViewBox)
			{
				constrainToOriginalViewBox = true;
			}

			// Clip ZoomFactor

			if (constrainToOriginalViewBox)
			{
				if (m_zoomFactor < m_minZoomFactor)
				{
					m_zoomFactor = m_minZoomFactor;
				}

				if (m_zoomFactor > m_maxZoomFactor)
				{
					m_zoomFactor = m_maxZoomFactor;
				}
			}

			// Update ViewBox

			double scaleFactor = 1.0 / m_zoomFactor;

			Vector2 delta = m_viewBoxCenter - m_viewBox0.Center;
			Rect2 viewBox = m_viewBox0.Shift(delta);
			// Moves ViewBox0 to the center and shrinks it by 1/zoom about that center. Example:
			// ViewBox0 spanning x 0..400, with center 200 and zoom 2, gives 100..300.
			viewBox = viewBox.Scale(m_viewBoxCenter, scaleFactor, scaleFactor);

			// Clip ViewBox.Center
			if (constrainToOriginalViewBox)
			{
				// Each axis is handled separately. A view box at least as wide as the original is
				// centered on ViewBox0; otherwise an edge that passes the original's edge is
				// pulled back until the two touch.
				if (m_originalViewBox.Width <= viewBox.Width)
				{
					m_viewBoxCenter.X = m_viewBox0.Center.X;
				}
				else if (viewBox.P00.X < m_originalViewBox.P00.X)
				{
					m_viewBoxCenter.X = m_originalViewBox.P00.X + viewBox.Width * 0.5;
				}
				else if (viewBox.P11.X > m_originalViewBox.P11.X)
				{
					m_viewBoxCenter.X = m_originalViewBox.P11.X - viewBox.Width * 0.5;
				}

				if (m_originalViewBox.Height <= viewBox.Height)
				{
					m_viewBoxCenter.Y = m_viewBox0.Center.Y;
				}
				else if (viewBox.P00.Y < m_originalViewBox.P00.Y)
				{
					m_viewBoxCenter.Y = m_originalViewBox.P00.Y + viewBox.Height * 0.5;
				}
				else if (viewBox.P11.Y > m_originalViewBox.P11.Y)
				{
					m_viewBoxCenter.Y = m_originalViewBox.P11.Y - viewBox.Height * 0.5;
				}
			}

			delta = m_viewBoxCenter - viewBox.Center;
			viewBox = viewBox.Shift(delta);

			UpdateViewBoxAndTransforms(viewBox, false);
		}

		private void UpdateViewBoxAndTransforms(Rect2 viewBox, bool updateViewBoxCenterAndZoomFactor)
		{
			m_viewBox = viewBox;

			if (updateViewBoxCenterAndZoomFactor)
			{
				m_viewBoxCenter = m_viewBox.Center;
				m_zoomFactor = m_viewBox0.Width / m_viewBox.Width;
			}

			double sx = m_viewPort.Width / m_viewBox.Width;
			double sy = m_viewPort.Height / m_viewBox.Height;

			// Model to view: move the view box center to the origin, scale by viewport over view
			// box on each axis, then move to the viewport center. Example: a 200x150 view box
			// centered at (100,75) in an 800x600 viewport centered at (400,300) gives sx = sy = 4
			// and maps (100,75) to (400,300).
			m_modelToViewTransform =
				 Matrix3.Translate(-m_viewBoxCenter) *
				 Matrix3.Scale(sx, sy) *
				 Matrix3.Translate(m_viewPort.Center);

			m_viewToModelTransform =
				 Matrix3.Translate(-m_viewPort.Center) *
				 Matrix3.Scale(1.0 / sx, 1.0 / sy) *
				 Matrix3.Translate(m_viewBoxCenter);

			NotifyViewBoxChanged();
		}

		private void NotifyViewBox0Changed()
		{
			if (ViewBox0Changed != null)
			{
				ViewBox0Changed(this);
			}
		}

		private void NotifyViewBoxChanged()
		{
			if (ViewBoxChanged != null)
			{
				ViewBoxChanged(this);
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Builds the view-to-model matrix for any pair of viewport and view box, matching
		/// m_viewToModelTransform but centered on the view box center rather than the stored
		/// center.
		/// </summary>
		public static Matrix3 GetTransformationMatrix(Rect2 viewPort, Rect2 viewBox)
		{
			double sx = viewPort.Width / viewBox.Width;
			double sy = viewPort.Height / viewBox.Height;

			Matrix3 res =
				Matrix3.Translate(-viewPort.Center) *
				Matrix3.Scale(1.0 / sx, 1.0 / sy) *
				Matrix3.Translate(viewBox.Center);

			return res;
		}

		public static Rect2 TransformRect(Rect2 r, Matrix3 m)
		{
			// Only the two corners are transformed, so the result describes the same rectangle
			// only under scaling and translation.
			Rect2 res = new Rect2(r.P00 * m, r.P11 * m);
			return res;
		}

		#endregion
	}
}
