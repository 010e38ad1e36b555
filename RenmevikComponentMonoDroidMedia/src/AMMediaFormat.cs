/*
 * Wraps Android MediaFormat objects for the media core format interfaces. Each wrapper holds two
 * formats given at construction, a primary one and a full one, and exposes both read-only. The
 * video wrapper reads its dimensions from the primary format only, and the audio wrapper adds
 * nothing to the shared base.
 */
using System;

using AM = Android.Media;

using Android.Graphics;
using Java.Nio;
using Uri = Android.Net.Uri;
using Color = Android.Graphics.Color;
using AView = Android.Views;

using ADrawable = Android.Graphics.Drawables;
using Matrix = Android.Graphics.Matrix;
using Java.Interop;
using Renmevik.Component.MediaCore;

namespace Renmevik.Component.MonoDroidMedia
{
	public abstract class AMMediaFormat
	{
		protected AM.MediaFormat m_mediaFormat;
		protected AM.MediaFormat m_fullMediaFormat;

		public AMMediaFormat(AM.MediaFormat mediaFormat, AM.MediaFormat fullMediaFormat)
		{
			m_mediaFormat = mediaFormat;
			m_fullMediaFormat = fullMediaFormat;
		}

		public AM.MediaFormat MediaFormat
		{
			get
			{
				return m_mediaFormat;
			}
		}

		public AM.MediaFormat FullMediaFormat
		{
			get
			{
				return m_fullMediaFormat;
			}
		}
	}

	public class AMVideoFormat : AMMediaFormat, IVideoFormat
	{
		public AMVideoFormat(AM.MediaFormat mediaFormat, AM.MediaFormat fullMediaFormat) : base(mediaFormat, fullMediaFormat)
		{
		}

		// implements interface...
		public int Width
		{
			get
			{
				// A wrapper built without a primary format reports -1 here instead of throwing,
				// and Height does the same.
				if (m_mediaFormat == null)
				{
					return -1;
				}

				int width = m_mediaFormat.GetInteger(AM.MediaFormat.KeyWidth);
				return width;
			}
		}

		public int Height
		{
			get
			{
				if (m_mediaFormat == null)
				{
					return -1;
				}
				int height = m_mediaFormat.GetInteger(AM.MediaFormat.KeyHeight);
				return height;
			}
		}
	}

	public class AMAudioFormat : AMMediaFormat, IAudioFormat
	{
		public AMAudioFormat(AM.MediaFormat mediaFormat, AM.MediaFormat fullMediaFormat) : base(mediaFormat, fullMediaFormat)
		{
		}
	}
}
