/*
 * Maps each supported MediaContainerType to its file extension, with the leading dot included, and
 * keeps a profile's Extension in step with its container type. The three-argument constructor and
 * the MediaContainerType setter both look the extension up through GetExtension. The Extension
 * setter stores any string without touching the type, so the two can differ afterwards. The
 * protected copy constructor copies all four fields from another profile.
 */
#region using directives

using System;

#endregion

namespace Renmevik.Component.Media
{
	public abstract class EncodingProfileBase
	{
		public static string ExtensionAVI = ".avi";
		public static string ExtensionBMP = ".bmp";
		public static string ExtensionCAF = ".caf";
		public static string ExtensionJPG = ".jpg";
		public static string ExtensionM4A = ".m4a";
		public static string ExtensionMOV = ".mov";
		public static string ExtensionMP3 = ".mp3";
		public static string ExtensionMP4 = ".mp4";
		public static string ExtensionMPG = ".mpg";
		public static string ExtensionWAV = ".wav";

		#region Static members

		/// <summary>
		/// Checks the ten listed types one by one; NONE or any other value throws
		/// ArgumentException.
		/// </summary>
		public static string GetExtension(MediaContainerType mediaContainerType)
		{
			if (mediaContainerType == MediaContainerType.AVI)
			{
				return ExtensionAVI;
			}

			if (mediaContainerType == MediaContainerType.BMP)
			{
				return ExtensionBMP;
			}

			if (mediaContainerType == MediaContainerType.CAF)
			{
				return ExtensionCAF;
			}

			if (mediaContainerType == MediaContainerType.JPG)
			{
				return ExtensionJPG;
			}

			if (mediaContainerType == MediaContainerType.M4A)
			{
				return ExtensionM4A;
			}

			if (mediaContainerType == MediaContainerType.MOV)
			{
				return ExtensionMOV;
			}

			if (mediaContainerType == MediaContainerType.MP3)
			{
				return ExtensionMP3;
			}

			if (mediaContainerType == MediaContainerType.MP4)
			{
				return ExtensionMP4;
			}

			if (mediaContainerType == MediaContainerType.MPG)
			{
				return ExtensionMPG;
			}

			if (mediaContainerType == MediaContainerType.WAV)
			{
				return ExtensionWAV;
			}

			throw new ArgumentException("GetExtension(MediaContainerType mediaContainerType)");
		}

		#endregion

		#region Constructors

		public EncodingProfileBase()
		{
			// GetExtension is not called here because NONE has no extension and would throw, so
			// Extension stays null.
			m_mediaContainerType = MediaContainerType.NONE;
		}

		public EncodingProfileBase(string id, string name, MediaContainerType mediaContainerType)
		{
			m_id = id;
			m_name = name;
			m_extension = GetExtension(mediaContainerType);
			m_mediaContainerType = mediaContainerType;
		}

		protected EncodingProfileBase(EncodingProfileBase other)
		{
			// A null source leaves every field at its default value.
			if (other == null)
			{
				return;
			}

			m_id = other.m_id;
			m_name = other.m_name;
			m_extension = other.m_extension;
			m_mediaContainerType = other.m_mediaContainerType;
		}

		#endregion

		#region Properties

		public string Id
		{
			get
			{
				return m_id;
			}
			set
			{
				m_id = value;
			}
		}

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public string Extension
		{
			get
			{
				return m_extension;
			}
			set
			{
				m_extension = value;
			}
		}

		public MediaContainerType MediaContainerType
		{
			get
			{
				return m_mediaContainerType;
			}
			set
			{
				// The type is stored before the lookup. An unlisted value therefore throws with
				// the new type already kept and the old extension unchanged. A listed value
				// overwrites any custom Extension.
				m_mediaContainerType = value;
				m_extension = GetExtension(m_mediaContainerType);
			}
		}
		#endregion

		#region Private Members

		private string m_id;
		private string m_name;
		private string m_extension;
		private MediaContainerType m_mediaContainerType;

		#endregion
	}
}
