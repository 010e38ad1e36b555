/*
 * Android UI helpers without shared state: colour and paint construction, conversion between
 * density-independent points and pixels, status bar visibility, device-brand checks, screen hit
 * testing, theme lookups and HTML parsing. Each method works only from its arguments and the
 * platform. Several overloads funnel into one byte- or Color-based version, and GetColor(Context,
 * int) also supplies the sort drop-down's marker tint.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Renmevik.Common;
using Renmevik.MonoX;
using Renmevik.Library.Common;

namespace Renmevik.Application.EasyCapture
{
    public static class UIHelper
    {
        public static Color GetColor(Renmevik.Model.Drawing.Color color)
        {
            // The model colour is converted to double components and then to bytes before the
            // platform colour is built.
            var colorByte = Renmevik.Model.Drawing.ColorHelper.GetColorByte(Renmevik.Model.Drawing.ColorHelper.GetColorDouble(color));
            return new Color(colorByte.R, colorByte.G, colorByte.B, colorByte.A);
        }

        public static Color ColorFromWhiteAlpha(float white, float alpha)
        {
            // Inputs are fractions from 0 to 1; scaling by 255.99999 and truncating maps 1.0 to
            // 255 and 0.5 to 127, so the result never reaches 256.
            var nWhite = (byte)(white * 255.99999);
            var nAlpha = (byte)(alpha * 255.99999);

            return   new Color(nWhite, nWhite, nWhite, nAlpha);
        }

        public static Paint GetLinePaint(float lineWidth, byte r, byte g, byte b, byte a)
        {
            var paint = new Paint();
            paint.StrokeWidth = lineWidth;
            paint.Color = new Color(r, g, b, a);
            paint.SetStyle(Paint.Style.Stroke);
            return paint;
        }
        
        /// <summary>
        /// The presenter colour's components are used with alpha fixed at 255, so the paint is
        /// opaque; the fill overload below does the same.
        /// </summary>
        public static Paint GetLinePaint(float lineWidth, Renmevik.Control.Presenter.Color c)
        {
            return GetLinePaint(lineWidth, c.Red, c.Green, c.Blue, 255);
        }
        
        public static Paint GetFillPaint(Color color)
        {
            var paint = new Paint();
            paint.StrokeWidth = 0f;
            paint.Color = color;
            paint.SetStyle(Paint.Style.Fill);
            return paint;
        }

        public static Paint GetFillPaint(byte r, byte g, byte b, byte a)
        {
            return GetFillPaint(new Color(r, g, b, a));
        }

        public static Paint GetFillPaint(Renmevik.Control.Presenter.Color c)
        {
            return GetFillPaint(c.Red, c.Green, c.Blue, 255);
        }


        /// <summary>
        /// Turns origin and size into left, top, right and bottom: (10, 20, 30, 40) gives right 40
        /// and bottom 60.
        /// </summary>
        public static RectF CreateRectF(float x, float y, float w, float h)
        {
            return new RectF(x, y, x + w, y + h);
        }

        /// <summary>
        /// Multiplies by the display density and truncates: 10 points at density 2.75 give 27.5,
        /// returned as 27. Only this int overload is an extension method.
        /// </summary>
        public static int PointsToPixels(this Context context, int dots)
        {
            var scale = context.Resources.DisplayMetrics.Density;
            return (int)(scale * dots);
        }

        public static float PointsToPixels(Context context, float dots)
        {
            var scale = context.Resources.DisplayMetrics.Density;
            return (scale * dots);
        }

        public static int PixelsToPoints(Context context, int pixels)
        {
            var scale = context.Resources.DisplayMetrics.Density;
            // A zero density returns the input unchanged instead of dividing by zero; otherwise
            // the result is truncated, so 27 pixels at density 2.75 give 9.
            if (scale != 0)
                return (int)(pixels / scale);
            else
                return pixels;
        }

        public static float PixelsToPoints(Context context, float pixels)
        {
            var scale = context.Resources.DisplayMetrics.Density;
            if (scale != 0)
                return (pixels / scale);
            else
                return pixels;
        }

        /// <summary>
        /// Return drawable from resources.
        /// Use <see cref="AndroidX.Core.Content.ContextCompat"></see>
        /// </summary>
        /// <param name="context">The activity context</param>
        /// <param name="id">Drawable identifier for ex. R.Drawable.image_resource </param>
        /// <returns>The drawable</returns>
		public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id)
        {
            return ContextCompat.GetDrawable(context, id);
        }

        /// <summary>
        /// Hide the Status Bar of the Activity
        /// The Activity remains responsible for hiding the Action Bar
        /// </summary>
        /// <param name="context">The activity context</param>
        public static void HideStatusBar(this Context context)
        {
            var activity = context as AppCompatActivity;
            // A zero Handle means the managed wrapper has no Java object behind it, so the window
            // is not touched.
            if ((activity != null) && (activity.Handle != System.IntPtr.Zero))
            {
                if (activity.Window != null)
                {
                    var decorView = activity.Window.DecorView;
                    // Assigning Fullscreen alone replaces every other system UI flag instead of
                    // adding to them.
                    if (decorView != null)
                    {
                        // Hide the status bar.
                        decorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Fullscreen;
                    }
                }
            }
        }

        public static void ShowStatusBar(Context context)
        {
            var activity = context as AppCompatActivity;
            if ((activity != null) && (activity.Handle != System.IntPtr.Zero))
            {
                if (activity.Window != null)
                {
                    var decorView = activity.Window.DecorView;
                    // Zero clears all system UI flags, which undoes HideStatusBar and any other
                    // flag set on the decor view.
                    if (decorView != null)
                    {
                        // Show the status bar.
                        decorView.SystemUiVisibility = 0;
                    }
                }
            }
        }

        public static bool IsSamsungDevice()
        {
            // Brand is compared case-insensitively, so any capitalisation of the name matches; the
            // Google and Sony checks work the same way.
            return string.Compare("Samsung", Android.OS.Build.Brand, true) == 0;
        }

        public static bool IsGoogleDevice()
        {
            return string.Compare("google", Android.OS.Build.Brand, true) == 0;
        }

        public static bool IsSonyDevice()
        {
            return string.Compare("sony", Android.OS.Build.Brand, true) == 0;
        }

        public static bool IsSamsungPhone(Android.Content.Res.Resources resources)
        {
            return ScreenLayout.IsSmallOrNormal(resources) && IsSamsungDevice();
        }

        public static String AddTrailingSpaceOnDevice(String label)
        {
            // Three spaces are appended on every device; no device check is made.
            var tag = "   ";
            return label + tag;
        }

        public static bool IsPointInsideView(float x, float y, View view)
        {
            if (view == null)
                return false;

            var locationOnScreen = new int[2];
            view.GetLocationOnScreen(locationOnScreen);
            var viewX = locationOnScreen[0];
            var viewY = locationOnScreen[1];

            // The point must be in screen coordinates, like GetLocationOnScreen. The bounds are
            // exclusive: for a view at x 100 with width 50, only x values strictly between 100 and
            // 150 count.
            if (x > viewX && x < viewX + view.Width &&
                y > viewY && y < viewY + view.Height)
            {
                return true;
            }
            return false;
        }

        public static bool IsPointInsideViewExt(float x, float y, View view, int tolerancePx)
        {
            if (view == null)
                return false;

            var locationOnScreen = new int[2];
            view.GetLocationOnScreen(locationOnScreen);
            var viewX = locationOnScreen[0];
            var viewY = locationOnScreen[1];

            // The tolerance widens each side: with tolerance 10, the same view accepts x strictly
            // between 90 and 160.
            if (x > (viewX - tolerancePx) && x < viewX + view.Width + tolerancePx &&
                y > (viewY - tolerancePx) && y < viewY + view.Height + tolerancePx)
            {
                return true;
            }
            return false;
        }

		/// <summary>
        /// Convenient method to get Color from ContextCompat class in compatibility version
        /// Use <see cref="ContextCompat"/>
        /// </summary>
        /// <param name="context">Activity context</param>
        /// <param name="resourceColor">Id of the color resource</param>
        /// <returns>Android.Graphics.Color</returns>
		public static Color GetColor(Context context, int resourceColor)
        {
			// ContextCompat returns the resource colour as a packed ARGB int, which the Color
			// constructor unpacks.
			int androidColor = ContextCompat.GetColor(context, resourceColor);
            return new Color(androidColor);
        }

        public static Color GetThemeBackgroundColor(Context context)
        {
            TypedValue outValue = new TypedValue();
            context.Theme.ResolveAttribute(Android.Resource.Attribute.WindowBackground, outValue, true);
            // Data is read as a colour without checking the resolved type, so the result is a real
            // colour only when the theme's window background is a plain colour value.
            int androidColor = outValue.Data;
            return new Color(androidColor);
        }

        public static void ApplyCircleOutline(View view)
        {
            // CircleOutlineProvider turns on clipping itself when it computes the outline, so no
            // separate ClipToOutline call is needed here.
            view.OutlineProvider = new CircleOutlineProvider();
        }

        public static int GetPreferredPreferenceItemHeight(Context context)
        {
            TypedValue typedValue = new TypedValue();
            context.Theme.ResolveAttribute(Android.Resource.Attribute.ListPreferredItemHeight, typedValue, true);
            // The theme dimension is converted to pixels with the current display metrics and
            // truncated to an int.
            var height = (int)TypedValue.ComplexToDimension(typedValue.Data, context.Resources.DisplayMetrics);
            return height;
        }

        /// <summary>
        /// Convert a html text into a displayable android string
        /// </summary>
        /// <param name="text">HTML text</param>
        /// <returns>An android formatted string</returns>
        public static ISpanned FromHtml(string text)
        {
            // API 24 and later use the two-argument overload in legacy mode; older versions fall
            // back to the single-argument overload.
            var convertedText = (int)Build.VERSION.SdkInt >= 24 ?
                Html.FromHtml(text, FromHtmlOptions.ModeLegacy) :
                Html.FromHtml(text);

            return convertedText;
        }
    }

}
