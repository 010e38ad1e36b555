/*
 * Collects the settings for one conversion: an input drawing document or input path, an output
 * path, an encoding profile and options, a cue range and the output media properties. The output
 * path and the encoding profile are linked. Setting either one calls FixOutputPathExtension, which
 * replaces an existing output extension with the profile's extension. As a result, the extension
 * follows whichever of the two is assigned last, and OutputPath may read back differently from the
 * value assigned.
 */
#region using directives

using System;
using System.IO;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using IDocument = Renmevik.Model.Drawing.IDocument;

#endregion

namespace Renmevik.Component.Media
{
	public class ConversionDocument : IConversionDocument
	{
		public static Uri CameraRollUri = new Uri("cameraroll://root");

		#region Constructors

		public ConversionDocument()
		{
			// The cue range starts as the full long range, from long.MinValue to long.MaxValue,
			// until CueIn or CueOut is set.
			m_cueIn = long.MinValue;
			m_cueOut = long.MaxValue;
		}

		#endregion

		#region IConversionDocument Members

		public IDocument InputDrawingDocument
		{
			get
			{
				return m_inputDrawingDocument;
			}
			set
			{
				m_inputDrawingDocument = value;
			}
		}

		public Uri InputPath
		{
			get
			{
				return m_inputPath;
			}
			set
			{
				m_inputPath = value;
			}
		}

		public Uri OutputPath
		{
			get
			{
				return m_outputPath;
			}
			set
			{
				m_outputPath = value;
				FixOutputPathExtension();
			}
		}

		public IEncodingProfile EncodingProfile
		{
			get
			{
				return m_encodingProfile;
			}
			set
			{
				m_encodingProfile = value;
				FixOutputPathExtension();
			}
		}

		public IEncodingOptions EncodingOptions
		{
			get;
			set;
		}

		public long CueIn
		{
			get
			{
				return m_cueIn;
			}
			set
			{
				m_cueIn = value;
			}
		}

		public long CueOut
		{
			get
			{
				return m_cueOut;
			}
			set
			{
				m_cueOut = value;
			}
		}

		public long SpecialPosition
		{
			get
			{
				return m_specialPosition;
			}
			set
			{
				m_specialPosition = value;
			}
		}

		public MediaProperties OutputMediaProperties
		{
			get
			{
				return m_outputMediaProperties;
			}
			set
			{
				m_outputMediaProperties = value;
			}
		}

		#endregion

		#region Policy members

		/// <summary>
		/// Currently, an extension is mandatory for video conversions
		/// </summary>
		private void FixOutputPathExtension()
		{
			if (m_outputPath == null || m_encodingProfile == null || string.IsNullOrEmpty(m_encodingProfile.Extension))
			{
				return;
			}

			string name = m_outputPath.AbsoluteUri;
			if (!Path.HasExtension(name))
			{
				return;
			}

			string nameWithValidExtension = Path.ChangeExtension(name, m_encodingProfile.Extension);
			m_outputPath = new Uri(nameWithValidExtension);
		}

		#endregion

		#region Private Members

		private IDocument m_inputDrawingDocument;
		private Uri m_inputPath;
		private Uri m_outputPath;
		private IEncodingProfile m_encodingProfile;

		private long m_cueIn;
		private long m_cueOut;
		private long m_specialPosition;

		private MediaProperties m_outputMediaProperties;

		#endregion
	}
}
