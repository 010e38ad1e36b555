/*
 * Converts presenter colours into Android colours, either fully opaque or with an alpha chosen by
 * the caller.
 */
using Renmevik.Control.Presenter;

namespace Renmevik.Application.EasyCapture
{
    public static class ColorConverter
    {
        public static Android.Graphics.Color ToColor(Color c)
        {
            return new Android.Graphics.Color(c.Red, c.Green, c.Blue, (byte)255);
        }

        public static Android.Graphics.Color ToColor(Color c, int alpha)
        {
            // The alpha is cast to byte without clamping, so 256 becomes 0 and 300 becomes 44.
            return new Android.Graphics.Color(c.Red, c.Green, c.Blue, (byte)alpha);
        }
    }
}
