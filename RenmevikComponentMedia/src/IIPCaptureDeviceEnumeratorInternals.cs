using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// What the IP devices of the enumerator reach in it: its lock and the notice sent before the count changes.
    /// </summary>
    public interface IIPCaptureDeviceEnumeratorInternals
    {
        object InternalLock { get; }
        event Action InternalPrenotifyCountChanged;
    }
}
