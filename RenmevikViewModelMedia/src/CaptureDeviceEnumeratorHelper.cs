/*
 * Builds and caches filtered lists of capture devices from one enumerator, and picks default or
 * next devices from those lists. The enumerator is created on demand by the injected factory, by
 * whichever list property or the default video property runs first. It lists IP devices when the
 * constructor flag is set and local devices otherwise. Each list is filled once from the
 * enumerator's device list, and later reads return the same instance, so devices that appear
 * afterwards are not seen. Availability checks, defaults and the next-device rotation all read
 * through these cached lists.
 */
using Renmevik.Common;
using Renmevik.Component.Media;
using System.Collections.Generic;


namespace Renmevik.ViewModel.Media
{
	public class CaptureDeviceEnumeratorHelper
	{
		// ********************************************************************
		public CaptureDeviceEnumeratorHelper (ICaptureComponentFactory captureComponentFactory, bool useIPCamera = false)
		{
			// The lists are left null so that the first read of each list property fills it; the
			// enumerator is not created here but on first use.
			m_captureComponentFactory = Guard.ArgumentNull("captureComponentFactory", captureComponentFactory);
			m_videoCaptureDevicesList = null;
			m_audioCaptureDevicesList = null;
			m_useIPCamera = useIPCamera;
		}

		// ********************************************************************
		public List<IVideoAudioCaptureDevice> AvailableVideoAudioCaptureDeviceList
		{
			get
			{
				// Null means not yet built. Once built, even an empty list is kept, so this
				// property does not ask the enumerator again.
				if (m_videoCaptureDevicesList == null)
				{
					m_videoCaptureDevicesList = new List<IVideoAudioCaptureDevice>();
					// The enumerator is shared by all three list properties and the default video
					// property, so whichever of them runs first creates it.
					if (m_captureDeviceEnumerator == null)
					{
                        CaptureDeviceEnumeratorKindEnum enumeratorKind = CaptureDeviceEnumeratorKindEnum.LocalDevices;
                        if (m_useIPCamera)
                        {
                            enumeratorKind = CaptureDeviceEnumeratorKindEnum.IPDevices;
                        }
                        m_captureDeviceEnumerator = m_captureComponentFactory.CreateCaptureDeviceEnumerator(enumeratorKind);
					}
					// If the factory returns null, this list stays empty for the helper's lifetime
					// because it is no longer null; another property may still try to create the
					// enumerator later.
					if (m_captureDeviceEnumerator != null)
					{
						List<ICaptureDevice> captureDevices = m_captureDeviceEnumerator.CaptureDevices;
						foreach (var item in captureDevices)
						{
							if (item is IVideoAudioCaptureDevice videoCaptureDevice)
							{
								// Local devices qualify only with both video and audio, while IP
								// devices need video alone. Example: HasVideo true and HasAudio
								// false is skipped for a local webcam but kept for an IP camera.
								var hasVideoCaptureDevice = videoCaptureDevice.HasVideo && videoCaptureDevice.HasAudio;
                                if (m_useIPCamera)
                                {
                                    hasVideoCaptureDevice = videoCaptureDevice.HasVideo;
                                }    

                                if (hasVideoCaptureDevice)
								{
									m_videoCaptureDevicesList.Add(videoCaptureDevice);
								}
							}
						}
					}
				}
				return m_videoCaptureDevicesList;
			}
		}

		// ********************************************************************
		public List<IAudioCaptureDevice> AvailableAudioCaptureDeviceList
		{
			get
			{
				if (m_audioCaptureDevicesList == null)
				{
					m_audioCaptureDevicesList = new List<IAudioCaptureDevice>();
					if (m_captureDeviceEnumerator == null)
					{
						CaptureDeviceEnumeratorKindEnum enumeratorKind = CaptureDeviceEnumeratorKindEnum.LocalDevices;
						if (m_useIPCamera)
						{
							enumeratorKind = CaptureDeviceEnumeratorKindEnum.IPDevices;
						}
						m_captureDeviceEnumerator = m_captureComponentFactory.CreateCaptureDeviceEnumerator(enumeratorKind);
					}
					if (m_captureDeviceEnumerator != null)
					{
						List<ICaptureDevice> captureDevices = m_captureDeviceEnumerator.CaptureDevices;
						foreach (var item in captureDevices)
						{
							if (item is IVideoAudioCaptureDevice videoCaptureDevice)
							{
								// A combined device lands here only when it has audio and no
								// video, so a camera with a microphone appears in the video list
								// but not in this one.
								if (videoCaptureDevice.HasAudio && !videoCaptureDevice.HasVideo)
								{
									m_audioCaptureDevicesList.Add(videoCaptureDevice);
								}
							}
							else
							{
								// Plain audio devices that are not combined video-audio devices
								// are added without further checks.
								if (item is IAudioCaptureDevice audioCaptureDevice)
								{
									m_audioCaptureDevicesList.Add(audioCaptureDevice);
								}
							}
						}
					}
				}
				return m_audioCaptureDevicesList;
			}
		}

		// ********************************************************************
		public List<IDataCaptureDevice> AvailableDataCaptureDeviceList
		{
			get
			{
				if (m_dataCaptureDevicesList == null)
				{
					m_dataCaptureDevicesList = new List<IDataCaptureDevice>();
					if (m_captureDeviceEnumerator == null)
					{
						CaptureDeviceEnumeratorKindEnum enumeratorKind = CaptureDeviceEnumeratorKindEnum.LocalDevices;
						if (m_useIPCamera)
						{
							enumeratorKind = CaptureDeviceEnumeratorKindEnum.IPDevices;
						}
						m_captureDeviceEnumerator = m_captureComponentFactory.CreateCaptureDeviceEnumerator(enumeratorKind);
					}
					if (m_captureDeviceEnumerator != null)
					{
						List<ICaptureDevice> captureDevices = m_captureDeviceEnumerator.CaptureDevices;
						foreach (var item in captureDevices)
						{
							// Every device implementing the data interface is kept, whichever
							// enumerator kind is in use.
							if (item is IDataCaptureDevice dataCaptureDevice)
							{
							    m_dataCaptureDevicesList.Add(dataCaptureDevice);
							}
						}
					}
				}
				return m_dataCaptureDevicesList;
			}
		}

        // ********************************************************************
        public bool IsVideoAudioCaptureDeviceAvailable(IVideoAudioCaptureDevice captureDevice)
		{
			// Reading the property builds and caches the list if this is the first access.
			foreach (var device in this.AvailableVideoAudioCaptureDeviceList)
			{
				// Comparison goes through RefersToSameCaptureDevice rather than reference
				// equality, so a different object describing the same device still matches; a null
				// argument always yields false.
				if (device != null && captureDevice != null && device.RefersToSameCaptureDevice(captureDevice))
				{
					return true;
				}
			}
			return false;
		}

        // ********************************************************************
        public bool IsAudioCaptureDeviceAvailable(IAudioCaptureDevice captureDevice)
		{
			foreach (var device in this.AvailableAudioCaptureDeviceList)
			{
				if (device != null && captureDevice != null && device.RefersToSameCaptureDevice(captureDevice))
				{
					return true;
				}
			}
			return false;
		}

        // ********************************************************************
        public bool IsDataCaptureDeviceAvailable(IAudioCaptureDevice captureDevice)
		{
			foreach (var device in this.AvailableDataCaptureDeviceList)
			{
				if (device != null && captureDevice != null && device.RefersToSameCaptureDevice(captureDevice))
				{
					return true;
				}
			}
			return false;
		}

        // ********************************************************************
        public IVideoAudioCaptureDevice DefaultVideoAudioCaptureDevice
		{
			get
			{
				IVideoAudioCaptureDevice defaultDevice = null;

				// Created here as well because the IP branch below reads the enumerator directly
				// instead of going through a list property.
				if (m_captureDeviceEnumerator == null)
				{
					CaptureDeviceEnumeratorKindEnum enumeratorKind = CaptureDeviceEnumeratorKindEnum.LocalDevices;
					if (m_useIPCamera)
					{
						enumeratorKind = CaptureDeviceEnumeratorKindEnum.IPDevices;
					}
					m_captureDeviceEnumerator = m_captureComponentFactory.CreateCaptureDeviceEnumerator(enumeratorKind);
				}
                        
				// An IP enumerator supplies its own default camera, which skips the cached list
				// and the front-camera preference entirely.
				if (m_captureDeviceEnumerator is IIPCaptureDeviceEnumerator IPEnumerator)
				{
					defaultDevice = (IVideoAudioCaptureDevice)IPEnumerator.CaptureDefaultCamera;
				}
				else 
				{
					List<IVideoAudioCaptureDevice> devices = this.AvailableVideoAudioCaptureDeviceList;
					if (devices.Count == 0)
					{
						defaultDevice = null;
					}
					else if (devices.Count == 1)
					{
						defaultDevice = devices[0];
					}
					else
					{
						// Try to select the first device that is not the front camera.
						// This can happen on android devices where the front camera has a bad picture quality
						foreach (var device in devices)
						{
							if (!device.IsFront)
							{
								defaultDevice = device;
								break;							
							}
						}

						// Fallback when every device is front-facing. Example: [front, front]
						// gives devices[0]; [front, back] gives the back camera.
						if (defaultDevice == null)
						{
							defaultDevice = devices[0];
						}
					}
				}
				// Logs an empty name when no default device was found.
				Logger.LogInfo(">>> LiveRecorder Default VideoAudioCaptureDevice : " + ((defaultDevice != null) ? defaultDevice.Name : string.Empty));

				return defaultDevice;
			}
		}
		// ********************************************************************
		public IAudioCaptureDevice DefaultAudioCaptureDevice
		{
			get
			{
				IAudioCaptureDevice defaultDevice = null;
				List<IAudioCaptureDevice> devices = this.AvailableAudioCaptureDeviceList;
				// The first device in enumeration order is the default; the result is null when
				// the list is empty.
				if (devices.Count > 0)
				{
					defaultDevice = devices[0];
				}
				Logger.LogInfo(">>> LiveRecorder Default AudioCaptureDevice : " + ((defaultDevice != null) ? defaultDevice.Name : string.Empty));

				return defaultDevice;
			}
		}

		// ********************************************************************
		public IDataCaptureDevice DefaultDataCaptureDevice
		{
			get
			{
				// Unlike the other two defaults, this one is not logged.
				IDataCaptureDevice defaultDevice = null;
				List<IDataCaptureDevice> devices = this.AvailableDataCaptureDeviceList;
				if (devices.Count > 0)
				{
					defaultDevice = devices[0];
				}
				
				return defaultDevice;
			}
		}

        // ********************************************************************
        public IVideoAudioCaptureDevice GetNextAvailableVideoAudioCaptureDevice(ICaptureDevice device)
		{
			// Rotates through the video list, returning the entry after the one matching the given
			// device and wrapping to the start. Example with A, B, C: A gives B, B gives C, C
			// gives A.
			List<IVideoAudioCaptureDevice> devices = this.AvailableVideoAudioCaptureDeviceList;
			if (devices.Count == 0)
			{
				return null;
			}
			// With a single device, or with no current device to step past, the first entry is
			// returned.
			if (devices.Count == 1 || device == null)
			{
				return devices[0];
			}
			int currentDeviceIndex = -1;
			for (int i = 0; i < devices.Count; i++)
			{
				// Matching uses RefersToSameCaptureDevice, so a different object for the same
				// device still counts as the current one.
				if (device.RefersToSameCaptureDevice(devices[i]))
				{
					currentDeviceIndex = i;
					break;
				}
			}
			// No match (index -1) and the last index both fall through to the wrap-around, so an
			// unknown device also yields the first entry.
			if (currentDeviceIndex >= 0 && currentDeviceIndex < (devices.Count - 1))
			{
				return devices[currentDeviceIndex + 1];
			}
			return devices[0];
		}

		// ********************************************************************
		// ********************************************************************
		private ICaptureComponentFactory m_captureComponentFactory;
		/// <summary>
		/// Set once by whichever member first needs it, and never replaced afterwards.
		/// </summary>
		private ICaptureDeviceEnumerator m_captureDeviceEnumerator;
		/// <summary>
		/// Each list stays null until the first read of its property, then holds that cached,
		/// filtered result.
		/// </summary>
		private List<IVideoAudioCaptureDevice> m_videoCaptureDevicesList;
		private List<IAudioCaptureDevice> m_audioCaptureDevicesList;
		private List<IDataCaptureDevice> m_dataCaptureDevicesList;
		/// <summary>
		/// Chooses between IP and local enumeration and relaxes the audio requirement for video
		/// devices.
		/// </summary>
		private bool m_useIPCamera;
	}
}
