/*
 * Base model for the settings dialog: each element owns one or two AndroidX preferences that a
 * Section places into its category. Subclasses build their preference either in the constructor or
 * in Create, which Section calls on every Add. Create also takes a fresh id from a counter shared
 * by all elements, so an element added again gets a new id.
 */
using System.Collections.Generic;
using System.Text;
using Android.Graphics;
using AndroidX.Preference;
using Renmevik.Component.Media;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class ElementList
    {
        public List<ElementBase> Elements = new List<ElementBase>();
        public List<Preference> Preferences = new List<Preference>();
    }

    public abstract class ElementBase
    {
        protected Preference m_preference;
        protected Preference m_preference2;
        private static int g_nextId;
        protected int m_id = 0;
        protected Color m_backgroundColor;

        public ElementBase(Color backgroundColor)
        {
            m_backgroundColor = backgroundColor;
        }

        public Preference Preference
        {
            get { return m_preference; }
        }

        public Preference Preference2
        {
            get { return m_preference2; }
        } 

        /// <summary>
        /// Section sums these counts to map element positions to preference positions; an element
        /// with no second preference reports 1.
        /// </summary>
        public int PreferenceCount
        {
            get { return (m_preference2 == null) ? 1 : 2; }
        }

        public virtual void Create()
        {
            m_id = g_nextId++;
        }

        public virtual void Destroy()
        {
        }
    }

    public class VideoAudioEncodingProfileElement : ElementBase
    {
        public VideoAudioEncodingProfileElement(Color backgroundColor) : base (backgroundColor)
        {
        }

        /// <summary>
        /// Example: a 1280x720 profile at 30 frames per second and 4000 kbps gives "&lt;format&gt;,
        /// 1280x720, 30 fps, 4000 kbps", where the first part is whatever VideoFormatType prints.
        /// </summary>
        internal static string ComputeDescription(IVideoAudioEncodingProfile profile)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(profile.VideoFormatType);
            sb.Append(", ");
            sb.Append(profile.VideoSize.Width).Append("x").Append(profile.VideoSize.Height);
            sb.Append(", ");
            sb.Append(profile.FrameRate.FramesPerSec).Append(" fps");
            sb.Append(", ");
            sb.Append(profile.VideoKbps).Append(" kbps");
            return sb.ToString();
        }
    }
}
