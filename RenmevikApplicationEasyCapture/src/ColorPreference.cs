using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Preference;
using AndroidX.RecyclerView.Widget;
using System;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// A custom preference that can show a color swatch for a specific color.
    /// </summary>
    public class ColorPreference : Preference
    {
        /// <summary>
        /// The color view showing.
        /// </summary>
        View m_colorView;

        /// <summary>
        /// The display color.
        /// </summary>
        Color m_color = Color.Transparent;

        /// <summary>
        /// The background color light.
        /// </summary>
        Color? m_backgroundColor;

        /// <summary>
        /// The size of the color swatch.
        /// </summary>
        int m_size = 40;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        public ColorPreference(Context context) : base(context)
        {
            Init(context);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        public ColorPreference(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        /// <param name="defStyleAttr"></param>
        public ColorPreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        /// <param name="defStyleAttr"></param>
        /// <param name="defStyleRes"></param>
        public ColorPreference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }

        /// <summary>
        /// Constructor required for setting up from XML.
        /// </summary>
        /// <param name="javaReference"></param>
        /// <param name="transfer"></param>
        protected ColorPreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init(null);
        }

        /// <summary>
        /// Initializes the custom preference control.
        /// </summary>
        /// <param name="context"></param>
        void Init(Context context)
        {
            // Only the widget area is replaced; the standard title and summary layout is kept, and
            // the widget layout must contain preference_color_view.
            WidgetLayoutResource = Resource.Layout.preference_color;
        }

        /// <summary>
        /// Sets the Background color
        /// </summary>
        public Color BackgroundColor
        {
            set
            {
                // Only applied on the next bind, not to a row already shown.
                m_backgroundColor = value;
            }
        }

        /// <summary>
        /// Sets the color to show in the swatch.
        /// </summary>
        public Color Color
        {
            set
            {
                // Transparent by default, so until a colour is given the swatch shows nothing.
                m_color = value;
                if( m_colorView != null )
                    m_colorView.SetBackgroundColor(m_color);
            }
        }


        /// <summary>
        /// Sets the size of the color swatch in the view.
        /// </summary>
        public int ColorViewSize
        {
            set
            {
                m_size = value;
                if( m_colorView != null )
                {
                    // Width and height both take m_size in pixels, so the swatch is always square,
                    // e.g. 40 gives 40×40 px.
                    m_colorView.LayoutParameters = new FrameLayout.LayoutParams(m_size, m_size);
                }
            }
        }


        /// <summary>
        /// Overrides the preference view each time it's needed because the PreferenceFragmentCompat will
        /// re-use these view holders when they are scrolled off of the preference layout.
        /// </summary>
        /// <param name="holder"></param>
        public override void OnBindViewHolder(PreferenceViewHolder holder)
        {
            base.OnBindViewHolder(holder);

            // Looked up on each bind, because recycled holders can belong to a different row than
            // the last one.
            m_colorView = holder.ItemView.FindViewById(Resource.Id.preference_color_view);

            m_colorView.SetBackgroundColor(m_color);

            //Set width and then height
            m_colorView.LayoutParameters = new FrameLayout.LayoutParams(m_size, m_size);

            // Without a colour, the recycled row's existing background is left as it is.
            if (m_backgroundColor.HasValue)
                holder.ItemView.SetBackgroundColor(m_backgroundColor.Value);
        }
    }
}
