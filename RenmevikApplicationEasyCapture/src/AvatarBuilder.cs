using Android.Content;
using Android.Graphics;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Draws the default avatar of an account without a picture: its initial, in white, centred on
    /// a disc of the account's avatar colour.
    /// </summary>
    public static class AvatarBuilder
    {
        /// <summary>
        /// A bitmap of the given size; a colour that is missing or does not parse draws a grey disc.
        /// </summary>
        public static Bitmap Build(Context context, string backgroundColor, string initial, Point size)
        {
            Color color = Color.Gray;
            if (!string.IsNullOrEmpty(backgroundColor))
            {
                try
                {
                    color = Color.ParseColor(backgroundColor.StartsWith("#") ? backgroundColor : "#" + backgroundColor);
                }
                catch (Java.Lang.IllegalArgumentException)
                {
                }
            }

            Bitmap bitmap = Bitmap.CreateBitmap(size.X, size.Y, Bitmap.Config.Argb8888);
            using (Canvas canvas = new Canvas(bitmap))
            using (Paint disc = new Paint(PaintFlags.AntiAlias) { Color = color })
            using (Paint text = new Paint(PaintFlags.AntiAlias) { Color = Color.White, TextSize = size.Y / 2f, TextAlign = Paint.Align.Center })
            {
                canvas.DrawCircle(size.X / 2f, size.Y / 2f, System.Math.Min(size.X, size.Y) / 2f, disc);
                canvas.DrawText(string.IsNullOrEmpty(initial) ? string.Empty : initial.Substring(0, 1).ToUpperInvariant(), size.X / 2f, size.Y * 0.65f, text);
            }
            return bitmap;
        }
    }
}
