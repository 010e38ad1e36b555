using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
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
    /// A custom preference that can show an image from a resource.
    /// </summary>
    public class ImagePreference : Preference
    {
        /// <summary>
        /// The imageview holding the image
        /// </summary>
        ImageView m_imageView;

        /// <summary>
        /// The image.
        /// </summary>
        Drawable m_image;

        /// <summary>
        /// The background color light.
        /// </summary>
        Color? m_backgroundColor;

        /// <summary>
        /// The height of the image.
        /// </summary>
        int m_height = 100;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        public ImagePreference(Context context) : base(context)
        {
            Init(context);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        public ImagePreference(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        /// <param name="defStyleAttr"></param>
        public ImagePreference(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
        public ImagePreference(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }

        /// <summary>
        /// Constructor required for setting up from XML.
        /// </summary>
        /// <param name="javaReference"></param>
        /// <param name="transfer"></param>
        protected ImagePreference(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init(null);
        }

        /// <summary>
        /// Initializes the custom preference control.
        /// </summary>
        /// <param name="context"></param>
        void Init(Context context)
        {
            // The whole row uses this layout, so it must contain an ImageView with id
            // preference_image for OnBindViewHolder to find.
            LayoutResource = Resource.Layout.preference_image;
        }


        /// <summary>
        /// Sets the image to show in the view.
        /// </summary>
        public Drawable Image
        {
            set
            {
                // The drawable is kept so a later bind can show it; a view is only updated now if
                // one has already been bound.
                m_image = value;
                if( m_imageView != null )
                    m_imageView.SetImageDrawable(m_image);
            }
        }


        /// <summary>
        /// Sets the Background color
        /// </summary>
        public Color BackgroundColor
        {
            set
            {
                // Only applied on the next bind; an already shown row keeps its old background
                // until it is bound again.
                m_backgroundColor = value;
            }
        }


        /// <summary>
        /// Sets the height of the image.
        /// </summary>
        public int Height
        {
            set
            {
                // The value goes straight to the layout height in pixels, so 100 means 100 px, not
                // density-independent units.
                m_height = value;
                if (m_imageView != null)
                    m_imageView.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, m_height);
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

            // Row views are recycled, so the ImageView is looked up again on each bind and
            // m_imageView points at the latest bound row.
            m_imageView = holder.ItemView.FindViewById<ImageView>(Resource.Id.preference_image);

            m_imageView.SetImageDrawable(m_image);

            //Set height
            m_imageView.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, m_height);

            //Turning off the divider creates too much chaos in this screen
            holder.DividerAllowedAbove = true;
            // Both dividers stay on, which overrides any divider choice from the base bind.
            holder.DividerAllowedBelow = true;
            // With no colour set, the background is left as it is, so a recycled row can keep a
            // colour set by an earlier bind.
            if (m_backgroundColor.HasValue)
                holder.ItemView.SetBackgroundColor(m_backgroundColor.Value);
        }
    }
}
