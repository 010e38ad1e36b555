using System;
using System.Collections.Generic;
using Renmevik.Model.Activity;

namespace Renmevik.Component.Media
{
	public class CompositionMediaDescriptor : IMediaDescriptor
	{
		// design requirements
		// * single media at the lowest level but composition must be applied at the higher levels
		// * langauge binding: simple data types only, no structs, unions, polymorphics or dynamic arrays

		// design
		// One single decriptor class, Descriptor is the baseclass.
		// Descriptors (media and timeline ) are stored in a list allowing dynamic both in the VideoPlayer,
		// but only allow two media

		private System.Collections.Generic.List<MediaDescriptor> m_mediaDescriptors;

		public CompositionMediaDescriptor()
		{
			m_mediaDescriptors = new List<MediaDescriptor>();
		}

		// for each media descriptor appended, the corresponding media path waiting at Open() corresponds to GetMediaFileItem(i)
		public void AddMediaDescriptor(MediaDescriptor mediaDescriptor)
		{
			// The composition takes its frame rate from the first descriptor added; later ones do
			// not change it.
			if(m_mediaDescriptors.Count == 0)
				m_frameRate = mediaDescriptor.FrameRate;
			// No limit is checked here, although GetMediaPath reads only indices 0 and 1.
			m_mediaDescriptors.Add(mediaDescriptor);
		}

		// maximum 2 media allowed total overall, inclusive frame rates
		public int MediaCount
		{
			get
			{
				if (m_mediaDescriptors == null)
					return 0;
				else
					return m_mediaDescriptors.Count;
			}
		}

		/// <summary>
		/// IMediaDescriptor
		/// </summary>
		public bool IsMedialess
		{
			get
			{
				// A composition always has media, so it reports false; setting throws.
				return false;
			
			}
			set
			{
				throw new NotSupportedException("CompositionMediaDescriptor.IsMedialess cannot be set");
			}
		}

		/// <summary>
		/// Descriptor
		/// </summary>
		private long m_cueIn;
		public long CueIn
		{
			get { return m_cueIn; }
			set { m_cueIn = value; }
		}

		private long m_cueOut;
		public long CueOut
		{
			get { return m_cueOut; }
			set { m_cueOut = value; }
		}

		private long m_syncOffset;
		public long SyncOffset
		{
			get { return m_syncOffset; }
			set { m_syncOffset = value; }
		}

		private FrameRate m_frameRate;
		public FrameRate FrameRate
		{
			get
			{
				return m_frameRate;
			}
			set { m_frameRate = value; }
		}

		private int m_frameType;
		public int FrameType
		{
			get { return m_frameType; }
			set { m_frameType = value; }
		}

		/// <summary>
		/// MediaDescriptor
		/// </summary>
		private double m_pixelAspectRatio;
		public double PixelAspectRatio
		{
			get { return m_pixelAspectRatio; }
			set { m_pixelAspectRatio = value; }
		}

		private long m_mediaDuration;
		public long MediaDuration
		{
			get { return m_mediaDuration; }
			set
			{
				// Equivalent to a plain assignment; there is no side effect on change.
				if (value != m_mediaDuration)
				{
					m_mediaDuration = value;
				}
			}
		}


		
		private VideoOrientationEnum m_videoOrientation;
		public VideoOrientationEnum VideoOrientation
		{
			get { return m_videoOrientation; }
			set { m_videoOrientation = value; }
		}

		// search matching with media id
		public int GetMediaIndex(string mediaId)
		{
			for (int i = 0; i < m_mediaDescriptors.Count; ++i)
			{
				if (mediaId == m_mediaDescriptors[i].MediaId)
					return i;
			}
			// -1 when no descriptor has that id; the first match wins when ids repeat.
			return -1;
		}

		/// <summary>
		/// Needs at least two descriptors added, otherwise the list indexing throws
		/// ArgumentOutOfRangeException; any past the second are ignored.
		/// </summary>
		public MediaPathList GetMediaPath(PreviewSource previewSource)
		{
			// simple case
			MediaPathList pathList0 = m_mediaDescriptors[0].GetMediaPath(previewSource);
			MediaPathList pathList1 = m_mediaDescriptors[1].GetMediaPath(previewSource);

			// we limit to case of one media/composition.GetComposition returns m_compositionLayers with maximum one element
			if (pathList0.MediaCount != 1 || pathList1.MediaCount != 1)
				throw new MediaComponentException("CompositionMediaDescriptor.GetMediaPath: pathList0.MediaCount != 1 || pathList1.MediaCount != 1");

			// idea is to reassemble path list with same order as the media descriptors uses
			string id0 = pathList0.GetId(0);
			string id1 = pathList1.GetId(0);
			string path0 = pathList0.GetPath(0);
			string path1 = pathList1.GetPath(0);
            
            // Keeps the descriptor order: descriptor 0 becomes index 0 of the returned list.
            return new MediaPathList(id0, path0, id1, path1);
		}

		// WMV, and composition do not use lowres
		public PreviewSource GetPreviewSource(PreviewSource previewSource)
		{
			// Buffer exists only for single MediaDescriptor sources, so a composition swaps it for
			// ProgressiveDownloadOrHighQuality.
			if (previewSource == PreviewSource.Buffer)
				return PreviewSource.ProgressiveDownloadOrHighQuality;
			return previewSource;
		}
	}
}
