using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// The UniversalVideoConverter class doesn't contain any conversion logic.
    /// It only redirects the caller either to this converter, either to a platform specific converter
    /// </summary>

    public class UniversalVideoConverter : UniversalMediaConverter, IVideoConverter
    {
        /// <summary>
        /// Hands all four converters to the base in parameter order; the fourth, the composition
        /// renderer, is used for composed clips.
        /// </summary>
        public UniversalVideoConverter(IVideoConverter videoConverter, IVideoConverter videoImporterOrCopier, IVideoConverter videoExporter, IVideoConverter videoCompositionFileRenderer)
            : base(videoConverter, videoImporterOrCopier, videoExporter, videoCompositionFileRenderer)
        {
        }
    }
}
