/*
 * Builds, on the first read of EncodingProfiles, one MP4 video-and-audio profile at 1920x1080 and
 * a frame rate of 30, gives it 44100 Hz two-channel audio, copies it into the list behind the
 * interface and logs each entry with its index; later reads return that same list.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
	public class CaptureEncodingProfileEnumerator : IEncodingProfileEnumerator
	{
		private List<IEncodingProfile> m_encodingProfiles;
		public List<IEncodingProfile> EncodingProfiles
		{
			get
			{
				// Lazy creation: the list is built once, so a caller that changes the returned
				// list changes it for every later reader.
				if (m_encodingProfiles == null)
				{
					CreateEncodingProfileList();
				}
				return m_encodingProfiles;
			}
		}

		public CaptureEncodingProfileEnumerator()
		{
		}

        private void CreateEncodingProfileList()
        {
            var encodingProfiles720p = new List<VideoAudioEncodingProfile>();

            var frame_rate_29_97fps = new FrameRate(30);

            encodingProfiles720p.Add(
                new VideoAudioEncodingProfile(
                    "5AF929FE-D0BF-4276-8318-BF92D315B0B3",
                    "1920x1080",
                    MediaContainerType.MP4,
                    1920,
                    1080,
                    frame_rate_29_97fps,
                    5 * 1000,
                    128,
                    30  // key frame every 30 frames
                    )
            );

            foreach (var ep in encodingProfiles720p)
            {
                // Audio settings are applied after construction to every profile in the list, here
                // the single entry.
                ep.AudioSamplingRate = 44100;
                ep.AudioChannelCount = 2;
            }

            // merge them
            m_encodingProfiles = new List<IEncodingProfile>();
            m_encodingProfiles.AddRange(encodingProfiles720p);

            for (int i = 0; i < m_encodingProfiles.Count; i++)
            {
                Logger.LogInfo(string.Format("{0}  {1}", i, m_encodingProfiles[i].ToString()));
            }
        }
	}
}
