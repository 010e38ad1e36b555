/*
 * Supplies a fixed set of three MP4 video-with-AAC-audio encoding profiles at 30 fps, built once
 * on first read and held in a static list shared by every instance.
 */
using System.Collections.Generic;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
    public class ConversionEncodingProfileEnumerator : IEncodingProfileEnumerator
    {
        #region Static Fields
        /// <summary>
        /// Because the field is static, the list built by whichever instance reads first is
        /// returned to all others, and any change a caller makes to it is seen everywhere.
        /// </summary>
        private static List<IEncodingProfile> mEncodingProfiles;
        #endregion

        #region Public Properties
        /// <summary>
        /// As an explicit interface implementation, this property is reachable only through an
        /// IEncodingProfileEnumerator reference, not through the class type.
        /// </summary>
        List<IEncodingProfile> IEncodingProfileEnumerator.EncodingProfiles
        {
            get
            {
                if (mEncodingProfiles == null)
                    CreateEncodingProfileList();

                return mEncodingProfiles;
            }
        }
        #endregion

        #region Methods
        private void CreateEncodingProfileList()
        {
            mEncodingProfiles = new List<IEncodingProfile>();

            // Profiles are appended smallest first, so the list runs A (640x480), then B
            // (1024x576), then C (1280x720).
            VideoAudioEncodingProfile videoProfileLow = new VideoAudioEncodingProfile("f3bdb569-d291-4008-bf0d-1609f44156a7", "Profile A: 640x480 721 kbps + Audio", MediaContainerType.MP4, 640, 480, 721, 96, 30);
            videoProfileLow.FrameRate = new FrameRate(30);
            videoProfileLow.AudioFormatType = AudioFormatType.AAC;
            mEncodingProfiles.Add(videoProfileLow);

            VideoAudioEncodingProfile videoProfileMedium = new VideoAudioEncodingProfile("f3bdb569-d291-4008-bf0d-1609f44156a8", "Profile B: 1024x576 1.5Mbps + Audio", MediaContainerType.MP4, 1024, 576, 1500, 128, 30);
            videoProfileMedium.FrameRate = new FrameRate(30);
            videoProfileMedium.AudioFormatType = AudioFormatType.AAC;
            mEncodingProfiles.Add(videoProfileMedium);

            VideoAudioEncodingProfile videoProfileHigh = new VideoAudioEncodingProfile("0cb6bae4-b8cf-43c4-acac-a657b9bc5e72", "Profile C: 1280x720 2.15Mbps + Audio", MediaContainerType.MP4, 1280, 720, 2150, 128, 30);
            videoProfileHigh.FrameRate = new FrameRate(30);
            videoProfileHigh.AudioFormatType = AudioFormatType.AAC;
            mEncodingProfiles.Add(videoProfileHigh);
        }
        #endregion
    }
}
