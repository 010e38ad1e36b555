/*
 * Builds a preference element showing one image at twice the preferred item height, painted in the
 * given background color and with no icon space reserved.
 */
using Android.Content;
using Renmevik.Application.EasyCapture.PrefDialog;
using Graphics = Android.Graphics;

namespace Renmevik.Application.EasyCapture
{
    class JumpStartElement : ElementBase
    {
        ImagePreference m_imagePreference;

        public JumpStartElement(Context context, Graphics.Color backgroundColor)
            :base(backgroundColor)
        {
            int baseHeight = UIHelper.GetPreferredPreferenceItemHeight(context);

            m_imagePreference = new ImagePreference(context);
            m_imagePreference.Image = UIHelper.GetDrawable(context, Resource.Drawable.empty_video_capture_2);
            m_imagePreference.Height = 2 * baseHeight;
            m_imagePreference.BackgroundColor = backgroundColor; // background color overrides.

            // Icon spacing is set through m_preference after this assignment, so it affects the
            // image preference.
            m_preference = m_imagePreference; 
            m_preference.IconSpaceReserved = false;
        }
    }
}
