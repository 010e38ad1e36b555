/*
 * Describes a JPG image output and computes an output pixel size from an input size. GetOutputSize
 * prefers MaxSize, which bounds the longer side, and otherwise uses Size, deriving a missing side
 * from the input aspect ratio. Unless upscaling is allowed, an input smaller than the result on
 * both sides is returned unchanged.
 */
#region using directives

using System;
using System.Windows;

#endregion

namespace Renmevik.Component.Media
{
	public class ImageEncodingProfile : EncodingProfileBase, IImageEncodingProfile
	{
		#region Constructors

		public ImageEncodingProfile(string id, string name, int width, int height, int maxSize, bool isUpscalingAllowed, double quality)
			: base(id, name, MediaContainerType.JPG)
		{
			m_size = new Size(width, height);
			m_maxSize = maxSize;
			m_isUpscalingAllowed = isUpscalingAllowed;
			m_quality = quality;
		}

		/// <summary>
		/// All bounds are zero here, so GetOutputSize throws until MaxSize or Size is set.
		/// </summary>
		public ImageEncodingProfile(string id, string name)
			: this(id, name, 0, 0, 0, false, 0.0)
		{
		}

		#endregion

		#region IImageEncodingProfile Members

		public Size Size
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

		public int MaxSize
		{
			get
			{
				return m_maxSize;
			}
			set
			{
				m_maxSize = value;
			}
		}

		public bool IsUpscalingAllowed
		{
			get
			{
				return m_isUpscalingAllowed;
			}
			set
			{
				m_isUpscalingAllowed = value;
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

		public Size GetOutputSize(Size inputSize)
		{
			if (m_maxSize <= 0 && m_size.Width <= 0.0 && m_size.Height <= 0.0)
			{
				throw new ArgumentException("ImageEncodingProfile.GetOutputSize(): m_maxSize <= 0 && m_size.Width <= 0 && m_size.Height <= 0");
			}

			if (inputSize.Width <= 0.0 || inputSize.Height <= 0.0)
			{
				throw new ArgumentException("ImageEncodingProfile.GetOutputSize(): inputSize.Width <= 0 || inputSize.Height <= 0");
			}

			double outputWidth = 0.0;
			double outputHeight = 0.0;

			double inputAspectRatio = inputSize.Width / inputSize.Height;

			// MaxSize goes to the longer side. Example: 1920x1080 with MaxSize 800 has a ratio of
			// 1.78 and gives 800x450, while 1080x1920 gives 450x800.
			if (m_maxSize > 0)
			{
				if (inputAspectRatio >= 1.0)
				{
					outputWidth = m_maxSize;
					outputHeight = outputWidth / inputAspectRatio;
				}
				else
				{
					outputHeight = m_maxSize;
					outputWidth = outputHeight * inputAspectRatio;
				}
			}
			else
			{
				outputWidth = m_size.Width;
				outputHeight = m_size.Height;

				// When both sides are positive they are used as given, even if that changes the
				// aspect ratio. Example: Size 0x300 with input 1200x600 (ratio 2) gives 600x300.
				if (outputWidth <= 0.0)
				{
					outputWidth = inputAspectRatio * outputHeight;
				}
				else if (outputHeight <= 0.0)
				{
					outputHeight = outputWidth / inputAspectRatio;
				}
			}

			// Example: 400x300 with MaxSize 800 would become 800x600, so 400x300 is returned
			// instead. If only one input side is smaller, the computed size is kept.
			if (!m_isUpscalingAllowed && inputSize.Width < outputWidth && inputSize.Height < outputHeight)
			{
				return inputSize;
			}

			return new Size(outputWidth, outputHeight);
		}

		#endregion

		#region Private Members

		private Size m_size;
		private int m_maxSize;
		private bool m_isUpscalingAllowed;
		private double m_quality;

		#endregion
	}
}
