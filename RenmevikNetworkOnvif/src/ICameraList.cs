/*
 * A camera collection whose AddOrUpdate takes an id, a new Camera and an Action<Camera> for the
 * existing entry.
 */
using System;

namespace Renmevik.Network.Onvif
{
    public interface ICameraList 
    {
        void AddOrUpdate(string cameraId, Camera newCam, Action<Camera> updateOld);
    }
}
