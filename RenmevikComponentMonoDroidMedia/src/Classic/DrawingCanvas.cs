/*
 * Draws lines, rectangles, ellipses, arcs, polylines and multi-line text onto an Android Canvas,
 * turning model line, fill and text attributes into Paint objects built fresh for each draw. Every
 * draw method checks the canvas reference first, so after Destroy they all do nothing. Shapes
 * paint their fill before their outline. Text positioning shares the static factors across three
 * methods. MeasureText computes an unscaled bounding box. UpdatePositionAndTextBoxSize turns the
 * requested anchor into a baseline position. DrawText paints each line at a fixed font size and
 * scales it on the canvas.
 */
using Renmevik.Math;

using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;

using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia.Classic
{
    public class DrawingCanvas
    {
        private Android.Graphics.Canvas m_canvas;

        public DrawingCanvas(Android.Graphics.Canvas canvas)
        {
            m_canvas = canvas;
        }

        public void Destroy()
        {
            // After Destroy, every public draw method returns at its null check, so a
            // DrawingCanvas can outlive its canvas without touching it.
            m_canvas = null;
        }

        public void DrawLine(Vector2 p0, Vector2 p1, Model.Drawing.LineAttribute lineAttribute)
        {
            if (m_canvas == null)
            {
                return;
            }

            if (IsValid(lineAttribute))
            {
                // One pass per color slot, each with its own paint. For a DashColorBrush the dash
                // phase moves by 5 per slot. With two slots, slot 0 draws dashes over 0-5 and
                // 10-15, and slot 1 fills the gaps at 5-10.
                int colorCount = Model.Drawing.ColorHelper.GetColorSlotCount(lineAttribute.Stroke);

                int i = 0;
                for (i = 0; i < colorCount; ++i)
                {
                    Paint paint = GetPaint(lineAttribute, i);
                    m_canvas.DrawLine((float)p0.X, (float)p0.Y, (float)p1.X, (float)p1.Y, paint);
                }
            }
        }

        public void DrawRectangle(Rect2 rect, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            if (m_canvas == null)
            {
                return;
            }

            // Fill is drawn before the outline so the stroke sits on top. Each step is skipped
            // when IsValid rejects its attribute.
            if (IsValid(fillAttribute))
            {
                Paint paint = GetPaint(fillAttribute);
                m_canvas.DrawRect((float)rect.P00.X, (float)rect.P00.Y, (float)rect.P11.X, (float)rect.P11.Y, paint);
            }

            if (IsValid(lineAttribute))
            {
                Paint paint = GetPaint(lineAttribute);
                m_canvas.DrawRect((float)rect.P00.X, (float)rect.P00.Y, (float)rect.P11.X, (float)rect.P11.Y, paint);
            }
        }

        public void DrawEllipse(Vector2 center, double radiusX, double radiusY, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            if (m_canvas == null)
            {
                return;
            }

            // The bounding box spans radiusX and radiusY on each side of the center, and Android
            // draws the oval inscribed in it.
            var rectf = new RectF((float)(center.X - radiusX), (float)(center.Y - radiusY), (float)(center.X + radiusX), (float)(center.Y + radiusY));

            if (IsValid(fillAttribute))
            {
                Paint paint = GetPaint(fillAttribute);
                m_canvas.DrawOval(rectf, paint);
            }

            if (IsValid(lineAttribute))
            {
                Paint paint = GetPaint(lineAttribute);
                m_canvas.DrawOval(rectf, paint);
            }
        }

        public void DrawArc(Vector2 center, double radius, double startAngle, double endAngle, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute)
        {
            if(m_canvas == null)
            {
                return;
            }

            var rectf = new RectF((float)(center.X - radius), (float)(center.Y - radius), (float)(center.X + radius), (float)(center.Y + radius));

            // Both angles go through Math.Util.Deg and are negated, which reverses Android's
            // clockwise direction. Both passes use the center, so the fill is a wedge and the
            // outline includes the two radii.
            float currentStartAngle = -(float)Math.Util.Deg(startAngle);
            float currentSweepAngle = -(float)Math.Util.Deg(endAngle - startAngle);

            
            if (IsValid(fillAttribute))
            {
                Paint paint = GetPaint(fillAttribute);
                m_canvas.DrawArc(rectf, currentStartAngle, currentSweepAngle, true, paint);
            }

            if(IsValid(lineAttribute))
            {
                Paint paint = GetPaint(lineAttribute);
                m_canvas.DrawArc(rectf, currentStartAngle, currentSweepAngle, true, paint);
            }            
        }

        public void DrawPolyline(List<Vector2> points, Model.Drawing.LineAttribute lineAttribute, Model.Drawing.FillAttribute fillAttribute, bool close)
        {
            if(m_canvas == null)
            {
                return;
            }

            if(IsValid(fillAttribute))
            {
                FillPolyline(points, fillAttribute);
            }

            if (IsValid(lineAttribute))
            {
                // Closing copies the list and appends its first point, leaving the caller's list
                // untouched. A list with a single point is never closed.
                DrawPolyline(close && points.Count > 1 ? new List<Vector2>(points) { points[0] } : points, lineAttribute);
            }
        }

        /// <summary>
        /// The path is not closed here; a closed outline is drawn by repeating the first point at the end.
        /// </summary>
        private void DrawPolyline(List<Vector2> points, Model.Drawing.LineAttribute lineAttribute)
        {
            if (points.Count == 0)
            {
                return;
            }

            Path path = new Path();
            path.MoveTo((float)points[0].X, (float)points[0].Y);

            for (int ipoint = 1; ipoint < points.Count; ++ipoint)
            {
                path.LineTo((float)points[ipoint].X, (float)points[ipoint].Y);
            }

            Paint paint = GetPaint(lineAttribute);
            m_canvas.DrawPath(path, paint);
        }

        private void FillPolyline(List<Vector2> points, Model.Drawing.FillAttribute fillAttribute)
        {
            if (points.Count == 0)
            {
                return;
            }

            Path path = new Path();
            // Android fills an open contour as if it were closed, so the fill needs no repeated
            // first point.
            path.MoveTo((float)points[0].X, (float)points[0].Y);

            for (int ipoint = 1; ipoint < points.Count; ++ipoint)
            {
                path.LineTo((float)points[ipoint].X, (float)points[ipoint].Y);
            }

            Paint paint = GetPaint(fillAttribute);
            m_canvas.DrawPath(path, paint);
        }

        /// <summary>
        /// Shared, mutable tuning values. BestFontSize is the fixed paint size that text is drawn
        /// at before canvas scaling. RowHeightFactor turns a font size into a line step.
        /// BaselineOffsetFactor turns it into the drop from box top to baseline.
        /// </summary>
        internal static double BestFontSize = 9;
        internal static double RowHeightFactor = 1.24;
        internal static double BaselineOffsetFactor = 0.98;

        public void DrawText(string text, Vector2 p, Vector2 textBoxSize, double angle, Model.Drawing.TextAttribute textAttribute, double scale, bool editable)
        {
            if (m_canvas == null)
            {
                return;
            }

            // A valid zero size means auto-size: the measured box is used, with its width widened
            // by 1.3, e.g. 100 becomes 130.
            if (textBoxSize.IsValid && textBoxSize.X == 0 && textBoxSize.Y == 0)
            {
                TextRectDescriptor textBoxSizeDescriptor = this.MeasureText(text, p, textBoxSize, 0, textAttribute, scale, true);
                Rect2 textRect = textBoxSizeDescriptor.BoundingBox;
                if (textRect.IsValid)
                {
                    textBoxSize = textRect.Size;
                    textBoxSize.X *= 1.3;
                }
            }

            UpdatePositionAndTextBoxSize(text, ref p, ref textBoxSize, textAttribute);

            double rowHeight = BestFontSize;
            // Text is painted at BestFontSize and scaled on the canvas instead. For Size 18 the
            // paint uses 9 and drawScale is 2. The scale argument only affects measuring.
            double drawScale = textAttribute.Size / rowHeight;
            Model.Drawing.TextAttribute defaultAttribute = textAttribute.Clone();
            defaultAttribute.Size = rowHeight;
            Paint paint = GetPaint(defaultAttribute, 1);

            // The line step defaults to Size times RowHeightFactor, e.g. 10 gives 12.4. It is
            // replaced by the height measured for a single "l" when that box is valid.
            float dy = (float)(textAttribute.Size * RowHeightFactor);

            TextRectDescriptor textSizeDescriptor = this.MeasureText("l", new Vector2(0, 0), new Vector2(false), 0, textAttribute, scale, false);
            Rect2 textSize = textSizeDescriptor.BoundingBox;
            if (textSize.IsValid)
            {
                dy = (float)textSize.Height;
            }

            char[] delimiterChars = { '\n' };
            string[] words = text.Split(delimiterChars);

            Vector2 b = p;
            foreach (string word in words)
            {
                float x = (float)b.X;
                float y = (float)b.Y;

                m_canvas.Save();
                // Scaling between the two translations keeps (x, y) fixed, so each line grows from
                // its own anchor. Save and Restore keep the scale from compounding across lines.
                m_canvas.Translate(x, y);
                m_canvas.Scale((float)drawScale, (float)drawScale);
                m_canvas.Translate(-x, -y);

                m_canvas.DrawText(word, x, y, paint);

                m_canvas.Restore();

                // Lines are split only on '\n' and stacked downward by the line step.
                b.Y += dy;
            }
        }

        public TextRectDescriptor MeasureText(string text, Vector2 p, Vector2 textBoxSize, double angle, Model.Drawing.TextAttribute textAttribute, double scale, bool editable)
        {
            TextRectDescriptor descriptor = MeasureText(text, p, textBoxSize, textAttribute, scale);
            return descriptor;
        }

        private static TextRectDescriptor MeasureText(string text, Vector2 p, Vector2 textBoxSize, Model.Drawing.TextAttribute textAttribute, double scale)
        {
            TextRectDescriptor descriptor = new TextRectDescriptor();

            Rect2 bb;

            // A nonzero box width is taken as the box itself, with no measuring; the alignment
            // shifts below still apply.
            if (textBoxSize.X != 0)
            {
                bb = new Rect2(p, p + textBoxSize);
            }
            else
            {
                // An empty string is measured as "h", so the box still gets one row of height and
                // a glyph width.
                bool isEmpty = (text.Length == 0);
                if (isEmpty)
                {
                    text = "h";
                }

                if (text.EndsWith(System.Environment.NewLine))
                {
                    // Appending "WW" gives the last, otherwise empty line some measurable text.
                    text += "WW";
                }

                double boxWidth = 1000000;
                double boxHeight = 1000000;

                if (textBoxSize.X > 0)
                {
                    boxWidth = (float)(textBoxSize.X * scale);
                }

                if (textBoxSize.Y > 0)
                {
                    boxHeight = (float)(textBoxSize.Y * scale);
                }

                // The paint size is Size times scale, and the width is divided by scale again, so
                // the box is in unscaled units. Example: Size 10, scale 2 and text "ab\ncd" paint
                // at 20 and take the wider line's width w. The box is w/2 + 5 wide and two rows of
                // 12.4 high, giving 24.8.
                Paint paint = GetPaint(textAttribute, scale);

                float w = 0;
                float h = 0;
                float dy = (float)(textAttribute.Size * RowHeightFactor);

                if (!text.Contains("\n"))
                {
                    Android.Graphics.Rect bounds = new Android.Graphics.Rect();
                    w = paint.MeasureText(text);
                    h = dy;
                    paint.GetTextBounds(text, 0, text.Length, bounds);
                }
                else
                {
                    char[] delimiterChars = { '\n' };
                    string[] words = text.Split(delimiterChars);

                    foreach (string word in words)
                    {
                        Android.Graphics.Rect bounds = new Android.Graphics.Rect();
                        float currentWidth = paint.MeasureText(word);
                        paint.GetTextBounds(word, 0, word.Length, bounds);
                        w = System.Math.Max(w, currentWidth);
                        h += dy;
                    }
                }

                double addX = 0;
                if (text.Length > 1)
                {
                    //hckish fix to avoid artifacts in full screen mode
                    addX = textAttribute.Size * 0.5;
                }

                bb = new Rect2(p.X, p.Y, (w / scale) + addX, h);
            }

            // Shifts the box away from the anchor. Center moves it left by half its width, so a
            // 40-wide box shifts by -20. Right moves it by the full width, and Left leaves it in
            // place.
            if (textAttribute.HorizontalAlignment != Model.Drawing.HorizontalAlignment.Left)
            {
                if (textAttribute.HorizontalAlignment == Model.Drawing.HorizontalAlignment.Center)
                {
                    bb = bb.Shift(new Vector2(-bb.Width * 0.5, 0));
                }
                else if (textAttribute.HorizontalAlignment == Model.Drawing.HorizontalAlignment.Right)
                {
                    bb = bb.Shift(new Vector2(-bb.Width, 0));
                }
            }

            if (textAttribute.VerticalAlignment != Model.Drawing.VerticalAlignment.Baseline)
            {
                // Vertical shifts are upward: half the height for Center, three quarters for
                // Bottom, the full height for Top, and none for Baseline.
                if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Center)
                {
                    bb = bb.Shift(new Vector2(0, -bb.Height * 0.5));
                }
                else if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Bottom)
                {
                    bb = bb.Shift(new Vector2(0, -bb.Height * 0.75));
                }
                else if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Top)
                {
                    bb = bb.Shift(new Vector2(0, -bb.Height));
                }
            }

            descriptor.BoundingBox = bb;

            return descriptor;
        }

        /// <summary>
        /// Moves p from the requested anchor to the point Canvas.DrawText expects, and replaces
        /// textBoxSize with the box used, both through ref. Without a box width, the width is
        /// estimated as character count times Size, e.g. 5 characters at Size 10 give 50.
        /// </summary>
        internal static void UpdatePositionAndTextBoxSize(string text, ref Vector2 p, ref Vector2 textBoxSize, Model.Drawing.TextAttribute textAttribute, bool vShiftForCanvasDrawText = true)
        {
            double sx = 0;
            double sy = 0;
            if (textBoxSize.X > 0)
            {
                sx = textBoxSize.X;

                if (textAttribute.HorizontalAlignment == Model.Drawing.HorizontalAlignment.Left)
                {
                }
                else if (textAttribute.HorizontalAlignment == Model.Drawing.HorizontalAlignment.Right)
                {
                    // Right alignment nudges the anchor left by 0.15 times Size; Center keeps the
                    // anchor where it is.
                    p.X -= 0.15 * textAttribute.Size;
                }
            }
            else
            {
                sx = (text.Length * (textAttribute.Size * 1.0));
            }

            // With a box height, p moves up by half the height for Center and by the full height
            // for Top. It then moves down by Size times BaselineOffsetFactor when
            // vShiftForCanvasDrawText is set.
            if (textBoxSize.Y > 0)
            {
                sy = textBoxSize.Y;

                if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Center)
                {
                    p.Y -= sy * 0.5;
                }
                else if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Bottom)
                {
                }
                else if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Top)
                {
                    p.Y -= sy;
                }
                

                if (vShiftForCanvasDrawText)
                {
                    p.Y += textAttribute.Size * BaselineOffsetFactor;
                }
            }
            else
            {
                // Without a box height, take Size 10 with the baseline shift on. Top gives -12.4 +
                // 9.8 = -2.6, Center -6.2 + 9.8 = 3.6, Bottom -9.8 + 9.8 = 0, and Baseline 9.8.
                // The returned height is Size.
                double rowHeight = textAttribute.Size * RowHeightFactor;
                sy = textAttribute.Size;
                double dy = 0;

                if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Center)
                {
                    dy = -rowHeight * 0.5;
                }
                else if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Bottom)
                {
                    dy = -sy * BaselineOffsetFactor;
                }
                else if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Top)
                {
                    dy = -rowHeight;
                }
                else if (textAttribute.VerticalAlignment == Model.Drawing.VerticalAlignment.Baseline)
                {
                    dy = 0;
                }

                if (vShiftForCanvasDrawText)
                {
                    dy += sy * BaselineOffsetFactor;
                }

                p.Y += dy;
            }

            textBoxSize = new Vector2(sx, sy);
        }

        internal static bool IsValid(Model.Drawing.LineAttribute lineAttribute)
        {
            // A line is drawn only with a stroke brush and a positive thickness; zero or negative
            // thickness draws nothing.
            return (lineAttribute != null && lineAttribute.Stroke != null && lineAttribute.StrokeThickness > 0);
        }

        internal static bool IsValid(Model.Drawing.FillAttribute fillAttribute)
        {
            return (fillAttribute != null && fillAttribute.FillBrush != null);
        }

        internal static Android.Graphics.Color IBrushToColor(Model.Drawing.IBrush brush)
        {
            // Colors are always sampled at DataTime.Zero; no playback time reaches this method.
            Model.Drawing.ColorByte color = Model.Drawing.ColorHelper.GetColorByte(brush, Model.Data.DataTime.Zero);
            return Android.Graphics.Color.Argb(color.A, color.R, color.G, color.B);
        }

        internal static Paint GetPaint(Model.Drawing.LineAttribute lineAttribute)
        {
            Paint paint = new Paint();
            paint.AntiAlias = true;
            paint.StrokeWidth = (float)lineAttribute.StrokeThickness;
            paint.Color = IBrushToColor(lineAttribute.Stroke);
            
            paint.SetStyle(Paint.Style.Stroke);
                       
            return paint;
        }


        /// <summary>
        /// Per-slot variant used by DrawLine. The single-color overload used for shapes sets no
        /// dash effect.
        /// </summary>
        internal static Paint GetPaint(Model.Drawing.LineAttribute lineAttribute, int colorSlotIndex)
        {
            Paint paint = new Paint();
            paint.AntiAlias = true;
            paint.StrokeWidth = (float)lineAttribute.StrokeThickness;
            Model.Drawing.ColorByte color = Model.Drawing.ColorHelper.GetColorByte(lineAttribute.Stroke, colorSlotIndex, Model.Data.DataTime.Zero);
            paint.Color = Android.Graphics.Color.Argb(color.A, color.R, color.G, color.B);

            paint.SetStyle(Paint.Style.Stroke);

            if(lineAttribute.Stroke is Model.Drawing.DashColorBrush)
            {
                float dashLength = 5;
                float phase = colorSlotIndex * dashLength;
                paint.SetPathEffect(new DashPathEffect(new float[] { dashLength, dashLength}, phase));
            }

            return paint;
        }

        internal static Paint GetPaint(Model.Drawing.FillAttribute fillAttribute)
        {
            Paint paint = new Paint();
            paint.AntiAlias = true;
            paint.StrokeWidth = 0;

            paint.Color = IBrushToColor(fillAttribute.FillBrush);
            paint.SetStyle(Paint.Style.Fill);

            return paint;
        }

        internal static Paint GetPaint(Model.Drawing.TextAttribute textAttribute, double scale)
        {
            Paint paint = new Paint();
            // Called with scale 1 from DrawText and with the measuring scale from MeasureText.
            // Alignment values other than Left, Center and Right keep Left.
            paint.TextSize = (float)(textAttribute.Size * scale);
            paint.AntiAlias = true;
            paint.Color = IBrushToColor(textAttribute.Stroke);
            paint.TextAlign = Paint.Align.Left;

            if (textAttribute.HorizontalAlignment == Renmevik.Model.Drawing.HorizontalAlignment.Left)
            {
                paint.TextAlign = Paint.Align.Left;
            }
            else if (textAttribute.HorizontalAlignment == Renmevik.Model.Drawing.HorizontalAlignment.Center)
            {
                paint.TextAlign = Paint.Align.Center;
            }
            else if (textAttribute.HorizontalAlignment == Renmevik.Model.Drawing.HorizontalAlignment.Right)
            {
                paint.TextAlign = Paint.Align.Right;
            }

            return paint;
        }

        public static string GetFontName(Renmevik.Model.Drawing.TextAttribute textAttribute)
        {
            // Returns the family string unchanged.
            string fontName = textAttribute.FontFamily;
            return fontName;
        }
    }
}
