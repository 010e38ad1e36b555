using Renmevik.Math;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Live video (a capture device's picture) shown in a player.
    /// </summary>
    public interface IVideoPlayerLive
    {
        void EnableLiveVideo(string captureDevicePath, Rect2 destRect);
        void DisableLiveVideo(string captureDevicePath);
        bool IsLiveVideoEnabled(string captureDevicePath);
        void ShowLiveVideo(string captureDevicePath, long liveDelay);
        void HideLiveVideo(string captureDevicePath);
        bool IsLiveVideoShown(string captureDevicePath);
    }
}
