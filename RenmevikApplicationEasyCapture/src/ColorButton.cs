using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// A button of the drawing palette: a colour (a filled circle), a stroke thickness (a line of
    /// that thickness) or a font size (a letter of that size), as the drawing view model offers.
    /// </summary>
    public class ColorButton : View
    {
        readonly bool m_isColor;
        readonly bool m_isThickness;
        readonly bool m_isFontSize;
        Color m_color = Color.White;
        double m_strokeThickness;
        double m_fontSize;

        public ColorButton(Context context, bool isColor, bool isThickness, bool isFontSize) : base(context)
        {
            m_isColor = isColor;
            m_isThickness = isThickness;
            m_isFontSize = isFontSize;
            Clickable = true;
        }

        /// <summary>Sets what the button shows (the values of the other kinds are ignored).</summary>
        public void Update(Color color, double strokeThickness, double fontSize)
        {
            m_color = color;
            m_strokeThickness = strokeThickness;
            m_fontSize = fontSize;
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            float cx = Width / 2f;
            float cy = Height / 2f;
            if (m_isColor)
            {
                canvas.DrawCircle(cx, cy, System.Math.Min(Width, Height) / 3f, UIHelper.GetFillPaint(m_color));
            }
            else if (m_isThickness)
            {
                var paint = UIHelper.GetLinePaint((float)m_strokeThickness, m_color.R, m_color.G, m_color.B, m_color.A);
                canvas.DrawLine(Width / 4f, cy, Width * 3 / 4f, cy, paint);
            }
            else if (m_isFontSize)
            {
                var paint = UIHelper.GetFillPaint(m_color);
                paint.TextSize = (float)m_fontSize;
                canvas.DrawText("A", cx, cy, paint);
            }
        }
    }
}
