using System;
using System.Windows;

namespace Renmevik.Component.Media
{
    public class ThumbnailDescriptor
    {
        public ThumbnailDescriptor()
        {
        }

        public  Size Size
		{
			get
			{
				return m_size;
			}

			set
			{
				m_size = value;
			}
		}

		/// <summary>
		/// double.MinValue means unset. ComputeSize treats any value of zero or less as not given.
		/// </summary>
		public double MaxSize
		{
			get;set;
		} = double.MinValue;

 
        public Size FinalSize
		{
			get
			{
				return m_finalSize;
			}

			set
			{
				m_finalSize = value;
			}
		}


        public double Quality
		{
			get
			{
				return m_quality;
			}

			set
			{
				m_quality = value;
			}
		}


        public Uri DestPath
		{
			get
			{
				return m_destPath;
			}

			set
			{
				m_destPath = value;
			}
		}

        public long Position
		{
			get
			{
				return m_position;
			}

			set
			{
				m_position = value;
			}
		}

        public string CaptureDevicePath
		{
			get
			{
				return m_captureDevicePath;
			}

			set
			{
				m_captureDevicePath = value;
			}
		}
		public bool IsUpscalingAllowed
        {
            get { return m_isUpscalingAllowed; }
            set 
			{ 
				m_isUpscalingAllowed = value; 
			}
        }

        /// <summary>
        /// Compute the size of the thumbnail according to the image aspect ratio and to the size parameters set by the user.
        /// <list type="bullet">
        /// <item>If a maximum size is set, the maximum between its width and height is used.</item>
        /// <item>If a size is given instead, the given dimentions is used or computed.</item>
        /// <item>If the size has a null width and height is provided, thoses properties are computed using the aspect ratio.</item>
		/// <item>It is considered to have an invalid descriptor is both maxsize, width and height are &lt;=0</item>
        /// </list>
        /// </summary>
        /// <param name="imageAspectRatio">The aspect ratio of the given image.</param>
        /// <returns></returns>
        public Size ComputeSize(double imageAspectRatio)
        {
            // Throws when no dimension at all is given, or when the aspect ratio is zero or
            // negative.
            if ((MaxSize<=0 && m_size.Width<=0 && m_size.Height<=0) ||imageAspectRatio <= 0.0)
            {
                throw new ArgumentException("ThumbnailDescriptor.ComputeSize");
            }

            double width = 0;
            double height = 0;

            // MaxSize wins over Size and bounds the longer side. Example: MaxSize 200 with ratio
            // 2.0 gives 200x100, and with ratio 0.5 gives 100x200.
            if (MaxSize>0)
            {
                if (imageAspectRatio >= 1.0)
                {
                    width = MaxSize;
                    height = width / imageAspectRatio;
                }
                else
                {
                    height = MaxSize;
                    width = height * imageAspectRatio;
                }
            }
            else
            {
                width = m_size.Width;
                height = m_size.Height;
                // Only one missing side is derived from the other. If both sides are set, Size is
                // used as is, even if that distorts the ratio.
                if (width <= 0)
                {
                    width = imageAspectRatio * height;
                }
                else if (height <= 0)
                {
                    height = width / imageAspectRatio;
                }
            }

            return new Size(width, height);
        }
        
        private Size m_size;
        private Size m_finalSize;

        private bool m_isUpscalingAllowed = false;
        private Uri m_destPath;
        private long m_position = 0;
        private string m_captureDevicePath;
        /// <summary>
        /// Quality defaults to 0.8.
        /// </summary>
        private double m_quality = 0.8;
    }
}
