/*
 * Lays out a grid of palette buttons for a drawing view model and turns button clicks into typed
 * selection events. Assigning DrawingViewModel appends one child per color, stroke thickness and
 * font size entry, in that fixed order. OnLayout and Button_Click both rely on that order to map a
 * child index back to its palette entry. Each category fills columns no taller than RowCount rows,
 * arranged left to right as font sizes, thicknesses, then colors. Size reports the same grid so
 * OnMeasure can claim it, and clicks reach Button_Click only after RegisterUIEventHandlers
 * attaches it to the existing children.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using Renmevik.ViewModel.Tagger;
using Android.Graphics;

namespace Renmevik.Application.EasyCapture
{
    public class ColorSelectionView : ViewGroup
    {
        public ColorSelectionView(Context context)
            : base(context)
        {
            Initialize();
        }

        public ColorSelectionView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }

        public ColorSelectionView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raised from Button_Click with the palette entry of the clicked child; if a category's
        /// event has no subscriber, clicks on its buttons raise nothing.
        /// </summary>
        public event ColorSelectedHandler ColorSelected;
        public event StrokeThicknessSelectedHandler StrokeThicknessSelected;
        public event FontSizeSelectedHandler FontSizeSelected;

        private void Initialize()
        {
            // Default of four rows; RowCount is the divisor in every column computation, so it
            // must stay positive or OnLayout and Size divide by zero.
            m_rowCount = 4;
        }

        public IDrawingViewModel DrawingViewModel
        {
            get { return m_drawingViewModel; }
            set
            {
                // Assigning null keeps any existing children; a non-null value appends one child
                // per palette entry through CreateView.
                m_drawingViewModel = value;
                if (m_drawingViewModel != null)
                {
                    CreateView();
                }
            }
        }

        public int RowCount
        {
            get { return m_rowCount; }
            // Only invalidates; the new row count reaches Size and OnLayout the next time measure
            // and layout run.
            set { m_rowCount = value; this.Invalidate(); }
        }

        /// <summary>
        /// Acts on the children that exist now, so it must run after DrawingViewModel has created
        /// them; register and unregister calls should be paired, since subscribing twice raises the
        /// selection event twice per click.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            if (m_drawingViewModel != null)
            {
                int count = ChildCount;
                for (int i = 0; i < count; ++i)
                {
                    View childView = GetChildAt(i);
                    if (childView != null)
                    {
                        if (register)
                        {
                            childView.Click += Button_Click;
                        }
                        else
                        {
                            childView.Click -= Button_Click;
                        }
                    }
                }
            }
        }

        void Button_Click(object sender, EventArgs e)
        {
            if (m_drawingViewModel != null)
            {
                // childIndex keeps counting across the three loops, mirroring CreateView's order;
                // e.g. with 3 colors and 2 thicknesses, child 4 maps to StrokeThicknessPalette[1]
                // and child 5 to FontSizePalette[0].
                int childIndex = 0;
                int index;
                for (index = 0; index < m_drawingViewModel.ColorPalette.Count; ++index, ++childIndex)
                {
                    View button = GetChildAt(childIndex);
                    // The subscriber check is part of the match condition, so a click in a
                    // category whose event has no handler falls through all loops and raises
                    // nothing.
                    if (button != null && sender == button && ColorSelected != null)
                    {
                        ColorSelected(m_drawingViewModel.ColorPalette[index]);
                        return;
                    }
                }

                for (index = 0; index < m_drawingViewModel.StrokeThicknessPalette.Count; ++index, ++childIndex)
                {
                    View button = GetChildAt(childIndex);
                    if (button != null && sender == button && StrokeThicknessSelected != null)
                    {
                        StrokeThicknessSelected(m_drawingViewModel.StrokeThicknessPalette[index]);
                        return;
                    }
                }

                for (index = 0; index < m_drawingViewModel.FontSizePalette.Count; ++index, ++childIndex)
                {
                    View button = GetChildAt(childIndex);
                    if (button != null && sender == button && FontSizeSelected != null)
                    {
                        FontSizeSelected(m_drawingViewModel.FontSizePalette[index]);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Children are appended as colors, stroke thicknesses, then font sizes, with the three
        /// constructor flags differing per category; color buttons get their palette color, the
        /// others white plus their thickness or font size.
        /// </summary>
        private void CreateView()
        {
            for (int colorIndex = 0; colorIndex < m_drawingViewModel.ColorPalette.Count; colorIndex++)
            {
                ColorButton colorButton = new ColorButton(Context, true, false, false);
                colorButton.Update(UIHelper.GetColor(m_drawingViewModel.ColorPalette[colorIndex].Color), 0.0, 0.0);
                this.AddView(colorButton);
            }

            for (int thicknessIndex = 0; thicknessIndex < m_drawingViewModel.StrokeThicknessPalette.Count; thicknessIndex++)
            {
                ColorButton thicknessButton = new ColorButton(Context, false, true, false);
                thicknessButton.Update(Color.White, m_drawingViewModel.StrokeThicknessPalette[thicknessIndex], 0.0);
                this.AddView(thicknessButton);
            }

            for (int fontSizeIndex = 0; fontSizeIndex < m_drawingViewModel.FontSizePalette.Count; fontSizeIndex++)
            {
                ColorButton fontSizeButton = new ColorButton(Context, false, false, true);
                fontSizeButton.Update(Color.White, 0.0, m_drawingViewModel.FontSizePalette[fontSizeIndex]);
                this.AddView(fontSizeButton);
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            // Without a view model there are no children to place.
            if (m_drawingViewModel == null)
            {
                return;
            }

            int buttonWidth = UIHelper.PointsToPixels(Context, buttonWidthPt);
            int buttonHeight = UIHelper.PointsToPixels(Context, buttonHeightPt);

            int childIndex = 0;

            // These are the required colums per category
            int colorColCount = (m_drawingViewModel.ColorPalette.Count - 1) / m_rowCount + 1;
            // Columns are count / rowCount rounded up: 10 entries over 4 rows give (10 - 1) / 4 +
            // 1 = 3. A disabled category gets 0 columns, while an empty enabled palette still gets
            // 1 because -1 / 4 truncates to 0.
            int strokeThicknessColCount = m_drawingViewModel.CanModifyStrokeThickness ? (m_drawingViewModel.StrokeThicknessPalette.Count - 1) / m_rowCount + 1 : 0;
            int fontSizeColCount = m_drawingViewModel.CanModifyFontSize ? (m_drawingViewModel.FontSizePalette.Count - 1) / m_rowCount + 1 : 0;

            // Font sizes start at x = 0, thicknesses follow them, and colors start after both;
            // e.g. 1 font column and 2 thickness columns put the first color at 3 button widths.
            int x = buttonWidth * (strokeThicknessColCount + fontSizeColCount);
            for (int colorIndex = 0; colorIndex < m_drawingViewModel.ColorPalette.Count; colorIndex++, childIndex++)
            {
                // Buttons fill row by row within the category: with 3 columns, index 5 lands in
                // column 2 of row 1.
                int btnLeft = x + (colorIndex % colorColCount) * buttonWidth;
                int btnTop = (colorIndex / colorColCount) * buttonHeight;

                View childView = GetChildAt(childIndex);
                if (childView != null)
                {
                    childView.Layout(btnLeft, btnTop, btnLeft + buttonWidth, btnTop + buttonHeight);
                }
            }

            x = buttonWidth * fontSizeColCount;
            for (int thicknessIndex = 0; thicknessIndex < m_drawingViewModel.StrokeThicknessPalette.Count; thicknessIndex++, childIndex++)
            {
                View childView = GetChildAt(childIndex);
                if (childView != null)
                {
                    // A disabled category's buttons are hidden with Gone instead of laid out, but
                    // childIndex still advances past them so the font size children stay aligned.
                    if (strokeThicknessColCount > 0)
                    {
                        int btnLeft = x + (thicknessIndex % strokeThicknessColCount) * buttonWidth;
                        int btnTop = (thicknessIndex / strokeThicknessColCount) * buttonHeight;
                        childView.Visibility = ViewStates.Visible;
                        childView.Layout(btnLeft, btnTop, btnLeft + buttonWidth, btnTop + buttonHeight);
                    }
                    else
                    {
                        childView.Visibility = ViewStates.Gone;
                    }
                }
            }

            x = 0;
            for (int fontSizeIndex = 0; fontSizeIndex < m_drawingViewModel.FontSizePalette.Count; fontSizeIndex++, childIndex++)
            {
                View childView = GetChildAt(childIndex);
                if (childView != null)
                {
                    if (fontSizeColCount > 0)
                    {
                        int btnLeft = x + (fontSizeIndex % fontSizeColCount) * buttonWidth;
                        int btnTop = (fontSizeIndex / fontSizeColCount) * buttonHeight;
                        childView.Visibility = ViewStates.Visible;
                        childView.Layout(btnLeft, btnTop, btnLeft + buttonWidth, btnTop + buttonHeight);
                    }
                    else
                    {
                        childView.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        public Point Size
        {
            get
            {
                // If this view is not inflated yet
                if (m_drawingViewModel == null || ((m_drawingViewModel.ColorPalette.Count + m_drawingViewModel.StrokeThicknessPalette.Count +
                    m_drawingViewModel.FontSizePalette.Count) == 0))
                {
                    // Null tells OnMeasure to keep the base measurement.
                    return null;
                }

                int buttonWidth = UIHelper.PointsToPixels(Context, buttonWidthPt);
                int buttonHeight = UIHelper.PointsToPixels(Context, buttonHeightPt);

                // These are the required colums per category
                int colorColCount = (m_drawingViewModel.ColorPalette.Count - 1) / m_rowCount + 1;
                int strokeThicknessColCount = m_drawingViewModel.CanModifyStrokeThickness ? (m_drawingViewModel.StrokeThicknessPalette.Count - 1) / m_rowCount + 1 : 0;
                int fontSizeColCount = m_drawingViewModel.CanModifyFontSize ? (m_drawingViewModel.FontSizePalette.Count - 1) / m_rowCount + 1 : 0;

                // Width sums all category columns and height is always RowCount rows; e.g. 3
                // color, 2 thickness and 0 font columns at 4 rows give a grid 5 buttons wide and 4
                // tall.
                return new Point((colorColCount + strokeThicknessColCount + fontSizeColCount) * buttonWidth, m_rowCount * buttonHeight);
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

            // Replaces the base size with the grid size whenever one exists, regardless of the
            // measure spec constraints.
            var drawingSize = Size;
            if (drawingSize != null) SetMeasuredDimension(drawingSize.X, drawingSize.Y);
        }

        /// <summary>
        /// Button size in points, converted to pixels by UIHelper.PointsToPixels on every measure
        /// and layout.
        /// </summary>
        private const int buttonWidthPt = 50;
        private const int buttonHeightPt = 50;

        private IDrawingViewModel m_drawingViewModel = null;
        private int m_rowCount;
    }
}
