/*
 * Draws a vertical marker line for one presenter sector above its children, plus a highlight band
 * when selected and optionally a circular marker image. The sector is held through a weak
 * reference, and its view model, read from the sector's Extension, supplies IsSelected. Assigning
 * Sector moves the weak IsSelected listener to the new view model so ReceiveWeakEvent can redraw
 * when the selection changes. Colors come from the segment's color tag through a style shared by
 * all instances.
 */
using System;
using System.Windows;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.ViewModel.Presenter;
using Renmevik.Control.Presenter;
using Renmevik.Model.Presenter;
using Renmevik.Common;

namespace Renmevik.Application.EasyCapture
{
    public class SectorView : FrameLayout, IWeakEventListener
    {
        public double RelativeCueIn { get; set; }
        public double RelativeCueOut { get; set; }
        public float LeftBorder { get; set; }
        public float RangeWidth { get; set; }
        /// <summary>
        /// Weak so this view does not keep the sector alive; Sector returns null once the target is
        /// collected or was never set.
        /// </summary>
        public System.WeakReference<IPresenterItemSector> WeakSector { get; set; }
        public SectorView(Context context, bool useMarkerImage) : base(context)
        {
            m_useMarkerImage = useMarkerImage;
            Initialize(context);
        }
		
        public SectorView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }
		public SectorView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(context);
        }
        protected SectorView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private void Initialize(Context context)
        {
        }
		
		public IPresenterItemSector Sector
        {
            get
            {
                IPresenterItemSector sector = null;
                if (WeakSector != null)
                {
                    WeakSector.TryGetTarget(out sector);
                }
                return sector;
            }
            set
            {
                // The old listener must be removed before WeakSector changes, because
                // SectorViewModel reads through the current sector; assigning null leaves no
                // listener attached.
                if (SectorViewModel != null)
                {
                    PropertyChangedEventManager.RemoveListener(SectorViewModel, this, "IsSelected");
                }
                WeakSector = new WeakReference<IPresenterItemSector>(value);
                if (SectorViewModel != null)
                {
                    PropertyChangedEventManager.AddListener(SectorViewModel, this, "IsSelected");
                }
            }
        }
		 public IPresenterItemSectorViewModel SectorViewModel
        {
            get
            {
                IPresenterItemSector sector = Sector;
                if (sector != null)
                {
                    // Null when Extension is not an IPresenterItemSectorViewModel, in which case
                    // DoDraw draws nothing.
                    IPresenterItemSectorViewModel viewModel = sector.Extension as IPresenterItemSectorViewModel;
                    return viewModel;
                }

                return null;
            }
        }
		
		public void Update()
        {
            this.Invalidate();
        }
		protected override void DispatchDraw(Canvas canvas)
        {
            // Children are drawn first, so the line and marker from DoDraw appear above them.
            base.DispatchDraw(canvas);
           DoDraw(canvas);
        }
		
		/// <summary>
		/// Shared by all instances and used to turn a segment color tag into its standard color.
		/// </summary>
		private static Style g_style = Style.DefaultStyle;
		private void DoDraw(Canvas canvas)
        {
            IPresenterItemSector sector = Sector;
            IPresenterItemSectorViewModel sectorViewModel = SectorViewModel;

            if (sector == null || sectorViewModel == null)
            {
                return;
            }

            // Values in pixels
            float lineWidth = UIHelper.PointsToPixels(Context, 1);
            float cellWidth = Width;
            float cellHeight = Height;

            // Min. height for branch below vertical line
            float branchMinHeight = lineWidth * 3;
            // The marker and the selection band need a cell taller than three line widths.
            bool canHaveMarkerImage = cellHeight > branchMinHeight;

            // Save and Restore confine the LeftBorder shift to this drawing, so x = 0 below means
            // LeftBorder.
            canvas.Save();
            canvas.Translate(LeftBorder, 0);

            IPresenterItemSegment presenterItemSegment = sector as IPresenterItemSegment;
            Paint pen = null;
            float strokeThickness = 3.0f;

            Renmevik.Control.Presenter.Color clrStd = null;

            // clrStd stays null unless the sector is also a segment carrying a non-null color tag.
            if (presenterItemSegment != null && presenterItemSegment.HasColor && presenterItemSegment.Color != ColorTag.NullColor)
            {
                clrStd = g_style.GetStyleStandardColor(presenterItemSegment.Color);
            }

            if (sector.IsDurationNotZero && canHaveMarkerImage && sectorViewModel.IsSelected)
            {
                // Draw a white rectangle below the sector outline
                float shadowHeight = cellHeight * 0.33f;
                // The band is a third of the cell tall and its top is cellHeight - branchMinHeight
                // - shadowHeight; e.g. height 60 with 2-pixel lines gives a band 19.8 tall
                // starting at 34.2.
                RectF shadowRect = UIHelper.CreateRectF(0, cellHeight - branchMinHeight - shadowHeight, RangeWidth, shadowHeight);

                Paint fillBrush = UIHelper.GetFillPaint(230, 230, 230, 150);
                canvas.DrawRect(shadowRect, fillBrush);
            }

            bool drawMarker;

            // Draw a line below the block
            {
                // Unselected sectors show the marker only when constructed with useMarkerImage
                // true; the other constructors leave it false.
                drawMarker = canHaveMarkerImage && (m_useMarkerImage || sectorViewModel.IsSelected);
                // Pen priority: black when selected, the segment color only for an unselected
                // sector without a marker, otherwise white; strokeThickness is in raw pixels, not
                // converted from points.
                if (sectorViewModel.IsSelected)
                {
                    pen = UIHelper.GetLinePaint(strokeThickness, 0, 0, 0, 255);
                }
                else if (!drawMarker && clrStd != null)
                {
                    pen = UIHelper.GetLinePaint(strokeThickness, clrStd);
                }
                else
                {
                    pen = UIHelper.GetLinePaint(strokeThickness, 255, 255, 255, 255);
                }

                float bottomLineLength = lineWidth;
                float top = cellHeight - bottomLineLength;

                // With a marker the line runs from lineWidth down to the bottom; without one only
                // the lowest three line widths are drawn, e.g. height 60 and lineWidth 2 give y 2
                // to 60 versus 54 to 60.
                if (!drawMarker)
                {
                    top = branchMinHeight;
                }
                canvas.DrawLine(0, cellHeight - top, 0, cellHeight, pen);
            }

            // Draw the marker image above the bottom line
            if (drawMarker)
            {
                // Both values are ten line widths, and the circle is centred horizontally on the
                // line at x = 0.
                float circleRadius = lineWidth * 11 - lineWidth, circleDiameter = circleRadius;

                // Draw a circle
                {
                    RectF circleRect = UIHelper.CreateRectF(-circleDiameter / 2, lineWidth, circleDiameter, circleDiameter);

                    Paint fillBrush = UIHelper.GetFillPaint(193, 193, 193, 255);
                    canvas.DrawOval(circleRect, fillBrush);

                    // Outline is black when selected and white otherwise.
                    byte color = sectorViewModel.IsSelected ? (byte)0 : (byte)255;
			        Paint pen2 = UIHelper.GetLinePaint(lineWidth * 1, color, color, color, 255);
                    canvas.DrawOval(circleRect, pen2);
                }
                
                // Draw the inner circle
                {
                    float innerDiameter = lineWidth * 7;
                    // (10 - 7) / 2 = 1.5 line widths of gap on each side, so the inner circle sits
                    // centred inside the outer one.
                    float spaceBetween = (circleRadius - innerDiameter) / 2.0f;

                    RectF innerCircleRect = UIHelper.CreateRectF(-innerDiameter / 2, lineWidth + spaceBetween, innerDiameter, innerDiameter);

                    Paint fillBrush = UIHelper.GetFillPaint(0, 0, 0, 255);
                    if (clrStd != null)
                    {
                        fillBrush = UIHelper.GetFillPaint(clrStd);
                    }
                    canvas.DrawOval(innerCircleRect, fillBrush);
                }
            }

            canvas.Restore();
        }

        /// <summary>
        /// Returns false when the sector is gone or the event comes from another manager or sender;
        /// any property change from the current view model counts as handled, but only IsSelected
        /// triggers a redraw.
        /// </summary>
        public bool ReceiveWeakEvent(System.Type managerType, System.Object sender, System.EventArgs e)
        {
            if (Sector == null)
            {
                return false;
            }

            bool handled = false;
            if (managerType == typeof(PropertyChangedEventManager))
            {
                IPresenterItemSectorViewModel sectorViewModel = Sector.Extension as IPresenterItemSectorViewModel;
                if (sender != null && sender == sectorViewModel)
                {
                    if (BindableObject.IsProperty(sender, (System.ComponentModel.PropertyChangedEventArgs)e, "IsSelected"))
                    {
                        Update();
                    }
                    handled = true;
                }
            }

            return handled;
        }

        /// <summary>
        /// Set only by the constructor that takes a Context and a bool.
        /// </summary>
        private bool m_useMarkerImage;
    }
}
