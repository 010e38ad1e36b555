/*
 * Image profile: target size, size cap, upscaling flag, quality, and output size for a given input
 * size.
 */
using System.Windows;

namespace Renmevik.Component.Media
{
    public interface IImageEncodingProfile : IEncodingProfile
    {
        Size Size { get; }
        int MaxSize { get; }
        bool IsUpscalingAllowed { get; }
        double Quality { get; }
        Size GetOutputSize(Size inputSize);
    }
}
