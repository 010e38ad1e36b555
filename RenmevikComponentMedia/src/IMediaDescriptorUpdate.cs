using Renmevik.Model.Drawing;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A media descriptor that can be refreshed from the video node it describes.
    /// </summary>
    public interface IMediaDescriptorUpdate
    {
        void UpdateFrom(IVideoNode videoNode, bool all);
    }
}
