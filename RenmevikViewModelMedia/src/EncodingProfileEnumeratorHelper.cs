using System;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Component.Media;


namespace Renmevik.ViewModel.Media
{
	/// <summary>
	/// Picks the capture encoding profile that best suits a capture device. The profile list comes
	/// from the factory's capture encoding profile enumerator; it is read once on first use and
	/// cached.
	/// </summary>
	public class EncodingProfileEnumeratorHelper
	{
		// ********************************************************************
		public EncodingProfileEnumeratorHelper (ICaptureComponentFactory captureComponentFactory)
		{
			m_captureComponentFactory = Guard.ArgumentNull("captureComponentFactory", captureComponentFactory);
			m_encodingProfiles = null;
		}

		// ********************************************************************
		/// <summary>
		/// The video profiles the device supports. The desired profile is kept when the device
		/// supports it; otherwise the supported profile nearest to it (frame size first, then bit
		/// rate) is chosen, or the largest one when nothing is desired. Null when the device
		/// supports no video profile.
		/// </summary>
		public IVideoEncodingProfile GetBestSuitableVideoEncodingProfile(ICaptureDevice captureDevice, IVideoAudioEncodingProfile desiredEncodingProfile)
		{
			if (desiredEncodingProfile != null && (captureDevice == null || captureDevice.SupportsEncodingProfile(desiredEncodingProfile)))
			{
				return desiredEncodingProfile;
			}

			IVideoEncodingProfile best = null;
			foreach (IEncodingProfile profile in this.EncodingProfiles)
			{
				IVideoEncodingProfile videoProfile = profile as IVideoEncodingProfile;
				if (videoProfile == null || (captureDevice != null && !captureDevice.SupportsEncodingProfile(videoProfile)))
				{
					continue;
				}
				if (best == null || IsBetterVideoProfile(videoProfile, best, desiredEncodingProfile))
				{
					best = videoProfile;
				}
			}
			return best;
		}

		// ********************************************************************
		/// <summary>
		/// The audio-only profile the device supports whose bit rate is nearest to audioKbps (the
		/// higher one on a tie). Null when the device supports no audio-only profile.
		/// </summary>
		public IAudioEncodingProfile GetBestSuitableAudioEncodingProfile(ICaptureDevice captureDevice, int audioKbps)
		{
			IAudioEncodingProfile best = null;
			foreach (IEncodingProfile profile in this.EncodingProfiles)
			{
				IAudioEncodingProfile audioProfile = profile as IAudioEncodingProfile;
				if (audioProfile == null || profile is IVideoEncodingProfile || (captureDevice != null && !captureDevice.SupportsEncodingProfile(audioProfile)))
				{
					continue;
				}
				if (best == null)
				{
					best = audioProfile;
					continue;
				}
				long distance = System.Math.Abs((long)audioProfile.AudioKbps - audioKbps);
				long bestDistance = System.Math.Abs((long)best.AudioKbps - audioKbps);
				if (distance < bestDistance || (distance == bestDistance && audioProfile.AudioKbps > best.AudioKbps))
				{
					best = audioProfile;
				}
			}
			return best;
		}

		// ********************************************************************
		private List<IEncodingProfile> EncodingProfiles
		{
			get
			{
				if (m_encodingProfiles == null)
				{
					m_encodingProfiles = new List<IEncodingProfile>();
					IEncodingProfileEnumerator enumerator = m_captureComponentFactory.CreateCaptureEncodingProfileEnumerator();
					if (enumerator != null && enumerator.EncodingProfiles != null)
					{
						m_encodingProfiles.AddRange(enumerator.EncodingProfiles);
					}
				}
				return m_encodingProfiles;
			}
		}

		// ********************************************************************
		private static bool IsBetterVideoProfile(IVideoEncodingProfile candidate, IVideoEncodingProfile best, IVideoEncodingProfile desired)
		{
			double candidateArea = candidate.VideoSize.Width * candidate.VideoSize.Height;
			double bestArea = best.VideoSize.Width * best.VideoSize.Height;
			if (desired == null)
			{
				return candidateArea > bestArea || (candidateArea == bestArea && candidate.VideoKbps > best.VideoKbps);
			}

			double desiredArea = desired.VideoSize.Width * desired.VideoSize.Height;
			double candidateDistance = System.Math.Abs(candidateArea - desiredArea);
			double bestDistance = System.Math.Abs(bestArea - desiredArea);
			if (candidateDistance != bestDistance)
			{
				return candidateDistance < bestDistance;
			}
			return System.Math.Abs((long)candidate.VideoKbps - desired.VideoKbps) < System.Math.Abs((long)best.VideoKbps - desired.VideoKbps);
		}

		// ********************************************************************
		// ********************************************************************
		private ICaptureComponentFactory m_captureComponentFactory;
		private List<IEncodingProfile> m_encodingProfiles;
	}
}
