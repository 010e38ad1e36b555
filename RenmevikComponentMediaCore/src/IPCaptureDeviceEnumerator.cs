using Renmevik.Common;
using static Renmevik.Common.ExtendedDispatcher;
using Renmevik.Network.Onvif;
using Renmevik.Component.Media;
using Renmevik.Component.ReporterLib;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using System.Linq;

namespace Renmevik.Component.MediaCore
{
	internal class IPCaptureDeviceEnumerator : ICameraList, IIPCaptureDeviceEnumerator, ICaptureDeviceEnumerator, IIPCaptureDeviceEnumeratorInternals
	{
		#region constants

		//obtained based on test observations - some cameras receive probing messages in bunch so ideally this
		//delay should be higher than DiscoveryOptions.MinDiscoverableDeviceDiscoveryInterval = 5 s 
		public const int MIN_DISCOVERYTIMEOUT = 6000;

		private const string TOP_ELEMENT_NAME = "CameraList";
		private const string IPCAMERA_ELEMENT_NAME = "Camera";
		private const string RTSPFEED_ELEMENT_NAME = "RTSPFeed";
		private const string SHAREDCAMERA_ELEMENT_NAME = "SharedCamera";
		private const string DEFAULT_CAM_INDEX_ELEMENT_NAME = "DefaultCaptureCam";
		#endregion

		#region members

		//implements join semantic - notify function provided to the discovery object can be called while the discoverynext 
		//has already been called but the search not yet finished
		private ONVIFDiscovery m_onvifCameraDiscovery;

		private object m_lock = new object();

		//protected all access to this object with m_lock - this applies to correlated access on all out params
		//basically protect the model but get the lock for a larger sequence when using it for iteration etc.
		private List<IIPCaptureDevice> m_captureDeviceList;

		private ICaptureDevice m_defaultCaptureCam;

		private Task m_onvifDiscoverTask = null;
		private Task m_sharedCameraDiscoveryTask = null;
		//combined task
		private Task m_discoverTask = null;
		#endregion

		private IComponentLogger m_logger = null;

		public IPCaptureDeviceEnumerator()
		{
			InitializeData();
			m_onvifCameraDiscovery = new ONVIFDiscovery(this);
		}

		#region IIPCaptureDeviceEnumerator interface
		public List<ICaptureDevice> CaptureDevices
		{
			get
			{
				lock (m_lock)
				{
					List<ICaptureDevice> result = new List<ICaptureDevice>();
					foreach (IIPCaptureDevice listElem in m_captureDeviceList)
					{
						result.Add(listElem);
					}
					return result;
				}
			}
		}

		public event CaptureDeviceListChangedHandler CaptureDeviceListChanged;

		public bool IsRefreshing()
		{
			lock (m_lock)
			{
				return m_discoverTask != null && !m_discoverTask.IsCompleted;
			}
		}

		public bool IsOnVifDiscovering()
		{
			lock (m_lock)
			{
				return m_onvifDiscoverTask != null && !m_onvifDiscoverTask.IsCompleted;
			}
		}

		public bool IsSharedCameraDiscovering()
		{
			lock (m_lock)
			{
				return m_sharedCameraDiscoveryTask != null && !m_sharedCameraDiscoveryTask.IsCompleted;
			}
		}

		public ICaptureDevice AddNewEmpty(IPCaptureDeviceType type)
		{
			IIPCaptureDevice newItem = null;
			int newItemIndex = 0;
			if (type == IPCaptureDeviceType.IPCamera)
				newItem = new IPCameraImp();
			else if (type == IPCaptureDeviceType.RTSPFeed)
				newItem = new RTSPFeedImp();
			else if (type == IPCaptureDeviceType.SharedCamera)
				newItem = new SharedCameraImp();
			else
				throw new ArgumentException("Invalid IPCaptureDeviceType argument");

			lock (m_lock)
			{
				newItem.ComponentLogger = ComponentLogger;
				m_captureDeviceList.Add(newItem);
				// The new item is always appended, so its index is Count - 1 while the lock is
				// held. This index is captured before the lock is released.
				newItemIndex = m_captureDeviceList.Count - 1;
			}
			//might be called before the construction of the subobject is ended 
			if (ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				ItemInserted?.Invoke(newItemIndex);
				ListChanged?.Invoke();
				CaptureDeviceListChanged?.Invoke();
				InternalPrenotifyCountChanged?.Invoke();
				CountChanged?.Invoke();
			}
			else
			{
				// Each event is posted as its own dispatcher item, so handlers run later, in this
				// order, and may see a list that changed again in the meantime. Handlers should
				// read by index only with the list locked.
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ItemInserted?.Invoke(newItemIndex); }));
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ListChanged?.Invoke(); }));
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CaptureDeviceListChanged?.Invoke(); }));
				// InternalPrenotifyCountChanged always runs synchronously on the calling thread.
				// This lets internal listeners react before the UI-thread CountChanged arrives.
				InternalPrenotifyCountChanged?.Invoke();
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CountChanged?.Invoke(); }));
			}

			return newItem;
		}

		public ICaptureDevice LookupByIndex(int index)
		{
			lock (m_lock)
			{
				if (index < 0 || index >= m_captureDeviceList.Count)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return m_captureDeviceList[index];
			}
		}

		public ICaptureDevice LookupByPath(string cameraPath)
		{
			lock (m_lock)
			{
				foreach (IIPCaptureDevice device in m_captureDeviceList)
				{
					IPCameraImp ipCamera = device as IPCameraImp;
					if (ipCamera != null && ipCamera.EndPointAddrRef == cameraPath)
					{
						return device;
					}
					//for IP Cameras the lookupByPath uses the endpoint address which is unique 
					RTSPFeedImp rtspFeed = device as RTSPFeedImp;
					if (rtspFeed != null && rtspFeed.Address?.AbsolutePath == cameraPath)
					{
						return device;
					}
					SharedCameraImp uPnPFeed = device as SharedCameraImp;
					if (uPnPFeed != null && uPnPFeed.Address?.AbsolutePath == cameraPath)
					{
						return device;
					}
				}
			}
			return null;
		}

		public async Task<bool> DiscoverStreamingDevicesAsync(IPCaptureDeviceType types)
		{
			// Monitor.Enter/Exit is used instead of lock so the lock can be released before the
			// await; a lock block cannot contain an await. Every early return must leave the lock
			// released, and the finally block checks IsEntered for that.
			System.Threading.Monitor.Enter(m_lock);
			//no problem if we return false when using stale request - in the end this is something that simply cannot be done at any time
			if (IsRefreshing())
			{
				System.Threading.Monitor.Exit(m_lock);
				return false;
			}
			//no issue - once we are outside the lock m_captureDeviceList list might have changed discoverning new folders or accessing network
			//we can check the new lentgh against once which is fine and cannot be buggy since teh list supported only inserts at top and deletes 
			int beforeDiscoveryCount = m_captureDeviceList.Count;

			try
			{
				List<Task> tasks = new List<Task>();
				if ((types & IPCaptureDeviceType.IPCamera) != IPCaptureDeviceType.None)
				{
					//start a task that searches for onvif cameras - update the isRefreshing state when finished only if there is a successful discovery
					m_onvifDiscoverTask = _DiscoverOnVifCamerasAsync().ContinueWith(x => NotifyStateChanged(true));
					tasks.Add(m_onvifDiscoverTask);
				}

				if ((types & IPCaptureDeviceType.SharedCamera) != IPCaptureDeviceType.None)
				{
					m_sharedCameraDiscoveryTask = DiscoverUPnPStreamsAsync();
					tasks.Add(m_sharedCameraDiscoveryTask);
				}

				// This return still holds the lock; the finally block releases it and raises
				// StateChanged(false) without a matching StateChanged(true).
				if (tasks.Count == 0)
				{
					//happens when the argument does not include other modes than discover IP cameras
					return false;
				}
				m_discoverTask = Task.WhenAll(tasks);
				// The lock is released before awaiting because the discovery tasks take m_lock
				// themselves (AddOrUpdate, DiscoverUPnPStreamsAsync). Holding it across the await
				// would deadlock them.
				System.Threading.Monitor.Exit(m_lock);
				NotifyStateChanged(true);
				await m_discoverTask;

				//lock removed just above since awaitable result updates cache state and this results to needing exclusive access
				int afterDiscoveryCount = m_captureDeviceList.Count;
				// The result only compares list sizes, so a forget during discovery can hide a new
				// camera. For example, 5 entries before, one added and one removed gives 5 after,
				// and the method returns false.
				bool nothingNew = afterDiscoveryCount <= beforeDiscoveryCount;

				return !nothingNew;
			}
			finally
			{
				if (System.Threading.Monitor.IsEntered(m_lock))
				{
					System.Threading.Monitor.Exit(m_lock);
				}
				NotifyStateChanged(false);
			}
		}

		/// <summary>
		/// Returns true when a search is already running and false when this call started one. The
		/// search runs in the background, so the caller does not wait for it.
		/// </summary>
		public bool DiscoverOnVifCamerasAsync()
		{
			lock (m_lock)
			{
				//check wether another discovery is already running and simply return true if true
				if (m_onvifDiscoverTask != null && !m_onvifDiscoverTask.IsCompleted)
				{
					return true;
				}
				//launch a thread to throttle the event dispatching to upper layers
				m_onvifDiscoverTask = Task.Run(() =>
				{
					try
					{
						DiscoverOnVifCamerasWithTimeout(MIN_DISCOVERYTIMEOUT);
					}
					finally
					{
						NotifyStateChanged(false);
					}
				});
			}
			NotifyStateChanged(true);
			return false;
		}

		public ICaptureDevice CaptureDefaultCamera
		{
			get { return m_defaultCaptureCam; }
			set
			{
				lock (m_lock)
				{
					bool isInList = false;
					foreach (IIPCaptureDevice listElem in m_captureDeviceList)
					{
						if (value == listElem)
						{
							isInList = true;
							break;
						}
					}
					// Null is always accepted and clears the default. Any non-null value must be
					// the same instance as an element in the list.
					if (!isInList && value != null)
					{
						throw new InvalidOperationException("provided object instance cannot be found in enumerator");
					}

					// Compares references. Assigning the camera that is already default raises no
					// event, but clearing a non-null default does.
					bool valueChanged = (value != null && value != m_defaultCaptureCam) || (value == null && m_defaultCaptureCam != null);
					m_defaultCaptureCam = value;

					if (valueChanged)
					{
						if (ExtendedDispatcher.Dispatcher.CheckAccess())
						{
							CaptureDefaultCameraChanged?.Invoke();
						}
						else
						{
							ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CaptureDefaultCameraChanged?.Invoke(); }));
						}
					}
				}
			}
		}

		public int Count
		{
			get { return m_captureDeviceList.Count; }
		}

		public bool Forget(int index)
		{
			bool isDefaultCameraRemove = false;
			lock (m_lock)
			{
				if (index < 0 || index >= m_captureDeviceList.Count)
				{
					return false;
				}
				// Removing the default camera also clears it. Handlers then get
				// CaptureDefaultCameraChanged after the removal events.
				isDefaultCameraRemove = m_defaultCaptureCam == m_captureDeviceList[index];
				m_captureDeviceList[index].ComponentLogger = null;
				m_captureDeviceList.RemoveAt(index);
				if (isDefaultCameraRemove)
				{
					m_defaultCaptureCam = null;
				}
			}

			//might be called before the construction of the subobject is ended 
			if (ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				ItemRemoved?.Invoke(index);
				ListChanged?.Invoke();
				CaptureDeviceListChanged?.Invoke();
				InternalPrenotifyCountChanged?.Invoke();
		    CountChanged?.Invoke();
				if (isDefaultCameraRemove)
				{
					CaptureDefaultCameraChanged?.Invoke();
				}
			}
			else
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ItemRemoved?.Invoke(index); }));
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ListChanged?.Invoke(); }));
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CaptureDeviceListChanged?.Invoke(); }));
				InternalPrenotifyCountChanged?.Invoke();
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CountChanged?.Invoke(); }));
				if (isDefaultCameraRemove)
				{
					ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CaptureDefaultCameraChanged?.Invoke(); }));
				}
			}
			return true;
		}

		public ICaptureDevice[] CopyToArray()
		{
			lock (m_lock)
			{
				ICaptureDevice[] returnArray = m_captureDeviceList.ToArray();
				return returnArray;
			}
		}

		public event Action ListChanged;
		public event Action<int> ItemChanged;
		public event Action<int> ItemInserted;
		public event Action<int> ItemRemoved;
		public event Action<bool> StateChanged;
		public event Action CountChanged;

		public event System.Action CaptureDefaultCameraChanged;
		#endregion

		public IComponentLogger ComponentLogger
		{
			get { return m_logger; }
			set
			{
				m_logger = value;
				lock (m_lock)
				{
					foreach (IIPCaptureDevice device in m_captureDeviceList)
					{
						device.ComponentLogger = m_logger;
					}
				}
			}
		}


		#region private

		/// <summary>
		/// Called without m_lock from the discovery tasks. Entries not found in this run keep
		/// AliveAtLastDiscovery false, and that is what later steps use to skip them.
		/// </summary>
		private void ResetAliveStatusFor(IPCaptureDeviceType type)
		{
			for (int i = 0; i < m_captureDeviceList.Count; ++i)
			{
				IIPCaptureDevice listItem = m_captureDeviceList[i];
				if ((listItem.IPDeviceType & type) != IPCaptureDeviceType.None)
				{
					{
						SharedCameraImp asSharedCam = listItem as SharedCameraImp;
						if (asSharedCam != null)
						{
							asSharedCam.AliveAtLastDiscovery = false;
							NotifyItemUpdate(i);
							continue;
						}
					}
					{
						IPCameraImp asIpCam = listItem as IPCameraImp;
						if (asIpCam != null)
						{
							asIpCam.AliveAtLastDiscovery = false;
							NotifyItemUpdate(i);
							continue;
						}
					}
				}
			}
		}

		private string GetElementNameFor(IIPCaptureDevice item)
		{
			if (item is IIPCamera)
				return IPCAMERA_ELEMENT_NAME;
			else if (item is IRTSPFeed)
				return RTSPFEED_ELEMENT_NAME;
			else if (item is ISharedCamera)
				return SHAREDCAMERA_ELEMENT_NAME;
			throw new ArgumentException("Argument of invalid type");
		}

		public void PersistTo(XmlWriter writer)
		{
			//we keep external cameras that were found in times even if currently not alove
			//we always keep default cameras, even if currently not connected

			List<IIPCaptureDevice> persistedList = null;
			writer.WriteStartElement(TOP_ELEMENT_NAME);
			int writtenIndex = -1;
			int listIndex = 0;
			foreach (IIPCaptureDevice listElem in m_captureDeviceList)
			{
				// The default camera is always written, even when it has no persistable info.
				// Otherwise its saved index could not point at a written element.
				if (listElem.HasPersistableInfo() || m_defaultCaptureCam == listElem)
				{
					if (persistedList == null)
					{
						persistedList = new List<IIPCaptureDevice>();
					}
					persistedList.Add(listElem);

					System.String elementName = GetElementNameFor(listElem);

					writer.WriteStartElement(elementName);
					listElem.WriteXml(writer, true);
					writer.WriteEndElement();

					// writtenIndex counts only the written elements, not positions in
					// m_captureDeviceList. For example, if the default is list entry 3 and entry 1
					// is skipped, the value written is 2.
					if (m_defaultCaptureCam == listElem)
					{
						writtenIndex = listIndex;
					}
					++listIndex;
				}
			}
			//keep in sync with reading prorocol
			if (m_defaultCaptureCam != null && writtenIndex != -1)
			{
				//write an item at 1st position in the list with the default camera
				writer.WriteStartElement(DEFAULT_CAM_INDEX_ELEMENT_NAME);
				writer.WriteValue(writtenIndex);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		public void InitFromPersistency(XmlReader reader)
		{
			// Clears the list and the default before reading. Loading replaces the current
			// contents and raises no list events.
			InitializeData();

			if (reader.IsStartElement(TOP_ELEMENT_NAME))
			{
				if (reader.IsEmptyElement)
				{
					//empty marked as element but nothing to do here
					return;
				}
				else
				{
					reader.ReadStartElement();

					while (reader.IsStartElement(IPCAMERA_ELEMENT_NAME) || reader.IsStartElement(RTSPFEED_ELEMENT_NAME) || reader.IsStartElement(SHAREDCAMERA_ELEMENT_NAME))
					{
						// An empty camera element is consumed and adds no entry. Saved indexes
						// after it would then point one entry too far.
						if (reader.IsEmptyElement)
						{
							reader.ReadStartElement();
							continue;
						}
						else if (reader.IsStartElement(IPCAMERA_ELEMENT_NAME))
						{
							reader.ReadStartElement();

							IPCameraImp newItem = new IPCameraImp();
							newItem.ReadXmlEmbedded(reader, true);
							m_captureDeviceList.Add(newItem);
							newItem.ComponentLogger = ComponentLogger;

							reader.ReadEndElement();
						}
						else if (reader.IsStartElement(RTSPFEED_ELEMENT_NAME))
						{
							reader.ReadStartElement();

							RTSPFeedImp tmp = new RTSPFeedImp();
							tmp.ReadXmlEmbedded(reader, true);
							IIPCaptureDevice newItem = null;
							// An RTSP feed with a UniqueId is loaded as a shared camera wrapping
							// the read feed. Without a UniqueId it stays a plain feed.
							if (string.IsNullOrEmpty(tmp.UniqueId))
							{
								newItem = tmp;
							}
							else
							{
								//will be in init mode, no event yet
								newItem = new SharedCameraImp(tmp);
							}
							m_captureDeviceList.Add(newItem);
							tmp.ComponentLogger = ComponentLogger;

							reader.ReadEndElement();
						}
						else if (reader.IsStartElement(SHAREDCAMERA_ELEMENT_NAME))
						{
							reader.ReadStartElement();

							SharedCameraImp newItem = new SharedCameraImp();
							newItem.ReadXmlEmbedded(reader, true);
							m_captureDeviceList.Add(newItem);
							newItem.ComponentLogger = ComponentLogger;

							reader.ReadEndElement();
						}
					}
					
					//do this immediately after IIpCamera subelements, keep in sync with writing protocol
					if (reader.IsStartElement(DEFAULT_CAM_INDEX_ELEMENT_NAME))
					{
						int def = reader.ReadElementContentAsInt();

						// An out-of-range index is ignored and leaves no default camera, so
						// damaged data cannot throw here.
						if (def >= 0 && def < m_captureDeviceList.Count)
						{
							m_defaultCaptureCam = m_captureDeviceList[def];
						}
					}

					// Unknown trailing elements are skipped so that ReadEndElement lands on the
					// closing CameraList tag.
					while (reader.IsStartElement())
					{
						reader.Skip();
					}
					reader.ReadEndElement();
				}
			}
		}

		public void AddOrUpdate(string cameraId, Camera newCam, Action<Camera> updateOld)
		{
			int index = 0;
			bool isNewCamera = true;
			lock (m_lock)
			{
				foreach (IIPCaptureDevice device in m_captureDeviceList)
				{
					IPCameraImp ipCamera = device as IPCameraImp;
					if (ipCamera != null)
					{
						// An existing camera matches either by endpoint address, compared
						// case-insensitively, or by a fixed IP whose host equals the new camera's
						// endpoint. The first match wins.
						if (string.Compare(ipCamera.EndPointAddrRef, cameraId, StringComparison.OrdinalIgnoreCase) == 0)
						{
							updateOld?.Invoke(ipCamera);
							ipCamera.AliveAtLastDiscovery = true;
							LogHelper.LogInfo(ComponentLogger, string.Format("IPCAMERA - Camera (non fixed IP) re-discovered and updated {0}", ipCamera.BuildCameraRefForLog()));
							isNewCamera = false;
							break;
						}
						if (ipCamera.FixedIPAddress != null && ipCamera.HasIPFixedAddressHostSameAsEnpdointOf(newCam))
						{
							updateOld?.Invoke(ipCamera);
							ipCamera.AliveAtLastDiscovery = true;
							LogHelper.LogInfo(ComponentLogger, string.Format("IPCAMERA - Camera with fixed IP discovered and updated {0}", ipCamera.BuildCameraRefForLog()));
							isNewCamera = false;
							break;
						}
					}
					// When nothing matches, index equals the old Count, which is the position
					// where the new camera is appended.
					++index;
				}
				if (isNewCamera)
				{
					IPCameraImp newItem = IPCameraImp.CreateFromOnvifCamera(newCam, ComponentLogger);
					m_captureDeviceList.Add(newItem);
					LogHelper.LogInfo(ComponentLogger, string.Format("IPCAMERA - New (unknown) camera discovered {0}", newItem.BuildCameraRefForLog()));
				}
			}

			if (isNewCamera)
			{
				if (ExtendedDispatcher.Dispatcher.CheckAccess())
				{
					ItemInserted?.Invoke(index);
					InternalPrenotifyCountChanged?.Invoke();
					CountChanged?.Invoke();
				}
				else
				{
					ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ItemInserted?.Invoke(index); }));
					InternalPrenotifyCountChanged?.Invoke();
					ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CountChanged?.Invoke(); }));
				}
			}
			else
			{
				NotifyItemUpdate(index);
			}

			if (ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				ListChanged?.Invoke();
				CaptureDeviceListChanged?.Invoke();
			}
			else
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ListChanged?.Invoke(); }));
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CaptureDeviceListChanged?.Invoke(); }));
			}
		}

		public object InternalLock
		{
			get { return m_lock; }
		}

		public event Action InternalPrenotifyCountChanged;

		private void InitializeData ()
		{
			m_defaultCaptureCam = null;
			if (m_captureDeviceList == null)
			{
				m_captureDeviceList = new List<IIPCaptureDevice>();
			}
			else
			{
				m_captureDeviceList.Clear();
			}
		}
		private void NotifyItemInsertion (int index)
		{
			//might be called before the construction of the subobject is ended 
			if (ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				ItemInserted?.Invoke(index);
				ListChanged?.Invoke();
				CaptureDeviceListChanged?.Invoke();
				InternalPrenotifyCountChanged?.Invoke();
				CountChanged?.Invoke();
			}
			else
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ItemInserted?.Invoke(index); }));
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ListChanged?.Invoke(); }));
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CaptureDeviceListChanged?.Invoke(); }));
				InternalPrenotifyCountChanged?.Invoke();
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { CountChanged?.Invoke(); }));
			}
		}
		private void NotifyItemUpdate (int index)
		{
			//might be called before the construction of the subobject is ended 
			if (ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				ItemChanged?.Invoke(index);
			}
			else
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ItemChanged?.Invoke(index); }));
			}
		}

		private void DiscoverOnVifCamerasWithTimeout(int minTimeout)
		{
			try
			{
				LogHelper.LogInfo(ComponentLogger, "IPCAMERA - DiscoverAndGetCameraInfoWithTimeout STARTED");

				this.ResetAliveStatusFor(IPCaptureDeviceType.IPCamera);

				//check we wait for the right delay to avoid early exit before answers come back and tell us that the device are here
				if (minTimeout < MIN_DISCOVERYTIMEOUT)
				{
					minTimeout = MIN_DISCOVERYTIMEOUT;
				}

				m_onvifCameraDiscovery.Reset();
				m_onvifCameraDiscovery.InitAndSendProbingMessage();
				//this is done in the background thread task that was started
				System.Threading.Thread.Sleep(minTimeout);

				//ENDS BY TIMEOUT DO NOT EXPECT TO MOVE TO NEXT DISCOVERY BEFORE THIS CAN HAPPEN
				m_onvifCameraDiscovery.EndProbing();

				//LOOK FOR ALIVE AT LAST DISCOVERY CONNNECT AND GET INFORMATION
				IIPCaptureDevice[] snapshot;
				lock (m_lock)
				{
					snapshot = m_captureDeviceList.ToArray();
				}
				for (int i = 0; i < snapshot.Length; ++i)
				{
					IPCameraImp cam = snapshot[i] as IPCameraImp;
					if (cam != null)
					{
						if (cam.AliveAtLastDiscovery)
						{
							try
							{
								cam.CheckReachableAndInitDeltaTime();

								// Device info and capabilities are requested only from reachable
								// cameras. An error that was already set is never overwritten by a
								// later one.
								if (cam.Status == IPCameraStatusEnum.ReachableAndOnvif || cam.Status == IPCameraStatusEnum.ReachableAndNotOnvif)
								{
									if (cam.Error == null)
									{
										//do not set an exception as error of the camera
										try
										{
											cam.TryGetNameFromGetScope();
										}
										catch (Exception)
										{
										}
									}
									//attempt getting device info w/out protecting it in try catch
									//- success will make it ready otherwise error will be ready as exception and device will remain unsable
									cam.GetDeviceInformation();
									if (cam.Error == null)
									{
										try
										{
											cam.GetCapabilities();
										}
										catch (Exception e)
										{
											cam.Error = e;
										}
									}
								}
							}
							catch (Exception e)
							{
								if (cam.Error == null)
								{
									cam.Error = e;
								}
							}
							//be sure to notify in case alive old status was true
							//if we got an exception it C# exception, it would be nice to show this type of error to the user but it is hard to refine during error handling
							int currentIndex;
							lock (m_lock)
							{
								currentIndex = m_captureDeviceList.IndexOf(cam);
							}
							if (currentIndex < 0)
							{
								//camera was removed from the list meanwhile, nothing to notify
							}
							else if (ExtendedDispatcher.Dispatcher.CheckAccess())
							{
								ItemChanged?.Invoke(currentIndex);
							}
							else
							{
								// The current index is copied so the queued lambda reports this
								// camera's index as found at this point.
								int fixedIndex = currentIndex;
								ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { ItemChanged?.Invoke(fixedIndex); }));
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				LogHelper.LogException(ComponentLogger, "IPCAMERA - DiscoverAndGetCameraInfoWithTimeout global exception during discovery", e);
			}
			finally
			{
				LogHelper.LogInfo(ComponentLogger, "IPCAMERA - DiscoverAndGetCameraInfoWithTimeout END");
			}
		}

		private Task _DiscoverOnVifCamerasAsync()
		{
			return Task.Run(() =>
			{
				DiscoverOnVifCamerasWithTimeout(MIN_DISCOVERYTIMEOUT);
			});
		}

		private async Task DiscoverUPnPStreamsAsync()
		{
			this.ResetAliveStatusFor(IPCaptureDeviceType.SharedCamera);

			UPnPStreamDiscovery discovery = new UPnPStreamDiscovery();
			IEnumerable<ISharedCamera> discoveredDevices = await discovery.ScanAsync();
			// A null scan result leaves every shared camera marked not alive.
			if (discoveredDevices == null)
			{
				//typically : upnp components not installed
				return;
			}

			lock (m_lock)
			{
				foreach (ISharedCamera discoveredStream in discoveredDevices)
				{
					// Shared cameras are matched by UniqueId only. A rediscovered stream keeps its
					// entry and gets the newly found address.
					int index = m_captureDeviceList.FindIndex(x =>
					{
						ISharedCamera shared = x as ISharedCamera;
						if (shared == null)
						{
							return false;
						}
						return shared.UniqueId == discoveredStream.UniqueId;
					});
					if (index == -1)
					{
						//this will not trigger on the ui thread since we are the task and not the ui thread
						m_captureDeviceList.Insert(0, discoveredStream);
						NotifyItemInsertion(0);
					}
					else
					{
						SharedCameraImp asSharedCamera = m_captureDeviceList[index] as SharedCameraImp;
						if (asSharedCamera != null)
						{
							asSharedCamera.Address = discoveredStream.Address;
							asSharedCamera.AliveAtLastDiscovery = true;
							NotifyItemUpdate(index);
						}
					}
				}
			}
		}

		private void NotifyStateChanged(bool refreshing)
		{
			if (ExtendedDispatcher.Dispatcher.CheckAccess())
			{
				StateChanged?.Invoke(refreshing);
			}
			else
			{
				ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => { StateChanged?.Invoke(refreshing); }));
			}
		}

		#endregion
	}
}
