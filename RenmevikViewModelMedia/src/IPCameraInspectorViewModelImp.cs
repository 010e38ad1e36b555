/*
 * Exposes an IP camera list to the UI by forwarding every enumerator member and event to an IP
 * capture enumerator obtained from the factory. On top of that list it keeps one selected device.
 * When the enumerator also exposes its internals, the selection is changed under the enumerator's
 * internal lock. The enumerator's count-change pre-notification then keeps the selection in step
 * with the list: it is cleared when the list empties, and set to the first entry when entries
 * appear with nothing selected. SelectedItemChanged is raised only after the lock is released and
 * always runs on the dispatcher thread.
 */
using Renmevik.Common;
using Renmevik.Component.Media;
using System;
using System.Xml;


namespace Renmevik.ViewModel.Media
{
  public class IPCameraInspectorViewModelImp : IIPCaptureDeviceEnumerator, IIPCameraInspectorViewModel
  {
    private IIPCaptureDeviceEnumerator           m_baseEnumerator;
    private IIPCaptureDeviceEnumeratorInternals  m_baseEnumeratorInternals;

    private ICaptureDevice                       m_selectedItem;

    public IPCameraInspectorViewModelImp(ICaptureComponentFactory captureComponentFactory)
    {
      Guard.ArgumentNull("captureComponentFactory", captureComponentFactory);
      // The explicit cast throws if the factory returns some other enumerator type, while the
      // internals interface is optional and only probed with as.
      m_baseEnumerator = (IIPCaptureDeviceEnumerator)captureComponentFactory.CreateCaptureDeviceEnumerator(CaptureDeviceEnumeratorKindEnum.Unified_Media_Foundation_Video_Target_IP_Capture);
      m_baseEnumeratorInternals = m_baseEnumerator as IIPCaptureDeviceEnumeratorInternals;
      // Without the internals, neither the count hook nor the lock is available. The selection
      // then changes only through the setter and InitFromPersistency.
      if (m_baseEnumeratorInternals != null)
        m_baseEnumeratorInternals.InternalPrenotifyCountChanged += HandleInternalPrenotifyCountChanged;
      m_selectedItem = null;
    }

    #region IIPCaptureDeviceEnumerator

    /// <summary>
    /// Every member in this region passes straight through to the base enumerator; only
    /// InitFromPersistency adds selection logic.
    /// </summary>
    public bool IsRefreshing()
    {
      return m_baseEnumerator.IsRefreshing();
    }

    public bool IsOnVifDiscovering()
    {
      return m_baseEnumerator.IsOnVifDiscovering();
    }

    public bool IsSharedCameraDiscovering()
    {
      return m_baseEnumerator.IsSharedCameraDiscovering();
    }

    public ICaptureDevice AddNewEmpty(IPCaptureDeviceType type = IPCaptureDeviceType.RTSPUnicastClient)
    {
      return m_baseEnumerator.AddNewEmpty(type);
    }

    public System.Threading.Tasks.Task<bool> DiscoverStreamingDevicesAsync(IPCaptureDeviceType types)
    {
      return m_baseEnumerator.DiscoverStreamingDevicesAsync(types);
    }

    public bool DiscoverOnVifCamerasAsync()
    {
      return m_baseEnumerator.DiscoverOnVifCamerasAsync();
    }

    public ICaptureDevice LookupByPath(string cameraPath)
    {
      return m_baseEnumerator.LookupByPath(cameraPath);
    }

    public ICaptureDevice LookupByIndex(int index)
    {
      return m_baseEnumerator.LookupByIndex(index);
    }

    public bool Forget(int index)
    {
      return m_baseEnumerator.Forget(index);
    }

    public ICaptureDevice[] CopyToArray()
    {
      return m_baseEnumerator.CopyToArray();
    }

    public void PersistTo(XmlWriter writer)
    {
      m_baseEnumerator.PersistTo(writer);
    }

    public int Count
    {
      get { return m_baseEnumerator.Count; }
    }

    public System.Collections.Generic.List<ICaptureDevice> CaptureDevices
    {
      get { return m_baseEnumerator.CaptureDevices; }
    }

    /// <summary>
    /// The add and remove accessors store subscriptions on the base enumerator, so handlers are
    /// invoked when the base raises the event, and this wrapper never raises it itself.
    /// </summary>
    public event CaptureDeviceListChangedHandler CaptureDeviceListChanged
    {
      add { m_baseEnumerator.CaptureDeviceListChanged += value; }
      remove { m_baseEnumerator.CaptureDeviceListChanged -= value; }
    }

    public ICaptureDevice CaptureDefaultCamera 
    { 
      get { return m_baseEnumerator.CaptureDefaultCamera; }
      set { m_baseEnumerator.CaptureDefaultCamera = value; }
    }

    public event Action ListChanged 
    {
      add { m_baseEnumerator.ListChanged += value; }
      remove { m_baseEnumerator.ListChanged -= value; }
    }

    public event Action<int> ItemChanged
    {
      add { m_baseEnumerator.ItemChanged += value; }
      remove { m_baseEnumerator.ItemChanged -= value; }
    }

    public event Action<int> ItemInserted
    {
      add { m_baseEnumerator.ItemInserted += value; }
      remove { m_baseEnumerator.ItemInserted -= value; }
    }

    public event Action<int> ItemRemoved
    {
      add { m_baseEnumerator.ItemRemoved += value; }
      remove { m_baseEnumerator.ItemRemoved -= value; }
    }

    public event Action CountChanged
    {
      add { m_baseEnumerator.CountChanged += value; }
      remove { m_baseEnumerator.CountChanged -= value; }
    }

    public event Action<bool> StateChanged
    {
      add { m_baseEnumerator.StateChanged += value; }
      remove { m_baseEnumerator.StateChanged -= value; }
    }

    public event Action CaptureDefaultCameraChanged
    {
      add { m_baseEnumerator.CaptureDefaultCameraChanged += value; }
      remove { m_baseEnumerator.CaptureDefaultCameraChanged -= value; }
    }

    public Component.ReporterLib.IComponentLogger ComponentLogger
    {
      get { return m_baseEnumerator.ComponentLogger; }
      set { m_baseEnumerator.ComponentLogger = value; }
    }

    public void InitFromPersistency(XmlReader reader)
    {
      m_baseEnumerator.InitFromPersistency(reader);
      // After loading, the first device becomes the selection without taking the lock and without
      // raising SelectedItemChanged. If the loaded list is empty, the previous selection is kept
      // as it is.
      if (this.Count != 0)
        m_selectedItem = m_baseEnumerator.LookupByIndex(0);
    }

    #endregion IIPCaptureDeviceEnumerator
    
    #region IIPCameraInspectorViewModel

    public ICaptureDevice SelectedItem
    {
      get { return m_selectedItem; }
      set
      {
        bool selectionChanged = false;
        if (m_baseEnumeratorInternals != null)
          System.Threading.Monitor.Enter(m_baseEnumeratorInternals.InternalLock);
        try
        {
          // Reference comparison means assigning the same instance raises nothing, while a
          // different but equal instance counts as a change. The value is not checked against the
          // list, and null is accepted.
          selectionChanged = !object.ReferenceEquals(m_selectedItem, value);
          if (selectionChanged)
            m_selectedItem = value;
        }
        finally
        {
          if (m_baseEnumeratorInternals != null)
            System.Threading.Monitor.Exit(m_baseEnumeratorInternals.InternalLock);
        }
        // Raised after the lock is released, so handlers never run while holding the enumerator's
        // internal lock.
        if (selectionChanged)
          InternalNotifySelectionChanged();
      }
    }

    public event Action SelectedItemChanged = null;

    #endregion IIPCameraInspectorViewModel

    /// <summary>
    /// Runs on the base enumerator's internal count-change pre-notification and handles only the
    /// empty and non-empty cases. For example, going from 0 to 2 items with nothing selected
    /// selects index 0, and going from 3 to 0 clears the selection. A change from 3 to 2 items with
    /// a device selected keeps that selection as it is.
    /// </summary>
    void HandleInternalPrenotifyCountChanged()
    {
      bool selectionChanged = false;
      if (m_baseEnumeratorInternals != null)
        System.Threading.Monitor.Enter(m_baseEnumeratorInternals.InternalLock);
      try
      {
        if (this.Count == 0 && m_selectedItem != null)
        {
          m_selectedItem = null;
          selectionChanged = true;
        }
        else if (this.Count != 0 && m_selectedItem == null)
        {
          // The lookup goes back to the base enumerator while InternalLock is held. Monitor locks
          // are re-entrant, so any base call that takes the same lock on this thread can proceed.
          m_selectedItem = LookupByIndex(0);
          selectionChanged = true;
        }
      }
      finally
      {
        if (m_baseEnumeratorInternals != null)
          System.Threading.Monitor.Exit(m_baseEnumeratorInternals.InternalLock);
      }
      if (selectionChanged)
        InternalNotifySelectionChanged();
    }

    private void InternalNotifySelectionChanged()
    {
      // On the dispatcher thread the event fires synchronously. From any other thread it is queued
      // with BeginInvoke, so the caller returns before handlers run, and the subscriber list is
      // read only when the queued action executes.
      if (ExtendedDispatcher.Dispatcher.CheckAccess())
        SelectedItemChanged?.Invoke();
      else
        ExtendedDispatcher.Dispatcher.BeginInvoke(new Action(() => SelectedItemChanged?.Invoke()));
    }
  }
}
